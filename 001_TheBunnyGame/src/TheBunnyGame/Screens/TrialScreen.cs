/*
 * Shows the trial-mode picture with a repeating trial mode sound until trial mode ends or the
 * player leaves with A. X opens the marketplace for a player who can buy, or else a sign-in prompt
 * whose answer reaches Update later through the showSignin flag. Once trial mode ends and the
 * guide is closed, the screen moves on: to MainGame when the first passed value is true, otherwise
 * to the main menu.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion

namespace TheBunnyGame
{
	public class TrialScreen : Screen
	{
		/// <summary>
		/// Set by GetButtonResult when Sign in is chosen, and cleared by Signin once the sign-in
		/// guide opens.
		/// </summary>
		public bool showSignin;

		Sprite background;
		public TrialScreen()
		{ 
			showSignin = false;
			background = new Sprite("trial mode");
			currentScreenState = ScreenState.TransitionOn;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void LoadContent()
		{
			background.LoadContent(GameManager.content);
			base.LoadContent();
		}

		public override void HandleInput()
		{
			if (currentScreenState == ScreenState.Active)
			{
				if (GameManager.input.keyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
				{
					if (GameManager.player.IsAbleToPurchaseContent(GameManager.player.Index))
					{
						try
						{
							// An exception from opening the marketplace is swallowed, leaving the
							// player on this screen.
							Guide.ShowMarketplace(GameManager.player.Index);
						}
						catch
						{
						}
					}
					else
					{
						List<String> buttonArray = new List<String>();
						buttonArray.Add("Sign in");
						buttonArray.Add("Cancel");

						// Button 0, Sign in, is the default; the answer arrives asynchronously in
						// GetButtonResult.
						Guide.BeginShowMessageBox("Sign in", "Must sign into a valid Xbox Live profile.", buttonArray, 0, MessageBoxIcon.Error, new AsyncCallback(GetButtonResult), null);
					}
				}

				if (GameManager.input.keyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A))
				{
					GameManager.audio.StopSound("trial mode");

					GameManager.audio.PlaySound("main menu");
					GameManager.screens.SwapScreen("Trial", "MainMenu", "Trial");
				}

				base.HandleInput();
			}
		}

		public override void Update(GameTime gameTime)
		{
			if (showSignin)
				Signin();

			// With an empty list, the exit goes to the main menu; with items, it goes to MainGame
			// only when the first item is true.
			if (((List<object>)dataPassed).Count > 0)
			{
				if (!Guide.IsTrialMode && !Guide.IsVisible && currentScreenState == ScreenState.Active && (bool)((List<object>)dataPassed)[0])
				{
					GameManager.screens.SwapScreen("Trial", "MainGame", "Trial");
					GameManager.audio.StopSound("trial mode");
				}
			}
			else
			{
				if (!Guide.IsTrialMode && !Guide.IsVisible && currentScreenState == ScreenState.Active)
				{
					GameManager.screens.SwapScreen("Trial", "MainMenu", "Trial");
					GameManager.audio.PlaySound("main menu");
					GameManager.audio.PlaySong("Look Busy");
					GameManager.audio.StopSound("trial mode");
				}
			}

			HandleInput();

			if (currentScreenState == ScreenState.Active)
			{
				bool isPlaying = GameManager.audio.IsSoundPlaying("trial mode");

				if (!isPlaying)
					GameManager.audio.PlaySound("trial mode");	//check if plyaing...
			}

			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			Vector2 pos = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter, new Vector2(GameManager.screens.screenCenter.X * 3.0f, GameManager.screens.screenCenter.Y), TransitionPosition, currentScreenState);
			background.Draw(spriteBatch, pos, Color.White);

			spriteBatch.End();

			base.Draw(spriteBatch, primBatch);
		}

		void GetButtonResult(IAsyncResult r)
		{
			Nullable<int> result = Guide.EndShowMessageBox(r);

			// Sign in is index 0 in the button list; Cancel gives 1 and a dismissed box gives
			// null, both leaving the flag false.
			if (result == 0)
			{
				showSignin = true;
			}
		}

		public void Signin()
		{
			if (!Guide.IsVisible)
			{
				try
				{
					// One sign-in pane, not limited to online profiles; if this throws, the flag
					// stays set and Update retries next frame.
					Guide.ShowSignIn(1, false);
					showSignin = false;
				}
				catch
				{
				}
			}
		}
	}
}
