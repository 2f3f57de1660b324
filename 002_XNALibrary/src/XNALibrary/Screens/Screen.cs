using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
	/// <summary>
	/// The base of every screen that the ScreenManager shows. A screen comes on and goes off through
	/// a transition; a popup covers another screen and returns to it.
	/// </summary>
	public class Screen
	{
		/// <summary>
		/// The states a screen goes through while the ScreenManager shows and hides it
		/// </summary>
		public enum ScreenState
		{
			Hidden,
			TransitionOn,
			Active,
			TransitionOff,
			CoveredBy
		}

		#region Fields

		// How long a transition on or off takes, in seconds
		private static readonly float transitionTime = 0.5f;

		protected ScreenState currentScreenState = ScreenState.Hidden;
		protected float transitionPosition;
		protected List<object> dataPassed = new List<object>();
		protected string covering;
		protected ScreenManager screenManager;

		#endregion

		#region Getters and Setters

		public ScreenState CurrentScreenState
		{
			get { return currentScreenState; }
			set { currentScreenState = value; }
		}

		/// <summary>
		/// Where the screen is in its transition: 0 hidden .. 1 fully on
		/// </summary>
		public float TransitionPosition
		{
			get { return transitionPosition; }
			set { transitionPosition = value; }
		}

		/// <summary>
		/// The data passed to the screen when it was swapped to, in the order it was passed
		/// </summary>
		public List<object> DataPassed
		{
			get { return dataPassed; }
			set { dataPassed = value; }
		}

		/// <summary>
		/// The screen a popup covers and returns to
		/// </summary>
		public string Covering
		{
			get { return covering; }
			set { covering = value; }
		}

		public ScreenManager ScreenManager
		{
			get { return screenManager; }
			set { screenManager = value; }
		}

		public bool IsPopup { get; set; }

		/// <summary>
		/// Whether the screen is drawn on top while it overlaps another
		/// </summary>
		public bool OnTop { get; set; }

		#endregion

		public virtual void Initialize()
		{
		}

		public virtual void LoadContent()
		{
		}

		public virtual void HandleInput()
		{
		}

		/// <summary>
		/// Moves the transition: on until Active, off until Hidden
		/// </summary>
		public virtual void Update(GameTime gameTime)
		{
			float delta = (float)gameTime.ElapsedGameTime.TotalSeconds / transitionTime;

			if (currentScreenState == ScreenState.TransitionOn)
			{
				transitionPosition = Math.Min(transitionPosition + delta, 1);
				if (transitionPosition == 1)
					currentScreenState = ScreenState.Active;
			}
			else if (currentScreenState == ScreenState.TransitionOff)
			{
				transitionPosition = Math.Max(transitionPosition - delta, 0);
				if (transitionPosition == 0)
					currentScreenState = ScreenState.Hidden;
			}
		}

		public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
		}
	}
}
