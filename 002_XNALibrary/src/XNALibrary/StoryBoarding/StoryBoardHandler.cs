using System;

namespace XNALibrary
{
	/// <summary>
	/// Handles an event fired by a Keyframe of an EventStoryBoard
	/// </summary>
	public delegate void StoryBoardHandler(object sender, EventArgs e);
}
