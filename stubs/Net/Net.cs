// Stand-in for XNA's Microsoft.Xna.Framework.Net (Xbox LIVE networking, not in MonoGame): five screens
// name the namespace and use nothing from it, so it only needs to exist.
namespace Microsoft.Xna.Framework.Net
{
    internal class Net
    {
    }
}
