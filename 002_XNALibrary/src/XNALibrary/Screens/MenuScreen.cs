using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace XNALibrary
{
	/// <summary>
	/// A screen with a list of entries, one of them selected
	/// </summary>
	public class MenuScreen : Screen
	{
		protected List<MenuEntry> menuEntries = new List<MenuEntry>();
		protected int selectedEntry;

		/// <summary>
		/// Moves the selection by the player's input
		/// </summary>
		public virtual void HandleMenuInput(PlayerIndex player)
		{
		}
	}
}
