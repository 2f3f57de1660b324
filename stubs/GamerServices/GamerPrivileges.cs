// Stand-in for XNA's GamerPrivileges (Xbox LIVE, not in MonoGame): no one may buy content.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }
}
