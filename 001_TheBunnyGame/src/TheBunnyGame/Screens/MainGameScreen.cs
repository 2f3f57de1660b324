/*
 * Runs the board game's play screen. Each Update passes the turn on when a player must sit one
 * out, rolls the die when asked, walks the current bunny along its waypoint path, and checks the
 * square it is landing on for an event that moves it on, sends it back, redirects it or costs a
 * turn. Turn and movement state live in shared fields: currState steps from ready through
 * rollingDice to bunnyJumping or bunnyJumpingBack and back to ready, currPlayer says whose bunny
 * moves, and jumpsLeft and jumpBack count the hops still owed. Player two and the computer
 * opponent both use playerTwo and p2Path, and twoPlayer decides which of them follows player one.
 * Turn changes are copied into GameManager.data's three turn flags, which are handed to each
 * screen swapped in. Draw renders the board, both bunnies, the rolled number and the roll prompt,
 * then the 3D die.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XNALibrary;

namespace TheBunnyGame
{
    /// <summary>
    /// The main gameplay screen. AKA this does everything.
    /// Also, I commented this.
    /// </summary>
    public class MainGameScreen : Screen
    {
        // Objects
        #region Objects
        public Sprite background = new Sprite("Game board");
        /// <summary>
        /// Prompt sprite, drawn at (1100, 600) only while the game is ready and a human is the one
        /// to roll. The constructor shrinks it to 0.75 scale.
        /// </summary>
        public Sprite roll = new Sprite("Push A to roll");
        /// <summary>
        /// Shows the rolled value. Draw puts it at (1085, 170) only after a roll, while the die
        /// model's LoopNumber is 0 and the game isn't waiting in ready. Update also reads its
        /// current frame to decide whether to pin the die animation.
        /// </summary>
        public Sprite number = new Sprite("numbers", 1, 6, 38, 34, 6, 0f);
        /// <summary>
        /// Starts at ready so player one can roll at once. HandleInput moves it to rollingDice,
        /// RollDice to bunnyJumping, HandlePopup to either jumping state, and the two jump methods
        /// return it to ready when a turn ends.
        /// </summary>
        public GameState currState = GameState.ready;
        /// <summary>
        /// Whose bunny rolls and moves. p2Turn and aiTurn both drive playerTwo along p2Path;
        /// twoPlayer decides which of them takes the turn after p1Turn.
        /// </summary>
        public PlayerStates currPlayer = PlayerStates.p1Turn;
        /// <summary>
        /// Replaced in the constructor from GameManager.data.onePlayer, so this initial value never
        /// decides a turn.
        /// </summary>
        public bool twoPlayer = true;

        /// <summary>
        /// Player one's bunny. HandleInput may change its AssetName from the chosen colour before
        /// the first turn, which is why LoadContent runs a second time then.
        /// </summary>
        public Sprite playerOne = new Sprite("blue", 1, 4, 80, 50, 4, 5f);
        /// <summary>
        /// Player two's or the computer's bunny; it walks p2Path in both cases.
        /// </summary>
        public Sprite playerTwo = new Sprite("pink", 1, 4, 80, 50, 4, 5f);

        /// <summary>
        /// The random number generator used for the dice rolls.
        /// </summary>
        public Random rand = new Random();

        /// <summary>
        /// Pathing for each player. This pathing does not include turn order as
        /// movement is handled by players input.
        /// </summary>
        public Path p1Path = new Path(new Vector2(181, 604), new Vector2(181, 533),
            new Vector2(181, 462), new Vector2(181, 398), new Vector2(181, 328),
            new Vector2(181, 255), new Vector2(181, 191), new Vector2(181, 117),
            new Vector2(329, 117), new Vector2(475, 117), new Vector2(615, 117),
            new Vector2(757, 117), new Vector2(904, 117), new Vector2(904, 191),
            new Vector2(904, 255), new Vector2(904, 328), new Vector2(904, 398),
            new Vector2(904, 462), new Vector2(904, 533), new Vector2(904, 604),
            new Vector2(757, 604), new Vector2(615, 604), new Vector2(475, 604),
            new Vector2(329, 604), new Vector2(329, 533), new Vector2(329, 462),
            new Vector2(329, 398), new Vector2(329, 328), new Vector2(329, 255),
            new Vector2(329, 191), new Vector2(475, 191), new Vector2(615, 191),
            new Vector2(757, 191), new Vector2(757, 255), new Vector2(757, 328),
            new Vector2(757, 398), new Vector2(757, 462), new Vector2(757, 533),
            new Vector2(615, 533), new Vector2(475, 533), new Vector2(475, 462),
            new Vector2(475, 398), new Vector2(475, 328), new Vector2(475, 255),
            new Vector2(615, 255), new Vector2(615, 328), new Vector2(645, 430));
        /// <summary>
        /// Follows the same squares in the same order as p1Path, with each column shifted to the
        /// right (181 to 239, 329 to 384 and so on) so the two bunnies stand side by side. Both
        /// paths hold 47 points, indices 0 to 46, and share the final point (645, 430), which
        /// HandlePopup treats as the winning square.
        /// </summary>
        public Path p2Path = new Path(new Vector2(239, 604), new Vector2(239, 533),
            new Vector2(239, 462), new Vector2(239, 398), new Vector2(239, 328),
            new Vector2(239, 255), new Vector2(239, 191), new Vector2(239, 117),
            new Vector2(384, 117), new Vector2(532, 117), new Vector2(675, 117),
            new Vector2(822, 117), new Vector2(970, 117), new Vector2(970, 191),
            new Vector2(970, 255), new Vector2(970, 328), new Vector2(970, 398),
            new Vector2(970, 462), new Vector2(970, 533), new Vector2(970, 604),
            new Vector2(822, 604), new Vector2(675, 604), new Vector2(532, 604),
            new Vector2(384, 604), new Vector2(384, 533), new Vector2(384, 462),
            new Vector2(384, 398), new Vector2(384, 328), new Vector2(384, 255),
            new Vector2(384, 191), new Vector2(532, 191), new Vector2(675, 191),
            new Vector2(822, 191), new Vector2(822, 255), new Vector2(822, 328),
            new Vector2(822, 398), new Vector2(822, 462), new Vector2(822, 533),
            new Vector2(675, 533), new Vector2(532, 533), new Vector2(532, 462),
            new Vector2(532, 398), new Vector2(532, 328), new Vector2(532, 255),
            new Vector2(675, 255), new Vector2(675, 328), new Vector2(645, 430));

        /// <summary>
        /// Holds how many times a player will be jumping.
        /// </summary>
        public int jumpsLeft = 0;

        /// <summary>
        /// Holds how many times a player will be jumping back.
        /// </summary>
        public int jumpBack = 0;

        /// <summary>
        /// Holds if a player loses a turn. This causes for the other player to
        /// take that turn instead.
        /// </summary>
        public bool p1LoseTurn, p2LoseTurn;

        /// <summary>
        /// Holds how many rolls a player has done, used to lock platform trial
        /// to 6 rolls.
        /// </summary>
        public int numOfRolls = 0;
        /// <summary>
        /// Set when a lost turn is skipped and the next player has no skip pending. The next active
        /// Update swaps in the Turn screen and clears the flag, so the Turn screen comes one frame
        /// after LoseATurn.
        /// </summary>
        public bool showTurn = false;

        /// <summary>
        /// Supplies the projection and view matrices that Draw passes to the 3D die.
        /// </summary>
        private Camera2D cam;
        /// <summary>
        /// Holds the die mesh and one animation per face. RollDice chooses the animation from the
        /// rolled value, and Update holds its playback near the end.
        /// </summary>
        private XNAModel dieModel = new XNAModel();

        /// <summary>
        /// False until the first active HandleInput has applied the chosen colours and reloaded the
        /// sprites. That setup therefore runs once for each instance of this screen.
        /// </summary>
        public bool loaded = false;
        /// <summary>
        /// Set by RollDice and checked by Draw, so the number sprite stays hidden until the first
        /// roll. No code in this class sets it back to false.
        /// </summary>
        public bool rolled;
        #endregion

        #region Enums
        /// <summary>
        /// The phase of the current turn. rollingDice lasts one Update, because RollDice switches
        /// straight to bunnyJumping. The two jumping states last until the bunny finishes its hops
        /// and the turn passes, which sets ready again.
        /// </summary>
        public enum GameState
        {
            rollingDice,
            bunnyJumping,
            bunnyJumpingBack,
            ready
        }

        /// <summary>
        /// aiTurn is used only when twoPlayer is false. It moves playerTwo the same way as p2Turn,
        /// but HandleInput starts its roll without any button press.
        /// </summary>
        public enum PlayerStates
        {
            p1Turn,
            p2Turn,
            aiTurn
        }
        #endregion

        /// <summary>
        /// Default constructor for MainGameScreen.
        /// </summary>
        public MainGameScreen()
        {
            rolled = false;
            // The screen starts hidden. HandleInput and most of Update do nothing until the screen
            // manager makes it ScreenState.Active.
            currentScreenState = ScreenState.Hidden;
            // The start positions equal the first point of each path, (181, 604) and (239, 604),
            // so each bunny begins on its path's first square.
            playerOne.Position = new Vector2(181, 604);
            playerTwo.Position = new Vector2(239, 604);
            // The die mesh and its animations load here from GameManager.content, not in
            // LoadContent, so the content manager must exist before this screen is built.
            dieModel.AddModel("Die3", GameManager.content);
            // One animation per face, named Die1 to Die6, so RollDice can choose one directly from
            // the rolled value.
            dieModel.AddModelAnimation("Die1", GameManager.content, 2.5f);
            dieModel.AddModelAnimation("Die2", GameManager.content, 2.5f);
            dieModel.AddModelAnimation("Die3", GameManager.content, 2.5f);
            dieModel.AddModelAnimation("Die4", GameManager.content, 2.5f);
            dieModel.AddModelAnimation("Die5", GameManager.content, 2.5f);
            dieModel.AddModelAnimation("Die6", GameManager.content, 2.5f);
            dieModel.Position = new Vector3(20.5f, 0f, 9.5f);
            dieModel.Scale = new Vector3(1.25f);
            cam = new Camera2D(Vector2.Zero, 1.5f, 0f);
            cam.position += new Vector2(0f, 0.5f); // Just moves it down a bit. Could make it dynamic for other screen res, but that isn't fixed here.
            // A one-player game makes the second bunny the computer. Turns then go from p1Turn to
            // aiTurn, and HandleInput switches that bunny's asset to gray.
            twoPlayer = !GameManager.data.onePlayer;

            // Both bunnies start turned by -90 degrees. Once a bunny moves, the jump methods
            // replace this with the angle to its target minus 180 degrees.
            playerOne.Rotation = MathHelper.ToRadians(-90);
            playerTwo.Rotation = MathHelper.ToRadians(-90);

            // Sets the roll image scale back to a decent size. Wow much caps.
            roll.Scale = new Vector2(0.75f);

            // Runs the base initialization last, after the sprites, die and camera are set up.
            Initialize();
        }

        /// <summary>
        /// We gotta init this crap.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Loads the assets needed to be loaded prior to the display of the screen.
        /// </summary>
        public override void LoadContent()
        {
            // Each sprite loads by its current AssetName. Calling this again after HandleInput has
            // changed the bunnies' asset names loads the recoloured bunnies.
            background.LoadContent(GameManager.content);
            number.LoadContent(GameManager.content);
            roll.LoadContent(GameManager.content);
            playerOne.LoadContent(GameManager.content);
            playerTwo.LoadContent(GameManager.content);

            // This MUST be here. Otherwise the content manager will have a mess of pics.
            base.LoadContent();
        }

        /// <summary>
        /// This is the input handling. This dude is major important.
        /// </summary>
        public override void HandleInput()
        {
            // Update calls this every frame. This check stops rolls and the Back button from
            // taking effect while the screen is hidden or moving in or out.
            if (currentScreenState == ScreenState.Active)
            {
                // So.... this is for the if you go back to change colors. I hate this, so I don't think I'll keep it.
                // Pretty much sets up if you've set your colors before, stuff moves.
                if (!loaded)
                {
                    // Colour indices 0 to 3 give pink, blue, black or white. Any other value keeps
                    // the asset named in the field initializer, which is blue for player one and
                    // pink for player two.
                    switch (GameManager.data.p1Color)
                    {
                        case 0:
                            playerOne.AssetName = "pink";
                            break;
                        case 1:
                            playerOne.AssetName = "blue";
                            break;
                        case 2:
                            playerOne.AssetName = "black";
                            break;
                        case 3:
                            playerOne.AssetName = "white";
                            break;
                        default:
                            break;
                    }

                    // Uses the same mapping as player one, so both players can end up with the
                    // same colour.
                    switch (GameManager.data.p2Color)
                    {
                        case 0:
                            playerTwo.AssetName = "pink";
                            break;
                        case 1:
                            playerTwo.AssetName = "blue";
                            break;
                        case 2:
                            playerTwo.AssetName = "black";
                            break;
                        case 3:
                            playerTwo.AssetName = "white";
                            break;
                        default:
                            break;
                    }

                    // So if it's not player vs player or player vs ai, the ai bunny will be gray because he's all alone.
                    if (!twoPlayer)
                        playerTwo.AssetName = "gray";

                    // Announces the opening turn using the turn flags already in GameManager.data.
                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                    // The flag is set before LoadContent, so this branch cannot run twice.
                    // LoadContent then reloads every sprite under the asset names chosen above.
                    loaded = true;
                    LoadContent();
                }

                // Goto Pause Screen.
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back))
                {
                    // The Back button on player one's pad brings up the ExitGame screen. There is
                    // no keyboard equivalent here.
                    GameManager.screens.SwapScreen("MainGame", "ExitGame", false);
                }

                // Player One rolls their dice.
                if (currPlayer == PlayerStates.p1Turn)
                {
                    // A roll can start only from ready, so presses during the die animation or
                    // while a bunny is walking are ignored.
                    if (currState == GameState.ready && (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                        || GameManager.input.keyPressed(Keys.A)))
                    {
                        currState = GameState.rollingDice;
                    }
                }

                // Player Two rolls their dice.
                if (currPlayer == PlayerStates.p2Turn) // Player Vs. Player
                {
                    // Player two rolls with their own pad (GameManager.player.Player2). The
                    // keyboard A key is shared with player one, so on a keyboard both players
                    // press the same key.
                    if (currState == GameState.ready && (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A)
                        || GameManager.input.keyPressed(Keys.A)))
                    {
                        currState = GameState.rollingDice;
                    }
                }

                // Ok here... ai handling.
                if (currPlayer == PlayerStates.aiTurn) // Player Vs. AI
                {
                    // The computer rolls as soon as the game is ready, with no input needed. Draw
                    // also leaves out the roll prompt on its turn.
                    if (currState == GameState.ready)
                    {
                        currState = GameState.rollingDice;
                    }
                }

                base.HandleInput();
            }
        }

        /// <summary>
        /// The update for the MainGameScreen. This does a bunch of crap.
        /// </summary>
        /// <param name="gameTime">Allows a constant speed despite whatever FPS.</param>
        public override void Update(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.Active)
            {
                // This is dumb. I just need to show each turn when I load this.
                if (showTurn)
                {
                    // Shows the Turn screen that a skipped turn asked for, then clears the flag so
                    // it appears once.
                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                    showTurn = false;
                }
            }

            if (currentScreenState == ScreenState.Active)
            {
                if (currState == GameState.bunnyJumping)
                {
                    // Forward movement waits until the die model's animation reports LoopNumber 0.
                    // Draw uses the same test before it shows the rolled number.
                    if (dieModel.CurrentAnimation.LoopNumber == 0)
                        BunnyJump(gameTime);
                }

                // bunnyJumpingBack is set only by HandlePopup, and this walk doesn't wait on the
                // die animation.
                if (currState == GameState.bunnyJumpingBack)
                    BunnyJumpBack(gameTime);

                if (currState == GameState.bunnyJumping)
                {
                    // Runs after BunnyJump in the same frame and only if BunnyJump left the state
                    // at bunnyJumping. Once BunnyJump ends the turn the state is ready, so the
                    // squares aren't checked on that frame.
                    HandlePopup(); // Bunny stops for awkward conversation, this handles that.
                }
            }

            // This is mainly for when for the player can go again. The simplest way for this to work is
            // not add jumpsLeft. I mean, you could, but what would be the point? The jumps left for other
            // player would change accordingly.
            if (currentScreenState == ScreenState.Active)
            {
                // Skips are handled only in ready, right after the previous turn has ended. The
                // lose flags were set by HandlePopup during that player's last walk.
                if (currState == GameState.ready)
                {
                    if (currPlayer == PlayerStates.p1Turn)
                    {
                        // If the player lost their turn.
                        if (p1LoseTurn)
                        {
                            // OMG IT'S THE WHO STATEMENT.
                            if (twoPlayer)
                            {
                                // LoseATurn is swapped in before the flags change, so it receives
                                // flags that still name player one as the one losing the turn.
                                GameManager.screens.SwapScreen("MainGame", "LoseATurn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);

                                // So the next turn sequence goes like this:
                                // P1 -> P2 -> AI
                                currPlayer = PlayerStates.p2Turn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = true;
                                GameManager.data.aiTurn = false;
                            }
                            // Player vs. AI
                            else
                            {
                                GameManager.screens.SwapScreen("MainGame", "LoseATurn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                                currPlayer = PlayerStates.aiTurn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = false;
                                GameManager.data.aiTurn = true;
                            }

                            // Clearing the flag limits the skip to one turn. If player two also
                            // has a lost turn pending, showTurn stays false, because player two
                            // will be skipped as well and play returns to player one.
                            p1LoseTurn = false;
                            if (!p2LoseTurn)
                                showTurn = true;
                            // Ends this Update early, so there is no roll, input, camera, die or
                            // base update this frame. Any skip for player two happens on the next
                            // Update.
                            return;
                        }
                    }

                    // Player Two or AI
                    if (currPlayer == PlayerStates.p2Turn || currPlayer == PlayerStates.aiTurn)
                    {
                        // If the player lost their turn.
                        if (p2LoseTurn)
                        {
                            // Player two and the computer both skip back to player one. LoseATurn
                            // receives the flags as they were, naming the player who loses the
                            // turn.
                            GameManager.screens.SwapScreen("MainGame", "LoseATurn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                            currPlayer = PlayerStates.p1Turn;
                            GameManager.data.p1Turn = true;
                            GameManager.data.p2Turn = false;
                            GameManager.data.aiTurn = false;
                            p2LoseTurn = false;
                            // If player one also has a lost turn pending, no Turn screen is
                            // queued, because a later Update will skip player one as well.
                            if (!p1LoseTurn)
                                showTurn = true;
                        }
                    }
                }
            }

            // Rolling dice state. Plain and simple.
            if (currState == GameState.rollingDice)
                RollDice(gameTime);

            // HandleInput runs after the rollingDice check. A roll requested in this frame is
            // therefore carried out by RollDice on the next Update.
            HandleInput();

            // Updates camera (useless) and the dice animation.
            cam.UpdateCamera();
            // The die animation advances every frame, even while the screen is not active.
            dieModel.Update(gameTime);

            // Ok. So here we hold the dice animation at its end so it doesn't keep looping.
            if (number.CurrFrame == 0)
            {
                // This only runs while the number sprite is on frame 0, which RollDice sets for a
                // roll of 1. Past 0.98 the animation is pinned at that time and LoopNumber is
                // forced to 0, the value BunnyJump and Draw wait for.
                if (dieModel.CurrentAnimation.TimePos > 0.98f)
                {
                    dieModel.CurrentAnimation.SetTimePosition(0.98f);
                    dieModel.CurrentAnimation.LoopNumber = 0;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// So the path is called a wee bit weird, handle popups is where
        /// I handle the special instructions. It's very simple, and repetative.
        /// </summary>
        public void HandlePopup()
        {
            // Each square needs two tests to pass: the bunny is within 2 units of the square's
            // point, and the path's current target is that same point. BunnyJump ends a turn at 1
            // unit, so the wider test lets an event match before the turn passes on. The target
            // test also stops a shortcut from matching again once SetWaypoint has moved the target
            // away.
            if (currPlayer == PlayerStates.p1Turn)
            {
                // Events are checked only while jumpsLeft is 0 or less, which is the last hop of a
                // move, so squares passed partway through a roll do nothing.
                if (jumpsLeft <= 0)
                {
                    // Granny gives three more hops, so the bunny carries on to index 4. Arriving
                    // at 1 with 3 left moves the target to 2 (2 left), then to 3 (1 left), then to
                    // 4 (0 left), and arriving at 4 ends the turn.
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[1], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[1])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Granny", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);

                        playerOne.CurrFrame = 0;
                        jumpsLeft = 3;
                        currState = GameState.bunnyJumping;
                    }
                    // ShortCut moves the current target from index 5 straight to index 28. The
                    // bunny walks there in one move, the turn ends when it arrives, and index 28
                    // has no event.
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[5], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[5])
                    {
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1Path.SetWaypoint(28);
                    }
                    // Playground only sets the lost-turn flag. The current turn still ends
                    // normally when BunnyJump lands, and Update acts on the flag the next time
                    // player one is up in ready.
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[7], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[7])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[12], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[12])
                    {
                        // Rain switches to the backward walk with four hops owed. BunnyJumpBack
                        // first finishes the hop onto index 12, then steps back through 11, 10 and
                        // 9, and ends the turn at index 8.
                        GameManager.screens.SwapScreen("MainGame", "Rain", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        jumpBack = 4;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[13], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[13])
                    {
                        // Index 13 is another Playground square with the same lost-turn effect.
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[18], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[18])
                    {
                        // Nap gives three hops back, so the bunny ends this turn on index 15.
                        GameManager.screens.SwapScreen("MainGame", "Nap", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        jumpBack = 3;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[20], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[20])
                    {
                        // ShortCut from index 20 to index 37, which has no event of its own.
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1Path.SetWaypoint(37);
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[23], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[23])
                    {
                        // Kitten gives two more hops forward, from index 23 to 25, and plays the
                        // meow sound along with the popup.
                        GameManager.screens.SwapScreen("MainGame", "Kitten", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        GameManager.audio.PlaySound("meow");
                        playerOne.CurrFrame = 0;
                        jumpsLeft = 2;
                        currState = GameState.bunnyJumping;
                    }
                    // ShortCut from index 26 to index 41.
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[26], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[26])
                    {
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1Path.SetWaypoint(41);
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[29], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[29])
                    {
                        // Taxi gives three more hops, from index 29 to 32, and plays the horn
                        // sound.
                        GameManager.screens.SwapScreen("MainGame", "Taxi", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        GameManager.audio.PlaySound("horn");
                        playerOne.CurrFrame = 0;
                        jumpsLeft = 3;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[35], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[35])
                    {
                        // Mud gives two hops back, from index 35 to 33.
                        GameManager.screens.SwapScreen("MainGame", "Mud", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        jumpBack = 2;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[36], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[36])
                    {
                        // TV costs a turn in the same way as Playground.
                        GameManager.screens.SwapScreen("MainGame", "TV", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[39], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[39])
                    {
                        // Gum also costs a turn.
                        GameManager.screens.SwapScreen("MainGame", "Gum", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[40], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[40])
                    {
                        // Trash gives two more hops, from index 40 to 42.
                        GameManager.screens.SwapScreen("MainGame", "Trash", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        jumpsLeft = 2;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[43], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[43])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[45], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[45])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                        p1LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerOne.Position, p1Path.Waypoints[46], 2) && p1Path.CurrWaypoint == p1Path.Waypoints[46])
                    {
                        // The final point, index 46, swaps in the win screen. Nothing here changes
                        // currState, so the move still finishes in BunnyJump as usual.
                        GameManager.screens.SwapScreen("MainGame", "YouWin", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerOne.CurrFrame = 0;
                    }
                }
            }

            // Player two and the computer share this block because both walk playerTwo along
            // p2Path. The squares, hop counts and effects match player one's.
            if (currPlayer == PlayerStates.p2Turn || currPlayer == PlayerStates.aiTurn)
            {
                if (jumpsLeft <= 0)
                {
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[1], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[1])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Granny", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        jumpsLeft = 3;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[5], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[5])
                    {
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2Path.SetWaypoint(28);
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[7], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[7])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[12], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[12])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Rain", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        jumpBack = 4;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[13], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[13])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[18], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[18])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Nap", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        jumpBack = 3;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[20], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[20])
                    {
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2Path.SetWaypoint(37);
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[23], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[23])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Kitten", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        GameManager.audio.PlaySound("meow");
                        playerTwo.CurrFrame = 0;
                        jumpsLeft = 2;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[26], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[26])
                    {
                        GameManager.screens.SwapScreen("MainGame", "ShortCut", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2Path.SetWaypoint(41);
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[29], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[29])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Taxi", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        GameManager.audio.PlaySound("horn");
                        playerTwo.CurrFrame = 0;
                        jumpsLeft = 3;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[35], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[35])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Mud", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        jumpBack = 2;
                        currState = GameState.bunnyJumpingBack;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[36], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[36])
                    {
                        GameManager.screens.SwapScreen("MainGame", "TV", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[39], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[39])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Gum", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[40], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[40])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Trash", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        jumpsLeft = 2;
                        currState = GameState.bunnyJumping;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[43], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[43])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[45], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[45])
                    {
                        GameManager.screens.SwapScreen("MainGame", "Playground", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                        p2LoseTurn = true;
                    }
                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.Waypoints[46], 2) && p2Path.CurrWaypoint == p2Path.Waypoints[46])
                    {
                        GameManager.screens.SwapScreen("MainGame", "YouWin", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        playerTwo.CurrFrame = 0;
                    }
                }
            }
        }

        /// <summary>
        /// BunnyJump moves the players, this is the main function for that.
        /// </summary>
        public void BunnyJump(GameTime gameTime)
        {
            // Each call moves the current bunny one step toward its path's current target. When it
            // arrives, a positive jumpsLeft moves the target on; at 0 the turn passes and the
            // state returns to ready. jumpsLeft drops by one on every arrival, so it ends at -1
            // after the last.
            if (jumpsLeft >= 0)
            {
                if (currPlayer == PlayerStates.p1Turn)
                {
                    playerOne.Position = Movement.MoveTarget(playerOne.Position, p1Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerOne.Position, p1Path.CurrWaypoint, 1))
                    {
                        // For a roll of 2, the resting bunny is already on its target, so the
                        // first call moves the target on (1 left). The next arrival moves it again
                        // (0 left), and the arrival after that hands over the turn, so the bunny
                        // covers two squares.
                        if (jumpsLeft > 0)
                            p1Path.NextWaypoint();
                        else
                        {
                            // Player one's turn goes to player two in a two-player game, and to
                            // the computer otherwise. The Turn screen is left out when that player
                            // has a lost turn pending, because Update will skip them and show
                            // LoseATurn instead.
                            if (twoPlayer)
                            {
                                currPlayer = PlayerStates.p2Turn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = true;
                                GameManager.data.aiTurn = false;
                                if (!p2LoseTurn)
                                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                            }
                            else
                            {
                                currPlayer = PlayerStates.aiTurn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = false;
                                GameManager.data.aiTurn = true;
                                if (!p2LoseTurn)
                                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                            }
                            currState = GameState.ready;
                        }
                        jumpsLeft--;
                    }

                    // While the bunny is short of its target it faces the target and its animation
                    // advances. Once it arrives, its frame is reset to 0.
                    if (!Movement.IsAtTarget(playerOne.Position, p1Path.CurrWaypoint, 1))
                    {
                        playerOne.Rotation = Movement.FaceTarget(playerOne.Position, p1Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerOne.Update(gameTime);
                    }
                    else
                    {
                        playerOne.CurrFrame = 0;
                    }
                }
            }

            // When player one's move finishes above, jumpsLeft is -1. This guard therefore stops
            // player two from moving in the same call that handed them the turn.
            if (jumpsLeft >= 0)
            {
                if (currPlayer == PlayerStates.p2Turn)
                {
                    playerTwo.Position = Movement.MoveTarget(playerTwo.Position, p2Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        if (jumpsLeft > 0)
                            p2Path.NextWaypoint();
                        else
                        {
                            // Player two hands the turn back to player one. The Turn screen is
                            // left out if player one has a lost turn pending.
                            currPlayer = PlayerStates.p1Turn;
                            currState = GameState.ready;
                            GameManager.data.p1Turn = true;
                            GameManager.data.p2Turn = false;
                            GameManager.data.aiTurn = false;
                            if (!p1LoseTurn)
                                GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        }
                        jumpsLeft--;
                    }

                    if (!Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, p2Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerTwo.Update(gameTime);
                    }
                    else
                    {
                        playerTwo.CurrFrame = 0;
                    }
                }
            }

            // The computer's walk matches player two's and uses the same sprite and path. Its turn
            // also passes back to player one.
            if (jumpsLeft >= 0)
            {
                if (currPlayer == PlayerStates.aiTurn)
                {
                    playerTwo.Position = Movement.MoveTarget(playerTwo.Position, p2Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        if (jumpsLeft > 0)
                            p2Path.NextWaypoint();
                        else
                        {
                            currPlayer = PlayerStates.p1Turn;
                            currState = GameState.ready;
                            GameManager.data.p1Turn = true;
                            GameManager.data.p2Turn = false;
                            GameManager.data.aiTurn = false;
                            if (!p1LoseTurn)
                                GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        }
                        jumpsLeft--;
                    }

                    if (!Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, p2Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerTwo.Update(gameTime);
                    }
                    else
                    {
                        playerTwo.CurrFrame = 0;
                    }
                }
            }
        }

        /// <summary>
        /// BunnyJumpBack moves the players like BunnyJump does, yet it's used for a different
        /// thing, what a suprise. Basically, this is when a player instructed to move backwards.
        /// </summary>
        public void BunnyJumpBack(GameTime gameTime)
        {
            Vector2 nextWaypoint;
            // Works like BunnyJump, with jumpBack as the counter and PrevWaypoint in place of
            // NextWaypoint. The bunny walks back along its path, and the turn passes on its final
            // arrival.
            if (jumpBack >= 0)
            {
                if (currPlayer == PlayerStates.p1Turn)
                {
                    playerOne.Position = Movement.MoveTarget(playerOne.Position, p1Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerOne.Position, p1Path.CurrWaypoint, 1))
                    {
                        if (jumpBack > 0)
                            p1Path.PrevWaypoint();
                        else
                        {
                            if (twoPlayer)
                            {
                                currPlayer = PlayerStates.p2Turn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = true;
                                GameManager.data.aiTurn = false;
                                if (!p2LoseTurn)
                                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                            }
                            else
                            {
                                currPlayer = PlayerStates.aiTurn;
                                GameManager.data.p1Turn = false;
                                GameManager.data.p2Turn = false;
                                GameManager.data.aiTurn = true;
                                if (!p2LoseTurn)
                                    GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                            }
                            currState = GameState.ready;
                            // Looks ahead to the next waypoint and steps back again, so the
                            // current target stays unchanged while the bunny is turned to face
                            // forward for its next roll. The check below then finds it at the
                            // target and only resets its frame, which keeps that forward rotation.
                            p1Path.NextWaypoint();
                            nextWaypoint = p1Path.CurrWaypoint;
                            p1Path.PrevWaypoint();
                            playerOne.Rotation = Movement.FaceTarget(playerOne.Position, nextWaypoint) - MathHelper.ToRadians(180);
                        }
                        jumpBack--;
                    }

                    if (!Movement.IsAtTarget(playerOne.Position, p1Path.CurrWaypoint, 1))
                    {
                        playerOne.Rotation = Movement.FaceTarget(playerOne.Position, p1Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerOne.Update(gameTime);
                    }
                    else
                    {
                        playerOne.CurrFrame = 0;
                    }
                }
            }

            // Same guard as in BunnyJump: jumpBack is -1 after player one finishes, so player two
            // doesn't move in that call.
            if (jumpBack >= 0)
            {
                if (currPlayer == PlayerStates.p2Turn)
                {
                    playerTwo.Position = Movement.MoveTarget(playerTwo.Position, p2Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        if (jumpBack > 0)
                            p2Path.PrevWaypoint();
                        else
                        {
                            currPlayer = PlayerStates.p1Turn;
                            GameManager.data.p1Turn = true;
                            GameManager.data.p2Turn = false;
                            GameManager.data.aiTurn = false;
                            currState = GameState.ready;
                            // The same look-ahead as player one's, so player two ends facing
                            // forward along p2Path.
                            p2Path.NextWaypoint();
                            nextWaypoint = p2Path.CurrWaypoint;
                            p2Path.PrevWaypoint();
                            playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, nextWaypoint) - MathHelper.ToRadians(180);
                            if (!p1LoseTurn)
                                GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        }
                        jumpBack--;
                    }

                    if (!Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, p2Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerTwo.Update(gameTime);
                    }
                    else
                    {
                        playerTwo.CurrFrame = 0;
                    }
                }
            }

            if (jumpBack >= 0)
            {
                if (currPlayer == PlayerStates.aiTurn)
                {
                    playerTwo.Position = Movement.MoveTarget(playerTwo.Position, p2Path.CurrWaypoint, 1);

                    if (Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        if (jumpBack > 0)
                            p2Path.PrevWaypoint();
                        else
                        {
                            currPlayer = PlayerStates.p1Turn;
                            GameManager.data.p1Turn = true;
                            GameManager.data.p2Turn = false;
                            GameManager.data.aiTurn = false;
                            currState = GameState.ready;
                            // The same look-ahead for the computer's bunny.
                            p2Path.NextWaypoint();
                            nextWaypoint = p2Path.CurrWaypoint;
                            p2Path.PrevWaypoint();
                            playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, nextWaypoint) - MathHelper.ToRadians(180);
                            if (!p1LoseTurn)
                                GameManager.screens.SwapScreen("MainGame", "Turn", GameManager.data.p1Turn, GameManager.data.p2Turn, GameManager.data.aiTurn);
                        }
                        jumpBack--;
                    }

                    if (!Movement.IsAtTarget(playerTwo.Position, p2Path.CurrWaypoint, 1))
                    {
                        playerTwo.Rotation = Movement.FaceTarget(playerTwo.Position, p2Path.CurrWaypoint) - MathHelper.ToRadians(180);
                        playerTwo.Update(gameTime);
                    }
                    else
                    {
                        playerTwo.CurrFrame = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Roll Dice! Hey, consists of rolling the dice.
        /// </summary>
        public void RollDice(GameTime gameTime)
        {
            // Random.Next(1, 7) leaves out its upper bound, so the roll is 1 to 6. It goes
            // straight into jumpsLeft, the hop count that BunnyJump works through.
            jumpsLeft = rand.Next(1, 7);
            GameManager.audio.PlaySound("die");
            // Counts rolls for the trial limit checked at the end of this method.
            numOfRolls++;
            // The number sprite's frames start at zero, so the frame is one less than the roll.
            number.CurrFrame = jumpsLeft - 1;
            rolled = true;

            // Plays the die animation named after the rolled face.
            switch (jumpsLeft)
            {
                case 1:
                    dieModel.Play("Die1", 1, false);
                    break;
                case 2:
                    dieModel.Play("Die2", 1, false);
                    break;
                case 3:
                    dieModel.Play("Die3", 1, false);
                    break;
                case 4:
                    dieModel.Play("Die4", 1, false);
                    break;
                case 5:
                    dieModel.Play("Die5", 1, false);
                    break;
                case 6:
                    dieModel.Play("Die6", 1, false);
                    break;
                default:
                    break;
            }

            // Because jumps are ALWAYS left after rolling the dice.
            currState = GameState.bunnyJumping;
            // The chosen animation starts from time 0. BunnyJump holds the bunny still until the
            // die model reports LoopNumber 0.
            dieModel.CurrentAnimation.SetTimePosition(0);

            // Guide.IsTrialMode is true when the game runs as a trial. The Trial screen comes up
            // on the seventh roll and on every roll after it, once numOfRolls is above 6; that
            // roll has already set the bunny jumping.
            if (Guide.IsTrialMode)
            {
                if (numOfRolls > 6)
                    GameManager.screens.SwapScreen("MainGame", "Trial", true);
            }
        }

        /// <summary>
        /// For what DOESN'T NEED A COMMENT.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // These device states are set before the sprite batch begins. SpriteBatch.Begin
            // applies its own states for the 2D pass.
            GameManager.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
            GameManager.graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            spriteBatch.Begin();
            // slide is where the board is drawn during the screen transition. The first three
            // points are screenCenter, and the fourth is three times screenCenter.X across at the
            // same height.
            Vector2 slide = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter, 
                new Vector2(GameManager.screens.screenCenter.X * 3, GameManager.screens.screenCenter.Y), TransitionPosition, currentScreenState);
            background.Draw(spriteBatch, slide, Color.White);
            // Whatever messed up stuff you see in one place in this one line, I actually couldn't figure that out. :'(
            playerOne.Draw(spriteBatch, new Vector2(playerOne.Position.X * (slide.X / 640), playerOne.Position.Y), Color.White);
            // Each bunny's X is scaled by slide.X / 640. A slide.X of 640 leaves its position
            // unchanged, while 960 would move a bunny at X 181 to about 271.
            playerTwo.Draw(spriteBatch, new Vector2(playerTwo.Position.X * (slide.X / 640), playerTwo.Position.Y), Color.White);
            // The rolled number appears only after a roll and once the die model reports
            // LoopNumber 0. It is not shown while the game waits in ready.
            if (dieModel.CurrentAnimation.LoopNumber == 0 && rolled && currState != GameState.ready)
                number.Draw(spriteBatch, new Vector2(1085f, 170f), Color.White);
            // The roll prompt shows only when a human player is the one to roll.
            if (currState == GameState.ready && currPlayer != PlayerStates.aiTurn)
                roll.Draw(spriteBatch, new Vector2(1100f, 600f), Color.White);
            spriteBatch.End();

            // The die is drawn after spriteBatch.End, using the camera's projection and view, so
            // it is rendered after the 2D pass.
            dieModel.Draw(cam.projection, cam.view);

            base.Draw(spriteBatch, primBatch);
        }
    }
}
