/*
 * Plays the intro video full screen once this screen is active, then hands over to the Cover
 * screen. Update starts playback, sets hasLooped once the player reports Playing, and swaps to
 * Cover with the Take 3 song when the active player is stopped again. Draw shows the live frame
 * while playing, then slides the last grabbed frame out to the right.
 */
#region Using Statements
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
	public class CompanyIntroScreen : Screen
	{
		public VideoPlayer player;
		public Video companyVideo;
		public Texture2D companyVideoTexture;
		public Rectangle videoRect;
		/// <summary>
		/// Stays false until playback has been seen running, so a stopped player means "not
		/// started" before and "finished" after.
		/// </summary>
		bool hasLooped = false;

		public CompanyIntroScreen()
		{

		}

		public override void Initialize()
		{
			base.CurrentScreenState = Screen.ScreenState.TransitionOff;

			base.Initialize();
		}

		public override void LoadContent()
		{
			companyVideo = GameManager.content.Load<Video>("CompanyIntro");
			player = new VideoPlayer();
			videoRect = new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight);

			base.LoadContent();
		}

		public override void HandleInput()
		{
			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped && !hasLooped)
			{
				player.Play(companyVideo);
			}

			if (player.State == MediaState.Playing)
			{
				hasLooped = true;
			}

			// Runs in the same frame as the start above, so the swap fires only if the player
			// already reports Stopped here, which after hasLooped means the video has ended.
			if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped)
			{
				GameManager.screens.SwapScreen("CompanyIntro", "Cover", "CompanyIntro");
				GameManager.audio.PlaySong("Take 3");
				GameManager.audio.PlaySound("press the green button");
			}

			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			if (player.State != MediaState.Stopped)
			{
				companyVideoTexture = player.GetTexture();
				// Origin and position are both screenCenter, so a screen-sized frame lands with
				// its top-left corner at 0,0.
				spriteBatch.Draw(companyVideoTexture, GameManager.screens.screenCenter, null, Color.White, 0.0f, GameManager.screens.screenCenter, Vector2.One, SpriteEffects.None, 0.0f);
			}
			else if (player.State == MediaState.Stopped && hasLooped)
			{
				// Slides from the center toward three times the center X, e.g. 640 to 1920 on a
				// 1280-wide screen, off the right edge.
				Vector2 pos = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter, new Vector2(GameManager.screens.screenCenter.X * 3.0f, GameManager.screens.screenCenter.Y), TransitionPosition, currentScreenState);
				spriteBatch.Draw(companyVideoTexture, pos, null, Color.White, 0.0f, GameManager.screens.screenCenter, Vector2.One, SpriteEffects.None, 0.0f);
			}

			base.Draw(spriteBatch, primBatch);

			spriteBatch.End();
		}
	}
}
