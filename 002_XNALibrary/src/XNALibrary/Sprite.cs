/*
 * Draws a texture either as one whole image or as a grid-shaped sheet of equal frames, and steps
 * through the sheet over game time. A caller builds a Sprite and calls LoadContent to fetch the
 * texture and size the frame. Each tick it then calls Update, which advances a fractional frame
 * counter, and one of the Draw overloads, which map that counter to a source rectangle on the
 * sheet. Named Animation entries hold a frame range, a wrap mode and a tint, and PlayAnimation
 * copies one of them into the sprite's active range. The source rectangle and the on-screen bounds
 * rectangle are shared state, rebuilt by Update, Draw and the position setters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;



namespace XNALibrary
{
    /// <summary>
    /// Whether a sprite is a sheet is decided by frameNum alone: zero means one image, and a
    /// positive count turns on the grid math in LoadContent, Update and Draw.
    /// </summary>
    public class Sprite
    {
        #region Public interface

        /// <summary>
        /// Stopped halts frame advance in Update. Animating lets frames advance while loopNumber is
        /// -1 or positive.
        /// </summary>
        public enum state
        {
            Stopped,
            Animating,
        }


        /// <summary>
        /// Moves the sprite and refreshes spriteRect at once, as the Position setter does. The
        /// bounds are the position shifted back by the scaled origin: for position (100,50), origin
        /// (16,24), scale 2 and a 32x48 frame, spriteRect is (68, 2, 64, 96).
        /// </summary>
        public void SetPosition(float x, float y)
        {
            position.X = x;
            position.Y = y;
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
        }

        /// <summary>
        /// Does not refresh spriteRect, so the bounds lag until the next SetPosition, Position set,
        /// Update or Draw. LoadContent overwrites the origin with the frame center, so an origin
        /// set before loading does not survive it.
        /// </summary>
        public void SetOrigin(float x, float y)
        {
            origin.X = x;
            origin.Y = y;
        }

        /// <summary>
        /// Like SetOrigin, this leaves spriteRect as it was until the next recompute. Scale
        /// multiplies both the drawn size and the origin offset.
        /// </summary>
        public void SetScale(float x, float y)
        {
            scale.X = x;
            scale.Y = y;
        }

        /// <summary>
        /// Constructors
        /// </summary>
        public Sprite()
        {
            // With frameNum left at zero the sprite is a single image. fps and loopNumber keep
            // their default of zero, so Update does not advance frames until Play or PlayAnimation
            // sets a loop count.
            animations = new Dictionary<string, Animation>();
            color = Color.White;
            defaultColor = color;
            depth = 0f;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0f;
            spriteState = state.Stopped;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, plus the asset name that the
        /// one-argument LoadContent reads.
        /// </summary>
        public Sprite(string assetName)
        {
            animations = new Dictionary<string, Animation>();
            this.assetName = assetName;
            color = Color.White;
            defaultColor = color;
            depth = 0f;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0f;
            spriteState = state.Stopped;
        }

        /// <summary>
        /// This constructor is to simply make sprite sheet sprite objects on the fly
        /// </summary>
        public Sprite(int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            animations = new Dictionary<string, Animation>();
            this.rows = rows;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameNum = frameNum;
            this.fps = fps;
            currentFrame = 0;
            spriteState = state.Stopped;

            color = Color.White;
            defaultColor = color;
            depth = 0f;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0f;
            // The final state is Animating. With loopNumber -1 set below, the sheet loops over its
            // frames without end from the first Update.
            spriteState = state.Animating;

            frameStart = 0;
            // frameStop equals frameNum, and Update wraps once currentFrame reaches it, so the
            // frames shown are 0 through frameNum - 1.
            frameStop = frameNum;
            loopNumber = -1;
        }

        public Sprite(string assetName, int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            // Same as the sheet constructor above, plus the asset name used by the one-argument
            // LoadContent.
            animations = new Dictionary<string, Animation>();
            this.assetName = assetName;
            this.rows = rows;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameNum = frameNum;
            this.fps = fps;
            currentFrame = 0;
            spriteState = state.Stopped;

            color = Color.White;
            defaultColor = color;
            depth = 0f;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0f;
            spriteState = state.Animating;

            frameStart = 0;
            frameStop = frameNum;
            loopNumber = -1;
        }

        /// <summary>
        /// LoadContent loads the texture, and also sets up values that depend on what the width and height are
        /// like the center of the sprite and the frame rectangles.  This function is nice in that it is very
        /// dynamic and allows you to have a default height and width for all sprites in a game.  Also the sprite
        /// can rotate off it's center making it VERY easy to create sprites that are sheets of sprites and
        /// have them rotate off their centers without any file manipulation (just create the type of sprite you want
        /// called a sprite sheet if you have a sprite sheet.)
        /// </summary>
        public void LoadContent(ContentManager contentManager)
        {

            // Loads through the ContentManager using the stored assetName, so the sprite must
            // already have a name. ContentManager.Load throws if the asset cannot be loaded.
            texture = contentManager.Load<Texture2D>(assetName);

            frameRect = new Rectangle(0, 0, texture.Width, texture.Height);
            // This spriteRect uses the origin as it stood before this call. The centered origin
            // set below reaches spriteRect only at the next recompute.
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));

            // frameNum zero marks a single image: the whole texture is the frame and the origin is
            // its center, found by integer division, so a 65x33 texture gets origin (32,16).
            if (frameNum == 0)
            {
                origin = new Vector2(texture.Width / 2, texture.Height / 2);
                width = texture.Width;
                height = texture.Height;
                // With frameNum zero the frame rectangle is not derived from currentFrame, so the
                // whole texture is still drawn whatever this counter holds.
                currentFrame = 1;

                frameRect.X = 0;
                frameRect.Y = 0;
                frameRect.Width = width;
                frameRect.Height = height;
            }
            else
            {
                // For a sheet the origin is the center of one frame, not of the whole texture, so
                // rotation pivots on the frame being shown.
                origin = new Vector2(frameWidth / 2, frameHeight / 2);
                width = frameWidth;
                height = frameHeight;
                // Maps the frame index to a grid cell. With 4 columns, 32x48 frames and
                // currentFrame 6.7, the column is (int)(6.7 % 4) = 2 and the row is (int)(6.7 / 4)
                // = (int)1.675 = 1, giving X 64 and Y 48.
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
        }

        public void LoadContent(ContentManager contentManager, string assetName)
        {

            // Same as LoadContent above, but it loads the given name. The parameter shadows the
            // field, so the stored assetName is not changed.
            texture = contentManager.Load<Texture2D>(assetName);

            frameRect = new Rectangle(0, 0, texture.Width, texture.Height);
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));

            if (frameNum == 0)
            {
                origin = new Vector2(texture.Width / 2, texture.Height / 2);
                width = texture.Width;
                height = texture.Height;
                currentFrame = 1;

                frameRect.X = 0;
                frameRect.Y = 0;
                frameRect.Width = width;
                frameRect.Height = height;
            }
            else
            {
                origin = new Vector2(frameWidth / 2, frameHeight / 2);
                width = frameWidth;
                height = frameHeight;
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
        }

        /// <summary>
        /// This is in essence the sprite engine.  The sprite engine animates the sprite sheet, loops it, and reassigns
        /// the rectangle that defines what information is rendered to the screen.  If the sprite is simply a non sprite sheet
        /// this function simply treats the sprite like a value one.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Frames advance only while Animating and while passes remain. A loopNumber of -1
            // means endless, a positive count is the passes left, and 0 holds the current frame
            // even in the Animating state.
            if (spriteState == state.Animating)
            {
                if (loopNumber > 0 || loopNumber == -1)
                {
                    // Advance is based on time, not ticks: at 10 fps a 0.016 s tick adds 0.16 of a
                    // frame. The fractional remainder carries over, so the game's frame rate does
                    // not change playback speed.
                    currentFrame += (float)gameTime.ElapsedGameTime.TotalSeconds * fps;
                    if (currentFrame >= frameStop)
                    {
                        // Wrapping subtracts the range length instead of resetting, which keeps
                        // the overshoot: with range 2 to 6, a counter of 6.06 becomes 2.06.
                        if (loopBack)
                        {
                            currentFrame -= (frameStop - frameStart);
                        }
                        else
                        {
                            // Without wrapping, the counter is held just below frameStop, so
                            // truncation shows frame frameStop - 1. The next tick pushes it past
                            // frameStop again, so a counted loop loses one pass on every tick
                            // spent held here.
                            currentFrame = (frameStop - .001f);
                        }

                        // Each wrap or hold costs one pass of a counted loop. When the count
                        // reaches 0, the outer test stops all further advance and leaves
                        // currentFrame where this step put it.
                        if (loopNumber != -1)
                        {
                            loopNumber--;
                        }
                    }

                    // Raises a counter that lies below the range, for example after frameStart was
                    // changed, up to frameStart.
                    if (currentFrame <= frameStart)
                    {
                        currentFrame = frameStart;
                    }
                }
            }

            // Sheets rebuild the source rectangle from the counter every tick. Single images keep
            // the whole-texture rectangle set by LoadContent.
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            // The bounds are refreshed last so they use this tick's frame size.
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
        }

        /// <summary>
        /// Same as Update, but first moves the sprite to the given position.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 pos)
        {

            // Position is assigned before the frame step, so the bounds rebuilt at the end use the
            // new spot. The rest matches the single-argument Update.
            position = pos;
            if (spriteState == state.Animating)
            {
                if (loopNumber > 0 || loopNumber == -1)
                {
                    currentFrame += (float)gameTime.ElapsedGameTime.TotalSeconds * fps;
                    if (currentFrame >= frameStop)
                    {
                        if (loopBack)
                        {
                            currentFrame -= (frameStop - frameStart);
                        }
                        else
                        {
                            currentFrame = (frameStop - .001f);
                        }

                        if (loopNumber != -1)
                        {
                            loopNumber--;
                        }
                    }

                    if (currentFrame <= frameStart)
                    {
                        currentFrame = frameStart;
                    }
                }
            }

            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
        }

        /// <summary>
        /// This framework has many different kinds of draw calls, the idea is that you will need Draws of every kind in games and
        /// just about all the kinds of draws a sprite needs are contained here, and they are set up in a way that reduces the ammount of code
        /// needed to just draw a sprite, making your code simpler
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw repeats the frame-to-rectangle step. A sprite drawn without a prior Update, or
            // after CurrFrame was set directly, therefore still shows the right cell.
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            // The tint is the stored color scaled by opacity. XNA multiplies every channel
            // including alpha, so opacity 0.5 halves both brightness and alpha, as
            // premultiplied-alpha blending expects.
            spriteBatch.Draw(texture, position, frameRect, color * opacity, rotation, origin, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            // The color parameter shadows the field, so this tint applies to this one draw and the
            // stored color is left alone.
            spriteBatch.Draw(texture, position, frameRect, color * opacity, rotation, origin, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, bool pivotOn, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            // Passing a zero origin makes position the top-left corner of the drawn frame, and
            // rotation pivots there instead of at the center.
            spriteBatch.Draw(texture, position, frameRect, color * opacity, rotation, Vector2.Zero, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            // Here position is the parameter, so spriteRect and the drawn image both use the
            // passed point. The stored position is not changed.
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            spriteBatch.Draw(texture, position, frameRect, color * opacity, rotation, origin, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color, float opacity)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            // The opacity parameter shadows the field, so this call fades by the given value
            // without changing Opacity.
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            spriteBatch.Draw(texture, position, frameRect, color * opacity, rotation, origin, scale, effect, depth);
        }

        public void Draw(SpriteBatch spriteBatch, int xPos, int yPos, int width, int height, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            // The destination rectangle stretches the frame to width by height at xPos, yPos. This
            // SpriteBatch.Draw overload takes no rotation, origin, scale, effect or depth, so
            // those fields play no part. spriteRect still reflects the stored position, not this
            // rectangle.
            spriteBatch.Draw(texture, new Rectangle(xPos, yPos, width, height), frameRect, color * opacity);
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle rect, Color color)
        {
            if (frameNum > 0)
            {
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
            spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            // Same as the overload above, but with a ready-made destination rectangle.
            spriteBatch.Draw(texture, rect, frameRect, color * opacity);
        }

        /// <summary>
        /// Simply stops the sprite from animating and sets its loop to 0 so that the sprite cannot continue loop if you
        /// call the play sprite method
        /// </summary>
        public void Stop()
        {
            // Zeroing loopNumber as well as the state means that setting SpriteState back to
            // Animating does not resume playback on its own. Play or PlayAnimation must supply a
            // new count.
            spriteState = state.Stopped;
            loopNumber = 0;
        }

        /// <summary>
        /// This simply plays the sprite in its entirity, which results in an animation unless it was meant for the sprite to be this way.
        /// You can also change the number of frames per second on the fly if you want to change the speed of the sprite.
        /// </summary>
        public void Play(int numOfTimes)
        {
            // Plays the full sheet from frame 0: pass -1 for endless looping or a positive number
            // of passes. loopBack keeps whatever value it had, which is true by default.
            spriteState = state.Animating;
            loopNumber = numOfTimes;
            frameStart = 0;
            frameStop = frameNum;
            currentFrame = 0;
        }


        public void Play(int numOfTimes, bool loopBack)
        {
            spriteState = state.Animating;
            loopNumber = numOfTimes;
            // Also sets the wrap mode: false holds the last frame at the end of each pass instead
            // of wrapping to the start.
            this.loopBack = loopBack;
            frameStart = 0;
            frameStop = frameNum;
            currentFrame = 0;
        }
        #endregion

        #region Application Data

        /// <summary>
        /// Since we need to know colors in relation to the sprites, we have a default
        /// color (what the sprite was before the tinting effect is instantiated), and we've
        /// created an animation class that allows us to add as many animations to the sprites
        /// as need be.
        /// </summary>
        #region Data Members
        // Fields
        public Texture2D texture;
        /// <summary>
        /// width and height are filled by LoadContent, and Width and Height read them only when
        /// frameNum is zero.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// Multiplied into the tint on every Draw; a value of 1 leaves the color unchanged.
        /// </summary>
        private float opacity = 1f;
        private string assetName;
        private SpriteEffects effect;
        private Color color;
        /// <summary>
        /// The tint restored by PlayAnimation("none"). The Color setter writes both this and color,
        /// while animation tints write only color.
        /// </summary>
        private Color defaultColor;
        private float depth;
        private Vector2 position;
        private Vector2 origin;
        private Vector2 scale;
        private float rotation;
        private int rows;
        private int columns;
        private int frameWidth;
        private int frameHeight;
        private int frameNum;
        /// <summary>
        /// Fractional frame counter. Truncation picks the cell, so 3.9 still shows frame 3.
        /// </summary>
        private float currentFrame;
        /// <summary>
        /// Key passed to the last PlayAnimation call, read by IsAnimationPlaying.
        /// </summary>
        private string currAnimation;
        private float fps;
        private Rectangle frameRect;
        /// <summary>
        /// Screen-space bounds of the scaled frame, offset by the scaled origin. Update, Draw,
        /// SetPosition and the Position setter rebuild it.
        /// </summary>
        private Rectangle spriteRect;
        /// <summary>
        /// frameStart and frameStop bound playback. The counter wraps or holds on reaching
        /// frameStop, so the last frame shown is frameStop - 1.
        /// </summary>
        private int frameStart;
        private int frameStop;
        private state spriteState;
        /// <summary>
        /// -1 loops forever, 0 stops advance, and a positive value counts the passes left.
        /// </summary>
        private int loopNumber;
        private Dictionary<string, Animation> animations;
        private bool loopBack = true;


        #endregion

        #region Accessor Functions

        /// <summary>
        /// Sheets report one frame's size and single images the texture size; neither is scaled.
        /// </summary>
        public int Width { get { if (frameNum == 0) { return width; } else { return frameWidth; } } }
        public int Height { get { if (frameNum == 0) { return height; } else { return frameHeight; } } }
        public string AssetName { get { return assetName; } set { assetName = value; } }
        public SpriteEffects Effect { get { return effect; } set { effect = value; } }
        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;
                // Setting Position refreshes the bounds at once, unlike Origin and Scale.
                spriteRect = new Rectangle((int)(position.X - (origin.X * scale.X)), (int)(position.Y - (origin.Y * scale.Y)), (int)(frameRect.Width * scale.X), (int)(frameRect.Height * scale.Y));
            }
        }

        public Vector2 Origin { get { return origin; } set { origin = value; } }
        public Vector2 Scale { get { return scale; } set { scale = value; } }
        /// <summary>
        /// Setting Color also sets DefaultColor, which makes it the tint that PlayAnimation("none")
        /// returns to.
        /// </summary>
        public Color Color { get { return color; } set { color = value; defaultColor = value; } }
        public Color DefaultColor { get { return defaultColor; } set { defaultColor = value; } }
        public float Opacity { get { return opacity; } set { opacity = value; } }
        public float Depth { get { return depth; } set { depth = value; } }
        /// <summary>
        /// The getter wraps the angle into one turn, and the C# remainder keeps the sign, so 7
        /// reads as about 0.717 and -1 reads as -1. The stored value, and what Draw uses, is the
        /// raw angle.
        /// </summary>
        public float Rotation { get { return rotation % MathHelper.TwoPi; } set { rotation = value; } }
        public Dictionary<string, Animation> Animaitons { get { return animations; } }
        public int Rows { get { return rows; } set { rows = value; } }
        public int Columns { get { return columns; } set { columns = value; } }
        public int FrameWidth { get { return frameWidth; } set { frameWidth = value; } }
        public int FrameHeight { get { return frameHeight; } set { frameHeight = value; } }
        public int FrameNum { get { return frameNum; } set { frameNum = value; } }
        public float CurrFrame { get { return currentFrame; } set { currentFrame = value; } }
        public float FPS { get { return fps; } set { fps = value; } }
        public Rectangle FrameRect { get { return frameRect; } set { frameRect = value; } }
        public Rectangle SpriteRect { get { return spriteRect; } set { spriteRect = value; } }
        /// <summary>
        /// Negative starts are clamped to 0.
        /// </summary>
        public int FrameStart { get { return frameStart; } set { if (value >= 0) frameStart = value; else frameStart = 0; } }
        /// <summary>
        /// Stops beyond frameNum are clamped to frameNum, so FrameNum must be set before FrameStop.
        /// </summary>
        public int FrameStop { get { return frameStop; } set { if (value <= frameNum) frameStop = value; else frameStop = frameNum; } }
        public state SpriteState { get { return spriteState; } set { spriteState = value; } }
        public int LoopNumber { get { return loopNumber; } set { loopNumber = value; } }
        public bool LoopBack { get { return loopBack; } set { loopBack = value; } }

        public void AddAnimation(string animationKey, int frameStart, int frameStop, bool loopBack, Color animationTint)
        {
            // Dictionary.Add throws if the key is already present, so each animation name can be
            // added only once.
            animations.Add(animationKey, new Animation(animationKey, frameStart, frameStop, loopBack, animationTint));
        }

        public void AddAnimation(Animation anim)
        {
            // Stores a fresh copy, so later edits to anim do not reach the stored entry. A
            // duplicate key throws, as in the overload above.
            animations.Add(anim.AnimationKey, new Animation(anim.AnimationKey, anim.AnimationStart, anim.AnimationStop, anim.AnimationLoopBack, anim.AnimationTint));
        }

        #endregion

        #region Animating Data

        public void PlayAnimation(string animationKey)
        {
            spriteState = state.Animating;
            // Any of these three spellings of none restores the whole sheet, wrapping and the
            // default color, and leaves currentFrame where it was. Other spellings go to the
            // dictionary lookup.
            if ((animationKey == "none") || (animationKey == "None") || (animationKey == "NONE"))
            {
                frameStart = 0;
                frameStop = frameNum;
                loopBack = true;
                color = defaultColor;
                // One pass: the counter stops advancing after the first wrap or hold at frameStop.
                loopNumber = 1;
                currAnimation = animationKey;
            }
            else
            {
                // The dictionary indexer throws KeyNotFoundException for an unknown key. On a
                // match, the counter jumps to the start of the animation's range.
                frameStart = animations[animationKey].AnimationStart;
                frameStop = animations[animationKey].AnimationStop;
                loopBack = animations[animationKey].AnimationLoopBack;
                color = animations[animationKey].AnimationTint;
                currentFrame = animations[animationKey].AnimationStart;
                loopNumber = 1;
                currAnimation = animationKey;
            }
        }

        public void PlayAnimation(string animationKey, int loopNumber)
        {
            // Same as PlayAnimation above, but the caller chooses the loop count, with -1 meaning
            // endless.
            spriteState = state.Animating;
            if ((animationKey == "none") || (animationKey == "None") || (animationKey == "NONE"))
            {
                frameStart = 0;
                frameStop = frameNum;
                loopBack = true;
                color = defaultColor;
                this.loopNumber = loopNumber;
                currAnimation = animationKey;
            }
            else
            {
                frameStart = animations[animationKey].AnimationStart;
                frameStop = animations[animationKey].AnimationStop;
                loopBack = animations[animationKey].AnimationLoopBack;
                color = animations[animationKey].AnimationTint;
                currentFrame = animations[animationKey].AnimationStart;
                this.loopNumber = loopNumber;
                currAnimation = animationKey;
            }
        }

        public bool IsAnimationPlaying(string animationKey)
        {
            // Compares only with the key last given to PlayAnimation, so the result stays true
            // after the passes run out or Stop is called, until another PlayAnimation call.
            if (currAnimation == animationKey)
                return true;

            return false;
        }
        #endregion
        #endregion
    }

    #region Animation Class
    /// <summary>
    /// Holds a named frame range, wrap mode and tint that PlayAnimation copies into a Sprite.
    /// AnimationStop becomes the sprite's frameStop, so that frame itself is not shown.
    /// </summary>
    public class Animation
    {
        public string AnimationKey { get { return animationKey; } set { animationKey = value; } }
        public int AnimationStart { get { return animationStart; } set { animationStart = value; } }
        public int AnimationStop { get { return animationStop; } set { animationStop = value; } }
        public bool AnimationLoopBack { get { return animationLoopBack; } set { animationLoopBack = value; } }
        public Color AnimationTint { get { return animationTint; } set { animationTint = value; } }


        public Animation(string key, int start, int stop, bool loopBack, Color tint)
        {
            animationKey = key;
            animationStart = start;
            animationStop = stop;
            animationLoopBack = loopBack;
            animationTint = tint;
        }

        private string animationKey;
        private int animationStart;
        private int animationStop;
        private bool animationLoopBack;
        private Color animationTint;
    }
    #endregion
}
