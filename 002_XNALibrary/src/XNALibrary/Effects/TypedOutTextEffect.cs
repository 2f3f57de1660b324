using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Class containing information about the text to appear typed out on the screen.
    /// </summary>
    public class TypedOutTextEffect
    {
        /// <summary>
        /// The chosen value decides which point of the text sits at the given position: center puts
        /// the middle of the typed-so-far text there, left its left edge, right its right edge.
        /// </summary>
        public enum Justification{right,left,center}
        /// <summary>
        /// One line to type out; time is the duration for the whole string, not for each letter.
        /// </summary>
        private class TypedOutText
        {
            public string text;
            public TimeSpan time;
            public Vector2 position;
            public Justification justification;

            public TypedOutText()
            {

            }

            public TypedOutText(string text, TimeSpan time, Vector2 pos, Justification just)
            {
                this.text = text;
                this.time = time;
                this.position = pos;
                this.justification = just;
            }
        }

        public List<Object> ElementList { get { return elementList; } }

        /// <summary>
        /// elementList and displayedText are parallel: every Add appends one entry to each, so
        /// displayedText[i] holds the typed-so-far text for elementList[i], and delay entries keep
        /// "" forever.
        /// </summary>
        private List<Object> elementList = new List<object>();
        private List<string> displayedText = new List<string>();
        /// <summary>
        /// Index of the element now playing, with posInTime as the time spent on it.
        /// </summary>
        private int posInList = 0;
        private TimeSpan posInTime = TimeSpan.Zero;

        /// <summary>
        /// Class used to create typed-out text effects.
        /// </summary>
        public TypedOutTextEffect()
        {

        }

        /// <summary>
        /// Adds a delay to the StoryText object, which can be used to create a time gap in between sentences.
        /// </summary>
        /// <param name="delay">The amount of time to space out the sentences.</param>
        public void AddTimeSpan(TimeSpan delay)
        {
            elementList.Add(delay);
            displayedText.Add("");
        }

        /// <summary>
        /// Adds text to the StoryText object, which will be typed out in an array of strings.
        /// </summary>
        /// <param name="text">The string to be typed out on the screen.</param>
        /// /// <param name="typeOutTime">The time that it should take for the text to fully be typed out.</param>
        /// <param name="position">The position of the text to be drawn on the screen.</param>
        /// <param name="just">The amount of justification the string should have.</param>
        public void AddText(string text, TimeSpan typeOutTime, Vector2 position, Justification just)
        {
            TypedOutText textToAdd = new TypedOutText(text, typeOutTime, position, just);
            elementList.Add(textToAdd);
            displayedText.Add("");
        }

        /// <summary>
        /// Strips spaces, periods and commas, so "Hi, there." becomes "Hithere".
        /// </summary>
        public string FormatString(string phrase)
        {
            phrase = phrase.Replace(" ", "");
            phrase = phrase.Replace(".", "");
            phrase = phrase.Replace(",", "");

            return phrase;
        }

        /// <summary>
        /// Half the measured width and height of the phrase, the offset that centers it on a point.
        /// </summary>
        public Vector2 AdjustForCenter(string phrase, SpriteFont font)
        {
            return font.MeasureString(phrase) / 2.0f;
        }
        /// <summary>
        /// This will update each element of text until it is fixed to its maximum length.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Once the index passes the end, nothing plays.
            if (posInList >= elementList.Count)
                return;

            //if we are dealing with a time element
            if (elementList[posInList].GetType() == typeof(TimeSpan))
            {
                TimeSpan currTime = ((TimeSpan)elementList.ElementAt(posInList));
                posInTime += gameTime.ElapsedGameTime;
                // Duration() makes a negative delay count as its magnitude. The last element is
                // never passed, so the index stays on it.
                if (posInTime > currTime.Duration())
                {
                    posInTime = TimeSpan.Zero;
                    if (posInList < elementList.Count-1)
                        posInList++;
                }  
            }
            // Also runs in the same update in which a delay has just finished, so a following text
            // starts with one frame of elapsed time.
            if (elementList[posInList].GetType() == new TypedOutText().GetType())
            {
                TypedOutText text = ((TypedOutText)elementList.ElementAt(posInList));
                posInTime += gameTime.ElapsedGameTime;

                int max = text.text.Length;
                int letterCount = displayedText[posInList].Length;
                // Milliseconds per letter; Math.Max keeps an empty string from dividing by zero.
                // Example: 2000 ms over 10 letters is 200 ms per letter.
                float letterSpeed = (float)text.time.TotalMilliseconds / Math.Max(max, 1);

                // A letter is added only once the time passes (letterCount + 1) * letterSpeed, and
                // never more than one per update. At 200 ms per letter, the third letter appears
                // after 600 ms.
                if (posInTime.TotalMilliseconds - (letterCount * letterSpeed) > letterSpeed)
                {
                    if(letterCount < text.text.Length)
                        displayedText[posInList] += text.text.ToCharArray().ElementAt(letterCount);
                    else
                    {
                        // The next element starts one letter-time after the final letter, a short
                        // pause between lines.
                        if (posInList < elementList.Count - 1)
                            posInList++;
                        letterCount = 0;
                        posInTime = TimeSpan.Zero;
                    }
                }

            }
        }
        /// <summary>
        /// Draws out the displayed text to the screen.
        /// </summary>
        public void DrawText(SpriteFont font, SpriteBatch spriteBatch, Color color)
        {
            // Every text element is drawn each frame, so finished lines stay on screen and lines
            // not yet started draw as empty strings.
            for (int i = 0; i < elementList.Count; i++)
            {
                if(elementList[i].GetType() == new TypedOutText().GetType())
                {
                    float sizeX = 0;
                    Vector2 position = Vector2.Zero;
                    TypedOutText text = ((TypedOutText)elementList.ElementAt(i));
                    // Centering uses the width of the typed part only, so the text grows outward
                    // from position as letters appear.
                    if (text.justification == Justification.center)
                    {
                        sizeX = font.MeasureString(displayedText[i]).X / 2;
                        position = new Vector2((text.position.X - sizeX), text.position.Y);
                    }
                    if (text.justification == Justification.left)
                    {
                        sizeX = font.MeasureString(displayedText[i]).X;
                        position = new Vector2((text.position.X), text.position.Y);
                    }
                    if (text.justification == Justification.right)
                    {
                        sizeX = font.MeasureString(displayedText[i]).X;
                        position = new Vector2((text.position.X - sizeX), text.position.Y);
                    }
                    spriteBatch.DrawString(font, displayedText[i], position, color);
                }
            }
        }
    }
}
