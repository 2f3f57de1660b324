/*
 * Shows the credits picture, sliding it in and out, and returns to the main menu when the B button
 * on the main player's pad or the B key is pressed.
 */
#region Using Statements
using System;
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
	public class CreditsScreen : Screen
	{
		public Sprite back;

		public CreditsScreen()
		{ 
			back = new Sprite("credits");
			// Starts transitioning on as soon as it is created.
			currentScreenState = ScreenState.TransitionOn;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void LoadContent()
		{
			back.LoadContent(GameManager.content);
			base.LoadContent();
		}

		public override void HandleInput()
		{
			if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) || GameManager.input.keyPressed(Keys.B))
				GameManager.screens.SwapScreen("Credits", "MainMenu", "Credits");

			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			// Input is polled here every frame, so B works from any screen state.
			HandleInput();
			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			// Moves between the screen center and three times the center X, off the right edge,
			// following TransitionPosition and the current state.
			Vector2 pos = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter, new Vector2(GameManager.screens.screenCenter.X * 3.0f, GameManager.screens.screenCenter.Y), TransitionPosition, currentScreenState);
			back.Draw(spriteBatch, pos, Color.White);

			spriteBatch.End();

			base.Draw(spriteBatch, primBatch);
		}
	}
}
