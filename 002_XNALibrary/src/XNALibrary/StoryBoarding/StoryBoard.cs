using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Describes the key-frame system. This is used for taking a list of linked values, and animating them over time,
    /// in which will be given an outcome at the next point in time.
    /// Situations where the storyboard would be used are such things as timelines for cut-scenes, or time-clocks, or gauges.
    /// </summary>
    public class StoryBoard
    {
        public enum States { playing, stopped };

        public StoryBoard.States currState = States.stopped;

        /// <summary>
        /// "Default" is taken by the constructor. Adding a key that already exists makes
        /// Dictionary.Add throw.
        /// </summary>
        public Dictionary<String, ConnectedValue> linkedValues = new Dictionary<string, ConnectedValue>();

        public TimeSpan positionInTime;

        public Keyframe currKey;

        public Keyframe nextKey;

        /// <summary>
        /// This creates a new instance of the StoryBoard, and imports the original value that this storyboard handles,
        /// under the name Default.
        /// </summary>
        /// <param name="value"></param>
        public StoryBoard(Object value)
        {
            linkedValues.Add("Default", new ConnectedValue(value));
        }

        /// <summary>
        /// Adds a new linked value to the storyboard. This links that value to the storyboard, such as a position
        /// of a player, or a timestamp. It adds a key, which can be linked to and added. This float is then assigned
        /// to that key. If this is a new key, it creates a new key.
        /// </summary>
        /// <param name="valueKey"></param>
        /// <param name="value"></param>
        public void ConnectValue(String valueKey, float value)
        {
            linkedValues.Add(valueKey, new ConnectedValue(value));
        }

        /// <summary>
        /// Adds a new keyframe to the connected value.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="valueKey"></param>
        /// <param name="value"></param>
        public void AddFloatKey(TimeSpan time, string valueKey, float value)
        {
            // Keyframes must be added in ascending time order. InterpolateFloat walks the list in
            // insertion order and pairs each key with the entry after it. An unknown valueKey
            // throws KeyNotFoundException.
            linkedValues[valueKey].floats.Add(new Keyframe(time, value));
        }

        /// <summary>
        /// This stops the interpolation.
        /// </summary>
        public void Stop()
        {
            currState = States.stopped;
        }

        /// <summary>
        /// This starts the interpolation.
        /// </summary>
        public void Start()
        {
            currState = States.playing;
        }

        /// <summary>
        /// This updates the interpolation. Interpolation is estimating a value to be the in-between value of its last key,
        /// and the next key. The position that it lies between the two is determined by its position in time.
        /// </summary>
        public void Update(GameTime elapsedTime)
        {
            // Time only moves while playing, but interpolation runs every update, so a stopped
            // board keeps its values at the current positionInTime.
            if (currState == States.playing)
                positionInTime += elapsedTime.ElapsedGameTime;
            InterpolateFloat((float)positionInTime.TotalSeconds);
        }

        /// <summary>
        /// This updates the value on the storyboard at that time, and returns the current value.
        /// </summary>
        /// <param name="valueKey"></param>
        /// <returns></returns>
        public Object UpdateValue(String valueKey)
        {
            // Only reads the value last written by InterpolateFloat; it does not recompute it.
            return linkedValues[valueKey].connectedType;
        }
        
        /// <summary>
        /// This is the interpolation. It compares the given time to the time assigned to the keyframes, gettting the keys,
        /// before and the next as well as the lerp percentage between them. The values of those keys are assigned to the key found
        /// in the parameter.
        /// </summary>
        /// <param name="time"></param>
        public void InterpolateFloat(float time)
        {
            foreach (ConnectedValue linked in linkedValues.Values)
            {
                // Reset for each value so one value's keys never carry over to the next.
                currKey = null;
                nextKey = null;
                for (int i = 0; i < linked.floats.Count; i++)
                {
                    if (time >= linked.floats[i].time.TotalSeconds)
                    {
                        currKey = linked.floats[i];
                        // At or past the final key, the value holds the last key's value.
                        if (i == linked.floats.Count - 1)
                        {
                            linked.connectedType = (float)currKey.Value;
                            nextKey = null;
                            break;
                        }
                        nextKey = linked.floats[i + 1];
                    }
                }

                // Before the first key, or with no keys at all, currKey stays null and the value
                // keeps what it had.
                if (currKey != null && nextKey != null)
                {
                    // Fraction of the way from currKey to nextKey. Example: keys at 1 s with value
                    // 0 and 3 s with value 10. At 2 s the fraction is 0.5 and the value is 5.
                    float interpTime = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));

                    linked.connectedType = MathHelper.Lerp((float)currKey.Value, (float)nextKey.Value, interpTime);
                }
            }
        }
    }
}
