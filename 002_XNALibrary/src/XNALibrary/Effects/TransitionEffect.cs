using Microsoft.Xna.Framework;

namespace XNALibrary
{
	/// <summary>
	/// Where a screen is drawn during its transitions
	/// </summary>
	public static class TransitionEffect
	{
		/// <summary>
		/// Slides a screen in from start to onPosition while it comes on, and out from offPosition
		/// to end while it goes off; otherwise it stays at onPosition
		/// </summary>
		public static Vector2 slideInAndOut(Vector2 start, Vector2 onPosition, Vector2 offPosition, Vector2 end,
			float transitionPosition, Screen.ScreenState state)
		{
			if (state == Screen.ScreenState.TransitionOn)
				return Vector2.Lerp(start, onPosition, transitionPosition);
			if (state == Screen.ScreenState.TransitionOff)
				return Vector2.Lerp(end, offPosition, transitionPosition);
			return onPosition;
		}
	}
}
