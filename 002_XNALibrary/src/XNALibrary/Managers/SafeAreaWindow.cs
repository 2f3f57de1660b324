using Microsoft.Xna.Framework;

namespace XNALibrary
{
	/// <summary>
	/// The title safe area of the screen, where the player's eye is sure to see what is drawn
	/// </summary>
	public class SafeAreaWindow
	{
		public Rectangle area;

		public SafeAreaWindow(ScreenManager screenManager)
		{
			area = screenManager.safeArea;
		}
	}
}
