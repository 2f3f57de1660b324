using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
	/// <summary>
	/// Controls the different screens in the game by adding and removing screens from Dictionary screens.
	/// Stores the Safe Area, to be used to limit where the player can and can't draw.
	/// 
	/// To add a new screen type in the name of the string and screen in the parenthesis.
	/// screen = new Screen();
	/// AddScreen("Menu", screen);
	/// </summary>
	public class ScreenManager : GameComponent
	{
		/// <summary>
		/// Static, so the game last passed to any ScreenManager is the one every instance uses.
		/// </summary>
		private static Game game;
		/// <summary>
		/// The enumeration order of this dictionary is the draw and update order. SortScreens
		/// rebuilds it so the newest target comes last.
		/// </summary>
		private Dictionary<string, Screen> screens = new Dictionary<string, Screen>();

		/// <summary>
		/// Title Safe Area that restricts where the player can draw on the screen
		/// </summary>
		public Rectangle safeArea;
		public Viewport viewPort;
		public SafeAreaWindow window;

		public int screenWidth;
		public int screenHeight;
		public Vector2 screenCenter;
		

		/// <summary>
		/// Creates the screen manager for the game
		/// </summary>
		/// <param name="gameParam"></param>
		public ScreenManager(Game gameParam) : base(gameParam)
		{
			game = gameParam;
		}

		/// <summary>
		/// Loads content for all of the screens that have been added
		/// </summary>
		/// <param name="content">The games Content Manager</param>
		public void LoadContent(ContentManager content)
		{
			// Needs the graphics device to exist, so this must run after it is created.
			safeArea = game.GraphicsDevice.Viewport.TitleSafeArea;
			viewPort = game.GraphicsDevice.Viewport;
			screenWidth = game.GraphicsDevice.Viewport.Width;
			screenHeight = game.GraphicsDevice.Viewport.Height;
			// Integer division, so a width of 801 gives a center X of 400.
			screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);

			foreach (KeyValuePair<string, Screen> screen in screens)
			{
				// LoadContent if the screen is visable
				if ( !(screen.Value.CurrentScreenState == Screen.ScreenState.Hidden) )
					screen.Value.LoadContent();
			}
			//Draw the Safe Area window
			window = new SafeAreaWindow(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			foreach (KeyValuePair<string, Screen> screen in screens)
			{
				screen.Value.Initialize();
			}
		}

		public override void Update(GameTime gameTime)
		{
			// A swap moves screens to the end: each screen is updated once, in the order of the frame's start
			Screen[] current = screens.Values.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				// Covered screens are still drawn, since Draw only skips Hidden ones, but they are
				// frozen here.
				if (!(current[i].CurrentScreenState == Screen.ScreenState.Hidden || 
					current[i].CurrentScreenState == Screen.ScreenState.CoveredBy))
				{
					current[i].Update(gameTime);
				}
			}
			base.Update(gameTime);
		}

		public void Draw(SpriteBatch sprBatch, PrimitiveBatch priBatch)
		{
			Screen lastScreen = null;
			Screen nextScreen = null;

			// Every visible screen is drawn in dictionary order first. The transitioning pair
			// below is then drawn a second time so its overlap comes out right. If several screens
			// match, the later one in order wins.
			for (int i = 0; i < screens.Count(); i++)
			{
				if (!(screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.Hidden))
				{
					screens.ElementAt(i).Value.Draw(sprBatch, priBatch);
				}

				// Find the last screen that has ben active
				if (screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.TransitionOff)
					lastScreen = screens.ElementAt(i).Value;

				// Find the next screen that is going to be active
				if (screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.TransitionOn ||
					screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.CoveredBy)
					nextScreen = screens.ElementAt(i).Value;
			}

			// If there is a lastScreen and nextScreen then overlap them in order OnTop do from topmost to the last
			if (lastScreen != null && nextScreen != null)
			{
				// The OnTop screen is drawn last, so it ends up above the other.
				if (lastScreen.OnTop)
				{
					nextScreen.Draw(sprBatch, priBatch);
					lastScreen.Draw(sprBatch, priBatch);
				}
				else if (nextScreen.OnTop)
				{
					lastScreen.Draw(sprBatch, priBatch);
					nextScreen.Draw(sprBatch, priBatch);
				}
				else
				{
					lastScreen.Draw(sprBatch, priBatch);
					nextScreen.Draw(sprBatch, priBatch);
				}
			}
			else if (lastScreen != null)
			{
				// With no incoming screen, an OnTop outgoing screen is drawn again to stay above
				// everything else.
				if (lastScreen.OnTop)
					lastScreen.Draw(sprBatch, priBatch);
			}

			// Deactive the backgrounds screens
			bool disactivate = false;
			// This runs after drawing, so covered screens still show this frame. They are hidden
			// once a popup reaches Active.
			for (int i = 0; i < screens.Count(); i++)
			{
				// Check for an onTop popup
				if (screens.ElementAt(i).Value.IsPopup && screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.Active)
				{
					disactivate = true;
				}
			}

			if (disactivate)
			{
				for (int i = 0; i < screens.Count(); i++)
				{
					if (screens.ElementAt(i).Value.CurrentScreenState == Screen.ScreenState.CoveredBy)
					{
						screens.ElementAt(i).Value.CurrentScreenState = Screen.ScreenState.Hidden;
					}
				}
			}
		}

		// Adds a new screen to the screen manager
		public void AddScreen(string name, Screen screen)
		{
			// The manager is set before LoadContent so the screen can reach it while loading. New
			// screens start Hidden. A duplicate name throws from Dictionary.Add after the content
			// has already loaded.
			screen.ScreenManager = this;
			screen.CurrentScreenState = Screen.ScreenState.Hidden;
			screen.LoadContent();
			screens.Add(name, screen);
		}

		// Switches transitions from one screen to another Note: SortList rebuilds the entire entry. Use wisely
		public void SwapScreen(string fromScreen, string toScreen)
		{
			// Checks if the screen is a popup, and if it is just 'cover' the first screen
			if (!screens[toScreen].IsPopup)
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
			else
			{
				// A popup target leaves the source screen drawn but not updated, and records which
				// screen it covers.
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;
				screens[toScreen].Covering = fromScreen;
			}

			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;

			SortScreens(fromScreen, toScreen);
		}

		// Switches transitions from one screen to another. Use 'onTop' to specify which screen should be drawn on top
		public void SwapScreen(string fromScreen, string toScreen, string onTop)
		{
			// Set all of the screens OnTop to false, then set the onTop screen OnTop to true and draw it last
			for (int i = 0; i< screens.Count; i++)
			{
				screens.ElementAt(i).Value.OnTop = false;
			}

			// All flags are cleared first so at most one screen is OnTop. The name must exist, or
			// the indexer throws.
			screens[onTop].OnTop = true;

			// Checks if the screen is a popup, and if it is just 'cover' the first screen
			if (!screens[toScreen].IsPopup)
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
			else
			{
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;
				screens[toScreen].Covering = fromScreen;
			}

			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;
			
			SortScreens(fromScreen, toScreen);
		}

		// Switches transitions from one screen to another, passing data along the way. Use dataPassed the 
		// pass information along to the other screen. Should not used when initializing your screens.
		// Make sure the order data went in is the same order you retrieve it in
		public void SwapScreen(string fromScreen, string toScreen, params object[] dataPassed)
		{
			// A single string passed as data binds to the onTop overload instead, since C# prefers
			// the non-params form.
			if (!screens[toScreen].IsPopup)
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
			else
			{
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;
				screens[toScreen].Covering = fromScreen;
			}

			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;
			// The data keeps the order it was passed in, and the receiving screen reads it back by
			// position.
			List<object> dataList = new List<object>();
			for (int i = 0; i < dataPassed.Count(); i++)
			{
				dataList.Add(dataPassed[i]);
			}
			screens[toScreen].DataPassed = dataList;
			SortScreens(fromScreen, toScreen);
		}

		// Switches transitions from one screen to another passing data along the way. The 'onTop' is to keep certain screens on Top of others use with care
		// Make sure the order data went in is the same order you retrieve it in
		public void SwapScreen(string fromScreen, string toScreen, string onTop, params object[] dataPassed)
		{
			// Set all of the screens OnTop to false, then set the onTop screen OnTop to true and draw it last
			for (int i = 0; i < screens.Count; i++)
			{
				screens.ElementAt(i).Value.OnTop = false;
			}

			screens[onTop].OnTop = true;

			if (!screens[toScreen].IsPopup)
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
			else
			{
				screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;
				screens[toScreen].Covering = fromScreen;
			}
			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;

			List<object> dataList = new List<object>();
			for (int i = 0; i < dataPassed.Count(); i++)
			{
				dataList.Add(dataPassed[i]);
			}
			screens[toScreen].DataPassed = dataList;

			SortScreens(fromScreen, toScreen);
		}

		// Since internal dictionary is accessed be index we need to rearange the list so that the toScreen comes after the fromScreen so
		// it will be drawn on top of the last screen. We don't need to worry about the previous screen since we set it's state
		private void SortScreens(string fromScreen, string toScreen)
		{
			// The rebuild puts the other screens first in their old order, then fromScreen, then
			// toScreen last, so toScreen draws on top.
			Dictionary<string, Screen> tempList = new Dictionary<string, Screen>();
			for (int i = 0; i < screens.Count; i++)
			{
				tempList.Add(screens.ElementAt(i).Key, screens.ElementAt(i).Value);
			}
			// A removed key is added back in its old place, so the screens are added again in their new order
			screens.Clear();
			foreach (KeyValuePair<string, Screen> screen in tempList)
			{
				if (screen.Key != fromScreen && screen.Key != toScreen)
					screens.Add(screen.Key, screen.Value);
			}
			screens.Remove(fromScreen);
			screens.Add(fromScreen, tempList[fromScreen]);
			screens.Remove(toScreen);
			screens.Add(toScreen, tempList[toScreen]);
		}

		// Replaces a screen with a new screen. 
		public void ReplaceScreen(string oldScreenName, string newScreenName, Screen newScreen)
		{
			// The old screen is removed even if the new name is a duplicate and AddScreen throws.
			// The new screen goes to the end of the order.
			screens.Remove(oldScreenName);
			AddScreen(newScreenName, newScreen);
		}
	}
}
