// Stand-in for XNA's GamerProfile (Xbox LIVE profile, not in MonoGame): no profile is ever signed in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerProfile
    {
    }
}
