// Stand-in for XNA's MessageBoxIcon (Xbox LIVE guide, not in MonoGame).
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Error
    }
}
