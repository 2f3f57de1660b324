// Stand-in for XNA's GamerServicesComponent (Xbox LIVE services, not in MonoGame): it pumps nothing,
// since there are no services here.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component a game adds to use the gamer services
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
