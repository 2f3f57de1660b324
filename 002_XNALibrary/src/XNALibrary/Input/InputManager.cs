using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    /// <summary>
    /// Takes one snapshot of the keyboard and all four gamepads per Update. Every pressed, released
    /// and edge query compares that snapshot with the one before, so results change only when this
    /// component updates.
    /// </summary>
    public class InputManager : GameComponent, IInputManager
    {

        #region Input Properties (gain internal access to input)

        private KeyboardState keyboardState;

        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        private KeyboardState prevKeyboardState;

        public KeyboardState PrevKeyboardState
        {
            get { return prevKeyboardState; }
        }

        /// <summary>
        /// Indexed by (int)PlayerIndex, 0 to 3.
        /// </summary>
        private GamePadState[] gamePads;

        public GamePadState[] GamePads
        {
            get { return gamePads; }
        }

        private GamePadState[] prevGamePads;

        public GamePadState[] PrevGamePads
        {
            get { return prevGamePads; }
        }

        #endregion

        //these are timers used for buttons if the thumbstick is held down, one for each player's left and right stick
        int[,] thumbStickUpTimer = { { 15, 15 }, { 15, 15 }, { 15, 15 }, { 15, 15 } };
        /// <summary>
        /// Indexed [player, stick], with 1 for the right stick and 0 for the left. Starting at 15
        /// lets the first push fire at once, because the counter reaches 16, which is over 15.
        /// </summary>
        int[,] thumbStickDownTimer = { { 15, 15 }, { 15, 15 }, { 15, 15 }, { 15, 15 } };
        int[,] thumbStickLeftTimer = { { 15, 15 }, { 15, 15 }, { 15, 15 }, { 15, 15 } };
        int[,] thumbStickRightTimer = { { 15, 15 }, { 15, 15 }, { 15, 15 }, { 15, 15 } };

        public InputManager(Game game)
            : base(game)
        {
            // gamePads keeps default states (no buttons, centered sticks) until the first Update
            // reads the pads.
            gamePads = new GamePadState[4];
            prevGamePads = new GamePadState[4];
            prevGamePads[0] = GamePad.GetState(PlayerIndex.One);
            prevGamePads[1] = GamePad.GetState(PlayerIndex.Two);
            prevGamePads[2] = GamePad.GetState(PlayerIndex.Three);
            prevGamePads[3] = GamePad.GetState(PlayerIndex.Four);
            // Lets other components fetch this object through Game.Services. A second InputManager
            // on the same game would make AddService throw, since the service type is already
            // registered.
            game.Services.AddService(typeof(IInputManager), this);
        }


        public override void Update(GameTime gameTime)
        {
            //move the keyboard & gamepad states
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            // Previous states must be copied before new ones are read. In the other order both
            // would match, and ButtonPressed, keyPressed and the edge tests would never fire.
            prevGamePads[0] = gamePads[0];
            prevGamePads[1] = gamePads[1];
            prevGamePads[2] = gamePads[2];
            prevGamePads[3] = gamePads[3];

            //read the updated gamepad states in preparation for the next frame
            gamePads[0] = GamePad.GetState(PlayerIndex.One);
            gamePads[1] = GamePad.GetState(PlayerIndex.Two);
            gamePads[2] = GamePad.GetState(PlayerIndex.Three);
            gamePads[3] = GamePad.GetState(PlayerIndex.Four);

            base.Update(gameTime);
        }

        #region Controller Input Methods
        /// <summary>
        /// Returns true if the player pressed the button this frame.
        /// </summary>
        public bool ButtonPressed(PlayerIndex playerIndex, Buttons button)
        {
            // True only on the update in which the button goes from up to down; holding it returns
            // true once.
            return (gamePads[(int)playerIndex].IsButtonDown(button) && prevGamePads[(int)playerIndex].IsButtonUp(button));
        }

        /// <summary>
        /// Returns true if the player is holding the button down
        /// </summary>
        public bool IsButtonDown(PlayerIndex playerIndex, Buttons button)
        {
            return (gamePads[(int)playerIndex].IsButtonDown(button));
        }

        /// <summary>
        /// investigates the current thumbstick values, returns the position they are speciefied at (-1 to 1 for X and Y axis)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public Vector2 ThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            // Y axis stick position is given by the 1st index of the vector
            if (isRightStick)
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X, -gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            else
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X, -gamePads[(int)playerIndex].ThumbSticks.Left.Y);
        }
        /// <summary>
        /// Investigates the current thumbstick values, returns the position they are speciefied at (-1 to 1 for X axis ONLY)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float ThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            // X is not negated: right is positive, left negative.
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.X;
        }
        /// <summary>
        /// Investigates the current thumbstick values, returns the position they are speciefied at (-1 to 1 for Y axis ONLY)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float ThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            // Y axis stick position is given by the 1st index of the vector
            if (isRightStick)
                return -gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return -gamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }
        /// <summary>
        /// Investigates the PREVIOUS thumbstick values, returns the position they are speciefied at (-1 to 1 for X and Y axis)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public Vector2 PrevThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            // Y axis stick position is given by the 1st index of the vector
            if (isRightStick)
                return new Vector2(prevGamePads[(int)playerIndex].ThumbSticks.Right.X, -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y);
            else
                return new Vector2(prevGamePads[(int)playerIndex].ThumbSticks.Left.X, -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y);
        }
        /// <summary>
        /// Investigates the PREVIOUS thumbstick values, returns the position they are speciefied at (-1 to 1 for X axis ONLY)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float PrevThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
        }
        /// <summary>
        /// Investigates the PREVIOUS thumbstick values, returns the position they are speciefied at (-1 to 1 for Y axis ONLY)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float PrevThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            // Y axis stick position is given by the 1st index of the vector
            if (isRightStick)
                return -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }
        /// <summary>
        /// returns true if thumbstick is pointing UP and is beyond "tolerance" (thumbstick is up between tolerance and 1.0)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        /// <param name="tolerance">limit that thumbstick's Y position must reach (e.g. - tolerance of 0.5 reports thumbstick is only up if Y position is between 0.5 and 1.0</param>
        public bool ThumbStickUp(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            //make sure tolerance is between -1 and 1
            tolerance = Math.Abs(tolerance);
            // A negative tolerance is treated as its magnitude and values over 1 become 1, so -0.5
            // acts as 0.5 and 3 acts as 1.
            tolerance = MathHelper.Clamp(tolerance, 0.0f, 1.0f);

            // The Y getters return the stick Y negated, so negating again gives up-positive. True
            // only on the update the stick first reaches the tolerance; holding it there gives
            // false afterward.
            if (-ThumbStickPositionY(playerIndex, isRightStick) >= tolerance && -PrevThumbStickPositionY(playerIndex, isRightStick) < tolerance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// returns true if thumbstick is pointing DOWN and is beyond "tolerance" (thumbstick is down between tolerance and -1.0)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        /// <param name="tolerance">limit that thumbstick's Y position must reach (e.g. - tolerance of 0.5 reports thumbstick is only up if Y position is between 0.5 and 1.0</param>
        public bool ThumbStickDown(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            //make sure tolerance is between -1 and 1
            tolerance = -Math.Abs(tolerance);
            // Forced into -1..0, so a tolerance of 0.5 becomes -0.5.
            tolerance = MathHelper.Clamp(tolerance, -1.0f, 0.0f);

            // Down means raw Y at or below the negative tolerance, having been above it on the
            // previous update.
            if (-ThumbStickPositionY(playerIndex, isRightStick) <= tolerance && -PrevThumbStickPositionY(playerIndex, isRightStick) > tolerance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// returns true if thumbstick is pointing LEFT and is beyond "tolerance" (thumbstick is left between tolerance and -1.0)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        /// <param name="tolerance">limit that thumbstick's Y position must reach (e.g. - tolerance of 0.5 reports thumbstick is only up if Y position is between 0.5 and 1.0</param>
        public bool ThumbStickLeft(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            //make sure tolerance is between -1 and 1
            tolerance = -Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, -1.0f, 0f);

            // Same edge test on X without negation: left is at or below the negative tolerance.
            if (ThumbStickPositionX(playerIndex, isRightStick) <= tolerance && PrevThumbStickPositionX(playerIndex, isRightStick) > tolerance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// returns true if thumbstick is pointing RIGHT and is beyond "tolerance" (thumbstick is right between tolerance and 1.0)
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        /// <param name="tolerance">limit that thumbstick's Y position must reach (e.g. - tolerance of 0.5 reports thumbstick is only up if Y position is between 0.5 and 1.0</param>
        public bool ThumbStickRight(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            //make sure tolerance is between -1 and 1
            tolerance = Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, 0f, 1.0f);

            if (ThumbStickPositionX(playerIndex, isRightStick) >= tolerance
                && PrevThumbStickPositionX(playerIndex, isRightStick) < tolerance)
                return true;
            else
                return false;
        }

        // Over here are some timed methods that allow you to hold in the joystick and move somewhere without getting
        // tons of snapping. This is mostly used for selection menu screens.

        /// <summary>
        /// This method is used for menu selection screens, object scrolling, player scrolling, etc.
        /// Too often, the input of a stick is too fast to select exactly what you want, so this method
        /// limits the speed of thumbstick "snapping" and allows you to move at a more controlled rate.
        /// accumulates time that right thumbstick has been pointing UP, returns TRUE if thumbstick has been
        /// pointing up for more than half a second
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public bool ThumbStickTimedUp(PlayerIndex playerIndex, bool isRightStick)
        {
            // A negated Y below -0.9 means raw Y above 0.9, the stick nearly fully up. The counter
            // counts calls, not time. While held it fires on the first call and then every 16th
            // call, about every 0.27 s at 60 calls per second, so call it exactly once per update
            // for each stick. Letting go resets it to 15, so the next push fires at once.
            if (ThumbStickPositionY(playerIndex, isRightStick) < -0.9f)
                thumbStickUpTimer[(int)playerIndex, isRightStick ? 1 : 0]++;
            else
                thumbStickUpTimer[(int)playerIndex, isRightStick ? 1 : 0] = 15;

            if (thumbStickUpTimer[(int)playerIndex, isRightStick ? 1 : 0] > 15)
            {
                thumbStickUpTimer[(int)playerIndex, isRightStick ? 1 : 0] = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// This method is used for menu selection screens, object scrolling, player scrolling, etc.
        /// Too often, the input of a stick is too fast to select exactly what you want, so this method
        /// limits the speed of thumbstick "snapping" and allows you to move at a more controlled rate.
        /// accumulates time that right thumbstick has been pointing UP, returns TRUE if thumbstick has been
        /// pointing up for more than half a second
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public bool ThumbStickTimedDown(PlayerIndex playerIndex, bool isRightStick)
        {
            // A negated Y above 0.9 means the stick is pushed nearly fully down. Same 16-call
            // repeat as ThumbStickTimedUp.
            if (ThumbStickPositionY(playerIndex, isRightStick) > 0.9f)
                thumbStickDownTimer[(int)playerIndex, isRightStick ? 1 : 0]++;
            else
                thumbStickDownTimer[(int)playerIndex, isRightStick ? 1 : 0] = 15;
            if (thumbStickDownTimer[(int)playerIndex, isRightStick ? 1 : 0] > 15)
            {
                thumbStickDownTimer[(int)playerIndex, isRightStick ? 1 : 0] = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// This method is used for menu selection screens, object scrolling, player scrolling, etc.
        /// Too often, the input of a stick is too fast to select exactly what you want, so this method
        /// limits the speed of thumbstick "snapping" and allows you to move at a more controlled rate.
        /// accumulates time that right thumbstick has been pointing UP, returns TRUE if thumbstick has been
        /// pointing up for more than half a second
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public bool ThumbStickTimedLeft(PlayerIndex playerIndex, bool isRightStick)
        {
            // X is not negated, so below -0.9 is nearly fully left. Same 16-call repeat.
            if (ThumbStickPositionX(playerIndex, isRightStick) < -0.9f)
                thumbStickLeftTimer[(int)playerIndex, isRightStick ? 1 : 0]++;
            else
                thumbStickLeftTimer[(int)playerIndex, isRightStick ? 1 : 0] = 15;

            if (thumbStickLeftTimer[(int)playerIndex, isRightStick ? 1 : 0] > 15)
            {
                thumbStickLeftTimer[(int)playerIndex, isRightStick ? 1 : 0] = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// This method is used for menu selection screens, object scrolling, player scrolling, etc.
        /// Too often, the input of a stick is too fast to select exactly what you want, so this method
        /// limits the speed of thumbstick "snapping" and allows you to move at a more controlled rate.
        /// accumulates time that right thumbstick has been pointing RIGHT, returns TRUE if thumbstick has been
        /// pointing up for more than half a second
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public bool ThumbStickTimedRight(PlayerIndex playerIndex, bool isRightStick)
        {
            // Above 0.9 on X is nearly fully right. Same 16-call repeat.
            if (ThumbStickPositionX(playerIndex, isRightStick) > 0.9f)
                thumbStickRightTimer[(int)playerIndex, isRightStick ? 1 : 0]++;
            else
                thumbStickRightTimer[(int)playerIndex, isRightStick ? 1 : 0] = 15;

            if (thumbStickRightTimer[(int)playerIndex, isRightStick ? 1 : 0] > 15)
            {
                thumbStickRightTimer[(int)playerIndex, isRightStick ? 1 : 0] = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// returns the current speed of the thumbstick in a given direction
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public Vector2 ThumbStickSpeed(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                // Change since the previous update, not per second. Y is previous minus current so
                // it follows the same up-negative sign as ThumbStickPosition.
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            }
            else
            {
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y);
            }
        }


        /// <summary>
        /// returns the current speed of the thumbstick in x flow only
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float ThumbStickSpeedX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            }
            else
            {
                return gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
            }
        }

        /// <summary>
        /// returns the current speed of the thumbstick in y flow only
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightStick">true if Controller's right thumbstick, false if left</param>
        public float ThumbStickSpeedY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                // Previous minus current, matching the negated Y of ThumbStickPositionY.
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            }
            else
            {
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y;
            }
        }

        /// <summary>
        /// returns INTENSITY of the trigger.  if param is true, returns right trigger info.  If param is false, returns laft trigger info
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
        /// <param name="isRightTrigger">true if Controller's right trigger, false if left</param>
        public float TriggerPosition(PlayerIndex playerIndex, bool isRightTrigger)
        {
            // Trigger values run from 0 (released) to 1 (fully pressed).
            if (isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Right;
            else if (!isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Left;

            return 1.0f;
        }
        #endregion

        #region Keyboard Input Methods
        /// <summary>
        /// Returns true if the player pressed the key down.
        /// </summary>
        public bool isKeyDown(Keys key)
        {
            // A level check that is true on every update while the key is down.
            return keyboardState.IsKeyDown(key);
        }

        public bool isHoldingKey(Keys key)
        {
            // False on the first update of a press, when only keyPressed is true; true on each
            // update after that while held.
            return (keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyDown(key));
        }

        /// <summary>
        /// Returns true if the player pressed a key down.
        /// </summary>
        public bool keyPressed(Keys key)
        {
            return (keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyUp(key));
        }

        /// <summary>
        /// Returns true if the player released the key.
        /// </summary>
        public bool keyReleased(Keys key)
        {
            // True only on the update the key goes from down to up.
            return (keyboardState.IsKeyUp(key) && prevKeyboardState.IsKeyDown(key));
        }
        #endregion
    }
}
