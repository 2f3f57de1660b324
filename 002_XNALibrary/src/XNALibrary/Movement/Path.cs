using Microsoft.Xna.Framework;

namespace XNALibrary
{
	/// <summary>
	/// A path of waypoints followed one after another
	/// </summary>
	public class Path
	{
		private Vector2[] waypoints;
		private int currentIndex;

		public Path(params Vector2[] waypoints)
		{
			this.waypoints = waypoints;
		}

		public Vector2[] Waypoints
		{
			get { return waypoints; }
		}

		/// <summary>
		/// The waypoint being headed for, the first one at the start
		/// </summary>
		public Vector2 CurrWaypoint
		{
			get { return waypoints[currentIndex]; }
		}

		/// <summary>
		/// Heads for the next waypoint; the last one stays current
		/// </summary>
		public void NextWaypoint()
		{
			if (currentIndex < waypoints.Length - 1)
				currentIndex++;
		}

		/// <summary>
		/// Heads back for the previous waypoint; the first one stays current
		/// </summary>
		public void PrevWaypoint()
		{
			if (currentIndex > 0)
				currentIndex--;
		}

		public void SetWaypoint(int index)
		{
			currentIndex = index;
		}
	}
}
