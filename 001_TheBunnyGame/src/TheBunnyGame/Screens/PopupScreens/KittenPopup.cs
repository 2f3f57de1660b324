/*
 * Shows the kitten picture as a popup over the covering screen and keeps the kitten popup sound
 * going while active. dataPassed holds three flags choosing which pad's A button dismisses it;
 * dismissal stops the sound, then swaps back to the covered screen. Scale tracks the transition so
 * the picture grows in and shrinks out.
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
	public class KittenPopup : Screen
	{
		Sprite popup;

		public KittenPopup()
		{
			popup = new Sprite("kitten");
			currentScreenState = ScreenState.TransitionOn;

			IsPopup = true;
		}

		public override void LoadContent()
		{
			popup.LoadContent(GameManager.content);
			base.LoadContent();
		}

		public override void HandleInput()
		{
			// Only an active popup reacts, so presses during the transition do nothing.
			if (currentScreenState != ScreenState.Active)
				return;

			if ((bool)dataPassed[0])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					GameManager.audio.StopSound("kitten popup");
					GameManager.screens.SwapScreen("Kitten", covering, "Kitten");
				}
			}
			// Flag 1 is the only one tied to the second player's pad; flags 0 and 2 check the main
			// player's.
			if ((bool)dataPassed[1])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					// The sound is stopped before the swap, in each branch.
					GameManager.audio.StopSound("kitten popup");
					GameManager.screens.SwapScreen("Kitten", covering, "Kitten");
				}
			}
			if ((bool)dataPassed[2])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					GameManager.audio.StopSound("kitten popup");
					GameManager.screens.SwapScreen("Kitten", covering, "Kitten");
				}
			}

			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			HandleInput();

			if (currentScreenState == ScreenState.Active)
			{
				// Checked every active frame, so the sound starts again as soon as it ends.
				if (!GameManager.audio.IsSoundPlaying("kitten popup"))
					GameManager.audio.PlaySound("kitten popup");	//check if plyaing...
			}

			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			// Scale equals transitionPosition, e.g. 0.25 gives a quarter-size picture.
			popup.Scale = new Vector2(transitionPosition);
			popup.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
			
			spriteBatch.End();

			base.Draw(spriteBatch, primBatch);
		}
	}
}
