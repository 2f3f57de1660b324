/*
 * EventStoryBoard runs timed callbacks. Update advances the position only while playing and clears
 * the fired flag of keys that lie ahead, then FireEvent calls each key at or before the current
 * time whose flag is still false. Setting PositionInTime also runs FireEvent at once, whether
 * playing or stopped.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace XNALibrary
{
    public class EventStoryBoard
    {
        private TimeSpan positionInTime;
        public TimeSpan PositionInTime
        {
            get { return positionInTime; }
            set 
            { 
                positionInTime = value;
                FireEvent((float)positionInTime.TotalSeconds);
            }
        }

        public enum States
        {
            playing,
            stopped
        }

        public States currState = States.stopped;

        public TimeSpan prevPositionInTime;
        public Keyframe currKey;
        public List<Keyframe> eventKeys;

        public EventStoryBoard()
        {
            eventKeys = new List<Keyframe>();
        }

        public void AddEventKey(TimeSpan time, Delegate storyBoardHandler)
        {
            //add a new handler callback for a timed event
            eventKeys.Add(new Keyframe(time, storyBoardHandler));
        }

        public void Stop()
        {
            currState = States.stopped;
        }

        public void Start()
        {
            currState = States.playing;
        }

        public void Update(GameTime elapsedTime)
        {
            if (currState == States.playing)
            {
                // The previous position is saved only while playing, so when stopped it keeps its
                // last value.
                prevPositionInTime = positionInTime;
                positionInTime += elapsedTime.ElapsedGameTime;
            }

            foreach (Keyframe keyFrame in eventKeys)
            {
                // Clearing the flags of keys still ahead lets a seek backwards make them fire
                // again once the position passes them.
                if (positionInTime < keyFrame.time)
                    keyFrame.eventFired = false;
            }

            //go through the keyframes and call any that have not been called yet
            FireEvent((float)positionInTime.TotalSeconds);
        }

        //go through the keyframes and call any that have not been called yet
        public void FireEvent(float time)
        {
            currKey = null;
            // currKey ends up as the last passed key in list order, not the one with the latest
            // time, since keys are kept in the order they were added.
            for (int i = 0; i < eventKeys.Count; i++)
            {
                if (time >= eventKeys[i].time.TotalSeconds)
                {
                    currKey = eventKeys[i];

                }
            }

            for (int i = 0; i < eventKeys.Count; i++)
            {
                if (time >= eventKeys[i].time.TotalSeconds && eventKeys[i].eventFired == false)
                {
                    eventKeys[i].CallEvent(this, null);
                    // currKey is not null here, because this key passed the same time test in the
                    // first loop.
                    Debug.WriteLine("Called" + currKey.eventFired.ToString());
                }
            }
        }
    }    
}
