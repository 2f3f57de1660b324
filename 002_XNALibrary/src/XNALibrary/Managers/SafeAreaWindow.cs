namespace XNALibrary
{
	/// <summary>
	/// The window of the title safe area, made by the ScreenManager once it knows the area (its safeArea)
	/// </summary>
	public class SafeAreaWindow
	{
		public SafeAreaWindow(ScreenManager screenManager)
		{
		}
	}
}
