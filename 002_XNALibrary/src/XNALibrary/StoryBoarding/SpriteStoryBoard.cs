/*
 * Drives keyframed animation of one or more sprites over a play clock. Each sprite is wrapped in a
 * ConnectedSprite holding separate key lists for opacity, color, frame, position and scale,
 * registered by name, with the constructor's sprite under "Default". Update advances
 * positionInTime only while playing, then runs every Interpolate pass for each sprite: it finds
 * the key at or before the clock and the one after it and writes a linearly blended value, or the
 * last key's value once the clock reaches it. Keys are expected in ascending time order, since
 * each list is scanned in the order keys were added.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class SpriteStoryBoard
    {
        /// <summary>
        /// Only playing lets Update advance the clock; while stopped, interpolation still
        /// re-applies values at the frozen time.
        /// </summary>
        public enum States
        {
            playing,
            stopped
        }
        /// <summary>
        /// Per-sprite animation state; the interp flags let each Interpolate pass skip a sprite
        /// whose track has already reached its last key.
        /// </summary>
        public class ConnectedSprite
        {
            public Sprite connectedSprite;
            /// <summary>
            /// Each list keeps keys in the order they were added, and the Interpolate scans rely on
            /// that order matching ascending time.
            /// </summary>
            public List<Keyframe> opacityKeys = new List<Keyframe>(),
                colorKeys = new List<Keyframe>(),
                frameKeys = new List<Keyframe>(),
                positionKeys = new List<Keyframe>(),
                scaleKeys = new List<Keyframe>();

            /// <summary>
            /// Start true so every track is evaluated; the frame, position, scale and opacity
            /// passes set theirs false once the clock reaches the track's last key.
            /// </summary>
            public bool interpOpacity = true, interpColor = true, interpFrame = true, interpPosition = true, interpScale = true;

            public ConnectedSprite(Sprite connectThis)
            {
                connectedSprite = connectThis;
            }
        }
        public States currState = States.stopped;

        /// <summary>
        /// Elapsed play time, starting at zero; Start resumes from the stored value and nothing
        /// here resets it.
        /// </summary>
        public TimeSpan positionInTime;
        public Dictionary<string, ConnectedSprite> linkedSprites = new Dictionary<string, ConnectedSprite>();

        /// <summary>
        /// Scratch fields shared by all Interpolate passes; each pass resets them per sprite, so
        /// after Update they hold the pair from the last sprite the scale pass processed.
        /// </summary>
        public Keyframe currKey, nextKey;

        /// <summary>
        /// The given sprite becomes the "Default" entry that the overloads without a valueKey
        /// target.
        /// </summary>
        public SpriteStoryBoard(Sprite linkSprite)
        {
            linkedSprites.Add("Default", new ConnectedSprite(linkSprite));
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if valueKey is already used, including
        /// "Default".
        /// </summary>
        public void ConnectSprite(string valueKey, Sprite value)
        {
            linkedSprites.Add(valueKey, new ConnectedSprite(value));
        }

        public void AddOpacityKey(TimeSpan time, float opacity)
        {
            linkedSprites["Default"].opacityKeys.Add(new Keyframe(time, opacity));
        }

        /// <summary>
        /// The named overloads throw KeyNotFoundException when valueKey was not connected first.
        /// </summary>
        public void AddOpacityKey(TimeSpan time, string valueKey, float opacity)
        {
            linkedSprites[valueKey].opacityKeys.Add(new Keyframe(time, opacity));
        }

        public void AddColorKey(TimeSpan time, Color color)
        {
            linkedSprites["Default"].colorKeys.Add(new Keyframe(time, color));
        }

        public void AddColorKey(TimeSpan time, string valueKey, Color color)
        {
            linkedSprites[valueKey].colorKeys.Add(new Keyframe(time, color));
        }

        /// <summary>
        /// Frame keys store an int, so they become intKey frames that InterpolateFrame unboxes as
        /// int.
        /// </summary>
        public void AddFrameKey(TimeSpan time, int frame)
        {
            linkedSprites["Default"].frameKeys.Add(new Keyframe(time, frame));
        }

        public void AddFrameKey(TimeSpan time, string valueKey, int frame)
        {
            linkedSprites[valueKey].frameKeys.Add(new Keyframe(time, frame));
        }

        public void AddPositionKey(TimeSpan time, Vector2 position)
        {
            linkedSprites["Default"].positionKeys.Add(new Keyframe(time, position));
        }

        public void AddPositionKey(TimeSpan time, string valueKey, Vector2 position)
        {
            linkedSprites[valueKey].positionKeys.Add(new Keyframe(time, position));
        }

        /// <summary>
        /// Scale keys share the Vector2 key type with position keys.
        /// </summary>
        public void AddScaleKey(TimeSpan time, Vector2 scale)
        {
            linkedSprites["Default"].scaleKeys.Add(new Keyframe(time, scale));
        }

        public void AddScaleKey(TimeSpan time, string valueKey, Vector2 scale)
        {
            linkedSprites[valueKey].scaleKeys.Add(new Keyframe(time, scale));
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
            // The clock advances only while playing; when stopped it stays put but the passes
            // below still run.
            if (currState == States.playing)
                positionInTime += elapsedTime.ElapsedGameTime;

            // Every pass gets the same clock value in seconds, so all tracks stay in step.
            InterpolateOpacity((float)positionInTime.TotalSeconds);
            InterpolateColor((float)positionInTime.TotalSeconds);
            InterpolateFrame((float)positionInTime.TotalSeconds);
            InterpolatePosition((float)positionInTime.TotalSeconds);
            InterpolateScale((float)positionInTime.TotalSeconds);

            // After the passes, re-enables opacity for any sprite with a key at or before the
            // clock, so a track that its final key had stopped is evaluated again each frame and
            // keeps the last key's opacity; this loop runs even while stopped.
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                foreach (Keyframe key in connectedSprite.opacityKeys)
                {
                    if (positionInTime >= key.time)
                    {
                        connectedSprite.interpOpacity = true;
                    }
                }
            }
        }

        /// <summary>
        /// For each sprite still flagged, scans frameKeys for the latest key at or before time and
        /// its successor, then sets CurrFrame by blending the two int frames; before the first key
        /// nothing is written, and an empty list leaves the sprite untouched.
        /// </summary>
        public void InterpolateFrame(float time)
        {
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                if (connectedSprite.interpFrame == false)
                    continue;
                

                currKey = null;
                nextKey = null;

                bool hasEnded = false;

                // The loop does not break on a match, so currKey ends as the last matching key in
                // list order and nextKey as the one after it.
                for (int i = 0; i < connectedSprite.frameKeys.Count; i++)
                {
                    if (time >= connectedSprite.frameKeys[i].time.TotalSeconds)
                    {
                        currKey = connectedSprite.frameKeys[i];
                        // Reaching the last key snaps to its value exactly and stops later frame
                        // passes for this sprite, and the break keeps i + 1 from reading past the
                        // end.
                        if (i == connectedSprite.frameKeys.Count - 1)
                        {
                            connectedSprite.connectedSprite.CurrFrame = (int)currKey.Value;
                            connectedSprite.interpFrame = false;
                            hasEnded = true;
                            break;
                        }
                        nextKey = connectedSprite.frameKeys[i + 1];

                        connectedSprite.interpFrame = true;
                    }
                }
                if (hasEnded)
                    continue;

                if (currKey != null && nextKey != null)
                {
                    // get lerp value of interpolated frame
                    float ratio;

                    // Fraction of the way from currKey to nextKey: keys at 1 s and 3 s with time 2
                    // s give (2 - 1) / (3 - 1) = 0.5.
                    ratio = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));

                    // Blends the frame numbers as floats: frames 0 and 4 at ratio 0.5 give 2.
                    connectedSprite.connectedSprite.CurrFrame = MathHelper.Lerp((int)currKey.Value, (int)nextKey.Value, ratio);
                }
            }
        }

        /// <summary>
        /// Same scan as InterpolateFrame, over positionKeys and writing Position.
        /// </summary>
        public void InterpolatePosition(float time)
        {
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                if (connectedSprite.interpPosition == false)
                    continue;
                

                currKey = null;
                nextKey = null;

                bool hasEnded = false;

                for (int i = 0; i < connectedSprite.positionKeys.Count; i++)
                {
                    if (time >= connectedSprite.positionKeys[i].time.TotalSeconds)
                    {
                        currKey = connectedSprite.positionKeys[i];
                        if (i == connectedSprite.positionKeys.Count - 1)
                        {
                            connectedSprite.connectedSprite.Position = (Vector2)currKey.Value;
                            connectedSprite.interpPosition = false;
                            hasEnded = true;
                            break;
                        }
                        nextKey = connectedSprite.positionKeys[i + 1];

                        connectedSprite.interpPosition = true;
                    }
                }
                if (hasEnded)
                    continue;

                if (currKey != null && nextKey != null)
                {
                    // get lerp value of interpolated position
                    float ratio;

                    ratio = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));
                    // X and Y are blended separately with the same ratio: from (0, 0) to (100, 50)
                    // at 0.25 gives (25, 12.5).
                    Vector2 positionCurr = (Vector2)currKey.Value, positionNext = (Vector2)nextKey.Value;

                    connectedSprite.connectedSprite.Position = new Vector2
                    (
                        MathHelper.Lerp(positionCurr.X, positionNext.X, ratio),
                        MathHelper.Lerp(positionCurr.Y, positionNext.Y, ratio)
                    );
                }
            }
        }
        /// <summary>
        /// Same scan over scaleKeys, writing Scale with per-axis blending.
        /// </summary>
        public void InterpolateScale(float time)
        {
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                if (connectedSprite.interpScale == false)
                    continue;
                

                currKey = null;
                nextKey = null;

                bool hasEnded = false;

                for (int i = 0; i < connectedSprite.scaleKeys.Count; i++)
                {
                    if (time >= connectedSprite.scaleKeys[i].time.TotalSeconds)
                    {
                        currKey = connectedSprite.scaleKeys[i];
                        if (i == connectedSprite.scaleKeys.Count - 1)
                        {
                            connectedSprite.connectedSprite.Scale = (Vector2)currKey.Value;
                            connectedSprite.interpScale = false;
                            hasEnded = true;
                            break;
                        }
                        nextKey = connectedSprite.scaleKeys[i + 1];

                        connectedSprite.interpScale = true;
                    }
                }
                if (hasEnded)
                    continue;

                if (currKey != null && nextKey != null)
                {
                    // get lerp value of interpolated scale
                    float ratio;

                    ratio = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));
                    Vector2 scaleCurr = (Vector2)currKey.Value, scaleNext = (Vector2)nextKey.Value;

                    connectedSprite.connectedSprite.Scale = new Vector2
                    (
                        MathHelper.Lerp(scaleCurr.X, scaleNext.X, ratio),
                        MathHelper.Lerp(scaleCurr.Y, scaleNext.Y, ratio)
                    );
                }
            }
        }
        /// <summary>
        /// Same scan over opacityKeys; the float unboxing relies on the keys having been added
        /// through AddOpacityKey.
        /// </summary>
        public void InterpolateOpacity(float time)
        {
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                if (connectedSprite.interpOpacity == false)
                    continue;
                
                
                currKey = null;
                nextKey = null;

                bool hasEnded = false;

                for (int i = 0; i < connectedSprite.opacityKeys.Count; i++)
                {
                    if (time >= connectedSprite.opacityKeys[i].time.TotalSeconds)
                    {
                        currKey = connectedSprite.opacityKeys[i];
                        if (i == connectedSprite.opacityKeys.Count - 1)
                        {
                            connectedSprite.connectedSprite.Opacity = (float)currKey.Value;
                            connectedSprite.interpOpacity = false;
                            hasEnded = true;
                            break;
                        }
                        nextKey = connectedSprite.opacityKeys[i + 1];

                        connectedSprite.interpOpacity = true;
                    }
                }
                if (hasEnded)
                    continue;

                if (currKey != null && nextKey != null)
                {
                    // get lerp value of interpolated opacity
                    float ratio;

                    ratio = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));

                    connectedSprite.connectedSprite.Opacity = MathHelper.Lerp((float)currKey.Value, (float)nextKey.Value, ratio);
                }
            }
        }

        /// <summary>
        /// Same scan over colorKeys, but reaching the last key only snaps the color and leaves
        /// interpColor set, so the sprite is rescanned every frame.
        /// </summary>
        public void InterpolateColor(float time)
        {
            foreach (ConnectedSprite connectedSprite in linkedSprites.Values)
            {
                if (connectedSprite.interpColor == false)
                    continue;
                
                
                currKey = null;
                nextKey = null;

                bool hasEnded = false;

                for (int i = 0; i < connectedSprite.colorKeys.Count; i++)
                {
                    if (time >= connectedSprite.colorKeys[i].time.TotalSeconds)
                    {
                        currKey = connectedSprite.colorKeys[i];
                        if (i == connectedSprite.colorKeys.Count - 1)
                        {
                            connectedSprite.connectedSprite.Color = (Color)currKey.Value;
                            hasEnded = true;
                            break;
                        }
                        nextKey = connectedSprite.colorKeys[i + 1];
                    }
                }
                if (hasEnded)
                    continue;

                if (currKey != null && nextKey != null)
                {
                    // get lerp value of interpolated color
                    float ratio;
                    Color colorCurr, colorNext;
                    float red, green, blue;
                    float redCurr, greenCurr, blueCurr, redNext, greenNext, blueNext;

                    // Channels are bytes from 0 to 255, copied into floats so Lerp can blend them;
                    // alpha is not read.
                    colorCurr = (Color)currKey.Value;
                    redCurr = colorCurr.R;
                    greenCurr = colorCurr.G;
                    blueCurr = colorCurr.B;
                    colorNext = (Color)nextKey.Value;
                    redNext = colorNext.R;
                    greenNext = colorNext.G;
                    blueNext = colorNext.B;

                    ratio = (float)((time - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));

                    red = MathHelper.Lerp(redCurr, redNext, ratio);
                    green = MathHelper.Lerp(greenCurr, greenNext, ratio);
                    blue = MathHelper.Lerp(blueCurr, blueNext, ratio);
                    
                    // Dividing by 255 maps back to the 0 to 1 range that the float Color
                    // constructor takes, which makes the result fully opaque: red going from 0 to
                    // 255 at ratio 0.5 gives 127.5, passed as 0.5.
                    connectedSprite.connectedSprite.Color = new Color(red / 255, green / 255, blue / 255);
                }
            }
        }
    }
}
