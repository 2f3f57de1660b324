namespace XNALibrary
{
	/// <summary>
	/// One entry of a MenuScreen
	/// </summary>
	public class MenuEntry
	{
		public int Index { get; private set; }
		public string Text { get; private set; }

		public MenuEntry(int index, string text)
		{
			Index = index;
			Text = text;
		}
	}
}
