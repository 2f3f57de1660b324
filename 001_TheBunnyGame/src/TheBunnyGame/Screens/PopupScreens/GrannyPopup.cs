/*
 * Pops up the granny picture over the screen that opened it and repeats the granny popup sound
 * while active. Three flags in dataPassed choose whose A button closes it; closing swaps back to
 * the covered screen and stops the sound. The picture's scale follows the transition.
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
	public class GrannyPopup : Screen
	{
		Sprite popup;

		public GrannyPopup()
		{
			popup = new Sprite("granny");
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
			// Input is ignored while transitioning, so the popup can only close once fully shown.
			if (currentScreenState != ScreenState.Active)
				return;

			if ((bool)dataPassed[0])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					GameManager.screens.SwapScreen("Granny", covering);
					GameManager.audio.StopSound("granny popup");
				}
			}
			// Flag 1 listens to the second player's pad; flags 0 and 2 both use the main player's,
			// and the A key works under any set flag.
			if ((bool)dataPassed[1])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					GameManager.screens.SwapScreen("Granny", covering);
					GameManager.audio.StopSound("granny popup");
				}
			}
			if ((bool)dataPassed[2])
			{
				if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.keyPressed(Keys.A))
				{
					GameManager.screens.SwapScreen("Granny", covering);
					GameManager.audio.StopSound("granny popup");
				}
			}

			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			HandleInput();

			if (currentScreenState == ScreenState.Active)
			{
				// Restarted whenever it stops, which keeps the sound repeating while the popup
				// stays active.
				if (!GameManager.audio.IsSoundPlaying("granny popup"))
					GameManager.audio.PlaySound("granny popup");	//check if plyaing...
			}

			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			// A transitionPosition of 0.5 draws the popup at half size.
			popup.Scale = new Vector2(transitionPosition);
			popup.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);	
			
			spriteBatch.End();

			base.Draw(spriteBatch, primBatch);
		}
	}
}
