/*
 * Stores one storyboard key: a time plus a value in one of several typed fields, with type
 * recording which field was filled. Each constructor sets the time, one field and its tag; the
 * delegate overload subscribes the handler instead, and CallEvent raises it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Keyframe
    {
        public enum keyTypes
        {
            boolKey,
            intKey,
            floatKey,
            vec2Key,
            colorKey,
            eventKey
        }

        /// <summary>
        /// Value uses this tag to pick the field to return, so it must match the field the
        /// constructor filled.
        /// </summary>
        public keyTypes type;
        public TimeSpan time;
        bool boolValue;
        int intValue;
        float floatValue;
        Vector2 vector2Value;
        Color colorValue;
        public event StoryBoardHandler eventValue;
        public bool eventFired = false;

        public Keyframe(TimeSpan time, bool value)
        {
            this.time = time;
            boolValue = value;
            type = keyTypes.boolKey;
        }

        public Keyframe(TimeSpan time, int value)
        {
            this.time = time;
            intValue = value;
            type = keyTypes.intKey;
        }

        public Keyframe(TimeSpan time, float value)
        {
            this.time = time;
            floatValue = value;
            type = keyTypes.floatKey;
        }

        public Keyframe(TimeSpan time, Vector2 value)
        {
            this.time = time;
            vector2Value = value;
            type = keyTypes.vec2Key;
        }

        public Keyframe(TimeSpan time, Color value)
        {
            this.time = time;
            colorValue = value;
            type = keyTypes.colorKey;
        }

        public Keyframe(TimeSpan time, Delegate value)
        {
            this.time = time;
            // The cast throws InvalidCastException unless value is a StoryBoardHandler.
            eventValue += (StoryBoardHandler)value;
            type = keyTypes.eventKey;
        }

        public object Value
        {
            get
            {
                // Boxes the tagged field; callers must unbox to the exact stored type, such as
                // (float) for a floatKey. An eventKey yields a boxed int 0.
                if (type == keyTypes.boolKey)
                    return boolValue;
                else if (type == keyTypes.colorKey)
                    return colorValue;
                else if (type == keyTypes.floatKey)
                    return floatValue;
                else if (type == keyTypes.intKey)
                    return intValue;
                else if (type == keyTypes.vec2Key)
                    return vector2Value;
                else
                    return 0;
            }
        }

        public void CallEvent(object sender, EventArgs e)
        {
            eventValue(sender, e);
            // Set only after the handlers return, so a throwing handler leaves the key unmarked.
            eventFired = true;
        }
    }
}
