/*
 * Wraps a SpriteFont, loaded by name, and draws strings with it through GameManager.spriteBatch,
 * pivoting each string on a point chosen by its justification. The font is null until LoadContent
 * runs, so Measure and every Draw overload depend on LoadContent having been called first.
 * Rotation, scale, effects and origin are kept in fields that the Draw overloads read, and each
 * overload either uses those fields or takes its own value instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
    // Class Description:
    //
    // With Text.cs you can add text to your game, right justify, center justify, and left justify your text on the fly, and rotate and scale your text on the fly
    public class Text 
    {
        #region Public Interface

        // Holds the spritefont of the game
        public SpriteFont Font { get { return font; } }

        // Constructors
        public Text(string fontName)
        {
            // Only the asset name is stored here, so a Text can be built before the content
            // manager is ready.
            this.fontName = fontName;
        }

        // Shorthand functions to load our content pipeline on the fly
        public void LoadContent()
        {
            // Loads the font asset named at construction, replacing any font loaded before.
            font = GameManager.content.Load<SpriteFont>(fontName);
        }

        // Simple accessor function to get the width of our text
        public Vector2 Measure(string text)
        {
            // Returns the unscaled size of the string, so scale and rotation do not change it.
            return font.MeasureString(text);
        }

        // Justification property - text defaults to centered
        public Justification CurrentJustification { get { return currentJustification; } set { currentJustification = value; } }
        private Justification currentJustification = Justification.Center;

        public enum Justification
        {
            Right,
            Left,
            Center
        }

        // Different forms of draws
        public void Draw(string text, Vector2 position, Color color)
        {
            // First we establish some pivot points for the sprite
            if (currentJustification == Justification.Center)
            {
                // DrawString places the origin at position and rotates and scales around it. For a
                // string measuring 100x20 drawn at (400,300), the origin is (50,10), so at scale 1
                // the text spans x 350 to 450 and y 290 to 310.
                origin.X = Measure(text).X / 2;
                origin.Y = Measure(text).Y / 2;

                // Layer depth is 0. This call has to happen between spriteBatch Begin and End.
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (currentJustification == Justification.Left)
            {
                // An origin X of 0 puts the left edge at position.X, so the text runs right from
                // there. Every justification centres the text vertically on position.Y.
                origin.X = 0;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (currentJustification == Justification.Right)
            {
                // An origin X equal to the full width puts the right edge at position.X. A
                // 100-wide string at x 400 ends there and starts at x 300.
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// The rotation argument hides the field of the same name, so this overload ignores the
        /// Rotation property and leaves it unchanged.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color, float rotation)
        {

            // First we establish some pivot points for the sprite
            if (currentJustification == Justification.Center)
            {
                // Each branch writes the shared origin field, so a value set through Origin is
                // replaced whenever Draw draws.
                origin.X = Measure(text).X / 2;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (currentJustification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (currentJustification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// Takes the justification as an argument and ignores CurrentJustification for this call.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color, float rotation, Justification justification)
        {
            // First we establish some pivot points for the sprite
            if (justification == Justification.Center)
            {
                origin.X = Measure(text).X / 2;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (justification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// The scale argument hides the field, so this overload ignores the Scale property. Because
        /// the origin is unscaled, the text still lines up on position at any scale.
        /// </summary>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color, float rotation, Justification justification)
        {
            // First we establish some pivot points for the sprite
            if (justification == Justification.Center)
            {
                origin.X = Measure(text).X / 2;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }

            if (justification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2;

                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }


        // Accessor Functions
        public float Rotation
        {
            // Rotation is in radians and used only by the first Draw overload.
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Scale
        {
            // Used by every overload except the one that takes its own scale.
            get { return scale; }
            set { scale = value; }
        }

        public Vector2 Origin
        {
            // Draw replaces the origin whenever it draws, so a value set here does not last past
            // the next Draw.
            get { return origin; }
            set { origin = value; }
        }

        public SpriteEffects Effects
        {
            get { return effects; }
            set { effects = value; }
        }
        #endregion

        #region Application Data
        private SpriteFont font;

        /// <summary>
        /// Starts at Vector2.One so text draws at its natural size. A default Vector2 would draw it
        /// at zero size.
        /// </summary>
        private Vector2 scale = Vector2.One;

        private float rotation;
        private Vector2 origin;
        private SpriteEffects effects;

        string fontName;
        #endregion
    }
}
