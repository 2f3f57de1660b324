/*
 * Tests the library's drawing, animation, collision, text, camera, model, input, audio and save
 * code against a live TestGame that LibraryGameFixture shares across the class. Drawn renders into
 * an 800 x 600 render target and returns the bounding box of the pixels that are not transparent,
 * so most drawing checks compare rectangles. SetInput writes keyboard states into InputManager's
 * private fields by reflection and pad states into its arrays, so the input and camera tests feed
 * made-up input without a device. Because Input is shared, several tests put neutral input back at
 * their end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests.Library;

// One game for the class; it stays on its intro, so the textures changed here show nowhere
public class LibraryGameFixture : IDisposable
{
    /// <summary>
    /// xUnit creates this once for the class and disposes it after the last test, so every test
    /// here shares one game and its GameManager statics.
    /// </summary>
    public readonly TestGame Game = new TestGame();
    public void Dispose() => Game.Dispose();
}

// The library's parts that need the GraphicsDevice, content, input or audio
public class LibraryGameTests(LibraryGameFixture fixture) : IClassFixture<LibraryGameFixture>
{
    /// <summary>
    /// The size of the render target Drawn uses. Every expected rectangle below assumes it.
    /// </summary>
    private const int W = 800, H = 600;
    /// <summary>
    /// The centre of the 800 x 600 target.
    /// </summary>
    private static readonly Vector2 P = new Vector2(400, 300);
    private static SpriteBatch Batch => GameManager.spriteBatch;
    private static InputManager Input => GameManager.input;
    private static readonly PlayerIndex One = PlayerIndex.One;
    /// <summary>
    /// A GameTime whose elapsed time is s seconds and whose total time is zero.
    /// </summary>
    private static GameTime Elapsed(double s) => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(s));

    // The bounds of what is drawn on a clear W x H target, within the rows top to bottom
    private static Rectangle Drawn(Action draw, int top = 0, int bottom = H, bool sprites = true)
    {
        GraphicsDevice device = GameManager.game.GraphicsDevice;
        Color[] pixels = new Color[W * H];
        using (RenderTarget2D target = new RenderTarget2D(device, W, H))
        {
            device.SetRenderTarget(target);
            // Clearing to Transparent gives every pixel alpha 0, so only what draw() puts down is
            // counted.
            device.Clear(Color.Transparent);
            // Draws that do not go through the sprite batch, such as primitives and models, pass
            // sprites: false and get no Begin and End around them.
            if (sprites) Batch.Begin();
            draw();
            if (sprites) Batch.End();
            // The target is unset before GetData reads it back.
            device.SetRenderTarget(null);
            target.GetData(pixels);
        }
        // Keeps the indices of pixels with alpha above 0 in rows top to bottom - 1. When there are
        // none, DefaultIfEmpty leaves a single -1, which the return line turns into
        // Rectangle.Empty.
        int[] drawn = Enumerable.Range(top * W, (bottom - top) * W).Where(i => pixels[i].A > 0).DefaultIfEmpty(-1).ToArray();
        // Columns are i % W and rows i / W. For example, pixel (381, 283) has index 283 x 800 +
        // 381 = 226781.
        int left = drawn.Min(i => i % W), up = drawn.Min() / W;
        // Width and height count both end pixels: opaque columns 381 to 418 give 418 - 381 + 1 =
        // 38.
        return drawn[0] < 0 ? Rectangle.Empty : new Rectangle(left, up, drawn.Max(i => i % W) - left + 1, drawn.Max() / W - up + 1);
    }

    [Fact]
    public void SpriteSheetAnimatesAndItsFrameIsDrawnInEveryForm()
    {
        Sprite number = new Sprite("numbers", 1, 6, 38, 34, 6, 10f);
        number.LoadContent(GameManager.content);
        number.Play(1, false);
        // Going by the expected rectangle, frames are 38 x 34 side by side, so the last of the six
        // starts at x = 5 x 38 = 190.
        number.Update(Elapsed(0.7));
        Assert.Equal(new Rectangle(190, 0, 38, 34), number.FrameRect);   // played once: holds the last frame
        number.AddAnimation("blink", 2, 4, true, Color.Red);
        number.PlayAnimation("blink", -1);
        // While blink plays, the sprite takes the colour given to that animation.
        Assert.True(number.IsAnimationPlaying("blink") && number.Color == Color.Red);
        // Thirty updates of 0.05 s cover 1.5 s, far more than the three frames of blink, so the
        // loop must wrap around.
        for (int i = 0; i < 30; i++, number.Update(Elapsed(0.05)))
            Assert.InRange(number.CurrFrame, 2f, 4f);          // loops back within its frames
        number.Stop();
        number.PlayAnimation("blink", 1);                      // plays again after Stop
        number.Update(Elapsed(0.1));
        // After Stop and a new PlayAnimation the frame starts again at 2, and 0.1 s later it is 3.
        Assert.Equal(3f, number.CurrFrame, 3);
        number.Stop();
        number.CurrFrame = 2;
        number.Position = P;
        // only frame 2 is opaque: every form draws that frame alone
        number.texture = new Texture2D(GameManager.game.GraphicsDevice, 228, 34);
        // A 228 x 34 texture, six frames of 38, in which only columns 76 to 113 (frame 2) are
        // opaque. Any part of another frame that got drawn would widen the box.
        number.texture.SetData(Enumerable.Range(0, 228 * 34).Select(i => i % 228 / 38 == 2 ? Color.White : Color.Transparent).ToArray());
        // The plain forms are centred on their position: 400 - 38 / 2 = 381 and 300 - 34 / 2 =
        // 283. Both destination-rectangle forms stretch the frame to 50 x 40 at (10, 20).
        Assert.Equal(new[] { new Rectangle(381, 283, 38, 34), new Rectangle(400, 300, 38, 34), new Rectangle(81, 83, 38, 34),
            new Rectangle(10, 20, 50, 40), new Rectangle(10, 20, 50, 40), Rectangle.Empty }, new[] {
            Drawn(() => number.Draw(Batch)),
            Drawn(() => number.Draw(Batch, true, Color.White)),              // pivot on its corner
            Drawn(() => number.Draw(Batch, new Vector2(100, 100), Color.White)),
            Drawn(() => number.Draw(Batch, new Rectangle(10, 20, 50, 40), Color.White)),
            Drawn(() => number.Draw(Batch, 10, 20, 50, 40, Color.White)),
            Drawn(() => number.Draw(Batch, P, Color.White, 0f)) });          // opacity 0
        number.Scale = new Vector2(2, 2);
        // Scale 2 doubles the frame to 76 x 68 and keeps it centred: 400 - 38 = 362 and 300 - 34 =
        // 266.
        Assert.Equal(new Rectangle(362, 266, 76, 68), Drawn(() => number.Draw(Batch, Color.White)));

        Sprite cover = new Sprite("cover");   // not a sheet: Update keeps the whole image
        cover.LoadContent(GameManager.content);
        cover.Update(Elapsed(0.1));
        // The full size of the cover texture.
        Assert.Equal(new Rectangle(0, 0, 1280, 720), cover.FrameRect);
        cover.PlayAnimation("none");
        Assert.Equal(Color.White, cover.Color);               // its own colour back
    }

    [Fact]
    public void PerPixelCollisionNeedsOpaquePixelsOnBothSprites()
    {
        // a is opaque in texture columns 0 to 39 and b in columns 40 to 79, so at the same
        // position their 80-wide frames overlap only where one of them is transparent.
        Sprite a = HalfOpaque("pink", 0), b = HalfOpaque("blue", 40);
        a.Position = b.Position = new Vector2(100, 100);
        Assert.False(Collision.PerPixelCollision(a, b));       // the frames overlap, their opaque halves do not
        // A horizontal flip moves b's opaque half to the left, where a is opaque. Adding the
        // vertical flip still overlaps.
        b.Effect = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
        Assert.True(Collision.PerPixelCollision(a, b));
        b.Effect = SpriteEffects.FlipHorizontally;
        Assert.True(Collision.PerPixelCollision(a, b));
        b.Effect = SpriteEffects.None;
        // Moved 40 to the left, b's opaque columns 40 to 79 fall on the same screen columns as a's
        // 0 to 39.
        b.Position = new Vector2(60, 100);
        Assert.True(Collision.PerPixelCollision(a, b));
        b.Position = new Vector2(300, 100);
        // 200 apart, the 80-wide frames do not overlap at all.
        Assert.False(Collision.PerPixelCollision(a, b));
    }

    // An 80 x 50 sheet sprite whose first frame is opaque only in the 40 columns from the given one
    private static Sprite HalfOpaque(string asset, int from)
    {
        // The arguments follow the same pattern as the numbers sprite above. The test's own
        // comment gives 80 x 50 frames, four of them.
        Sprite sprite = new Sprite(asset, 1, 4, 80, 50, 4, 0f);
        sprite.LoadContent(GameManager.content);
        int width = sprite.texture.Width;
        // The opaque band runs from column from to from + 39 over the whole texture. With from set
        // to 0 or 40 it lies inside the first 80-wide frame.
        sprite.texture.SetData(Enumerable.Range(0, width * sprite.texture.Height)
            .Select(i => i % width >= from && i % width < from + 40 ? Color.White : Color.Transparent).ToArray());
        return sprite;
    }

    [Fact]
    public void TextIsJustifiedTurnedAndScaledAboutItsPosition()
    {
        Text text = new Text("Font");
        text.LoadContent();
        const string s = "Justified";
        // Centre is the default justification, so the text's bounds are centred on x 400 within 3
        // pixels.
        Rectangle centre = Drawn(() => text.Draw(s, P, Color.White));
        Assert.InRange(centre.Center.X, 397, 403);
        // Left justification starts the text at P and Right ends it there, each within a few
        // pixels.
        Assert.InRange(Drawn(() => text.Draw(s, P, Color.White, 0f, Text.Justification.Left)).Left, 399, 404);
        Assert.InRange(Drawn(() => text.Draw(s, P, Color.White, 0f, Text.Justification.Right)).Right, 396, 401);
        // Turned a quarter turn, the text's height matches its unturned width.
        Assert.InRange(Drawn(() => text.Draw(s, P, Color.White, MathHelper.PiOver2, Text.Justification.Center)).Height - centre.Width, -2, 2);
        Rectangle big = Drawn(() => text.Draw(s, P, new Vector2(2, 2), Color.White, MathHelper.PiOver2, Text.Justification.Left));
        Assert.True(Math.Abs(big.Height - 2 * centre.Width) <= 4 && big.Top >= 299 && big.Top <= 308, big.ToString());   // runs down from P
        TypedOutTextEffect typed = new TypedOutTextEffect();
        TimeSpan half = TimeSpan.FromSeconds(0.5);
        typed.AddText(s, half, new Vector2(400, 100), TypedOutTextEffect.Justification.center);
        typed.AddTimeSpan(half);
        typed.AddText(s, half, new Vector2(400, 200), TypedOutTextEffect.Justification.right);
        // Each call adds seconds x 60 updates of 1/60 s to the same effect, then measures only the
        // 50 rows around y, so the lines at y 100 and 200 are measured apart. Time adds up across
        // calls.
        Func<double, int, Rectangle> line = (seconds, y) =>
        {
            for (int i = 0; i < seconds * 60; i++)
                typed.Update(Elapsed(1 / 60.0));
            return Drawn(() => typed.DrawText(text.Font, Batch, Color.White), y - 5, y + 45);
        };
        // After 0.25 s of the first text's 0.5 s, it must be only partly typed: under 70% of its
        // full width.
        Assert.InRange(line(0.25, 100).Width, 1, centre.Width * 0.7f);   // partly typed
        Assert.InRange(line(0.5, 100).Width - centre.Width, -1, 1);
        // The total is now 0.75 s. The second text starts only after 0.5 s of typing plus the 0.5
        // s gap, at 1.0 s.
        Assert.Equal(Rectangle.Empty, line(0, 200));           // the delay
        // The total is now 2.25 s, past the second text's end at 1.5 s, and right justification
        // ends it at x 400.
        Assert.InRange(line(1.5, 200).Right, 396, 401);
        typed = new TypedOutTextEffect();
        typed.AddText("", half, new Vector2(400, 100), TypedOutTextEffect.Justification.center);
        typed.AddText(s, half, new Vector2(400, 100), TypedOutTextEffect.Justification.center);
        Assert.InRange(line(1.5, 100).Width - centre.Width, -1, 1);   // an empty text is passed over
    }

    [Fact]
    public void PolygonTurnsAndScalesAboutItsCentreAndIsDrawnWhereItIs()
    {
        Polygon2D rect = new Polygon2D(new Vector2(0, 0), new Vector2(20, 10));
        // Going by the expected box, 90 is in degrees: it turns the scaled 40 x 20 box upright to
        // 20 x 40.
        rect.Rotation = 90;
        rect.Scale = new Vector2(2, 2);
        rect.Position = new Vector2(200, 100);
        // The centre is the position plus half the 20 x 10 size: (200 + 10, 100 + 5).
        rect.Update(new GameTime());                           // 20 x 40 about (210, 105)
        // The (10, 0) offset moves the centre to (220, 105), so the box spans x 210 to 230 and y
        // 85 to 125. Counting both end pixels gives 21 x 41, with 3 pixels of total slack allowed.
        Rectangle drawn = Drawn(() => rect.Draw(GameManager.primitiveBatch, new Vector2(10, 0), Color.White), sprites: false);
        Assert.True(Math.Abs(drawn.Left - 210) + Math.Abs(drawn.Top - 85) + Math.Abs(drawn.Width - 21) + Math.Abs(drawn.Height - 41) <= 3, drawn.ToString());
        Assert.All(new Polygon2D(5f, 8f).Points, p => Assert.Equal(5f, p.Length(), 3));   // a circle
        Assert.Equal(8, new Polygon2D(5f, 8f).Points.Count);
    }

    [Fact]
    public void FirstPersonCameraMovesAndTurnsByKeysAndSticks()
    {
        Viewport viewport = new Viewport(0, 0, W, H);
        FPSCamera3D camera = new FPSCamera3D(viewport, new Vector3(0, 2, 10), Vector3.Zero);
        // Where the world origin lands on screen along x. Left of the middle means the camera
        // looks to the right of the origin.
        Func<float> originX = () => viewport.Project(Vector3.Zero, camera.Projection, camera.View, Matrix.Identity).X;
        // Makes the given key and pad the current input, lets the camera handle it once, and
        // returns how far the camera moved.
        Func<Keys, GamePadState, Vector3> move = (key, pad) =>
        {
            Vector3 before = camera.Position;
            SetInput(new KeyboardState(key), pad);
            camera.HandleInput(Input);
            return camera.Position - before;
        };
        // The camera starts √104 ≈ 10.198 from the origin. Fifteen Up steps must bring it one unit
        // nearer in all.
        for (int i = 0; i < 15; i++)
            move(Keys.Up, new GamePadState());
        Assert.Equal(Math.Sqrt(104) - 1, camera.Position.Length(), 3);   // one unit nearer
        Vector3 byKey = move(Keys.Right, new GamePadState());
        // The Right key and the left stick pushed fully right move the camera the same amount.
        Assert.True(Vector3.Distance(byKey, move(Keys.None, Pad(Vector2.UnitX, Vector2.Zero))) < 1e-4f);   // left stick
        move(Keys.None, Pad(Vector2.Zero, Vector2.UnitX));
        Assert.True(originX() < W / 2 - 50);                   // the right stick turned it right
        // Neutral input is put back, since Input is shared with the other tests in the class.
        SetInput(new KeyboardState(), new GamePadState());
    }

    [Fact]
    public void ModelPlaysItsNamedAnimationAndIsDrawnAtItsPosition()
    {
        XNAModel die = new XNAModel();
        die.AddModel("Die3", GameManager.content);
        die.AddModelAnimation("Die1", GameManager.content, 1f);
        die.Position = new Vector3(3, 0, 0);
        // Played once. Seventy updates of 1/60 s, about 1.17 s, must leave the animation stopped.
        die.Play("Die1", 1, false);
        for (int i = 0; i < 70; i++)
            die.Update(Elapsed(1 / 60.0));
        Assert.Equal(ModelAnimation.AnimationState.Stopped, die.CurrentAnimation.CurrentState);
        Camera3D camera = new Camera3D(new Viewport(0, 0, W, H), new Vector3(0, 0, 10), Vector3.Zero);
        // Where the die's position x = 3 lands on an 800 x 600 screen seen from (0, 0, 10).
        Vector3 at = new Viewport(0, 0, W, H).Project(die.Position, camera.Projection, camera.View, Matrix.Identity);
        Rectangle drawn = Drawn(() => die.Draw(camera.Projection, camera.View), sprites: false);
        // The drawing must contain that point, start more than 100 pixels right of the middle
        // (past x 500) and be under 200 wide.
        Assert.True(drawn.Contains((int)at.X, (int)at.Y) && drawn.Left > W / 2 + 100 && drawn.Width < 200, drawn + " should hold " + at);
    }

    /// <summary>
    /// The left trigger is at 0 and the right at 0.5, which is what the 0.5 read by TriggerPosition
    /// in the input test comes from.
    /// </summary>
    private static GamePadState Pad(Vector2 left, Vector2 right, Buttons buttons = 0) =>
        new GamePadState(new GamePadThumbSticks(left, right), new GamePadTriggers(0, 0.5f), new GamePadButtons(buttons), new GamePadDPad());

    /// <summary>
    /// The previous states default to empty, so any key or button given only as current counts as
    /// just pressed.
    /// </summary>
    private static void SetInput(KeyboardState keys, GamePadState pad, KeyboardState prevKeys = default, GamePadState prevPad = default)
    {
        // The keyboard states are private fields of InputManager, so reflection writes them. Only
        // player one's pad slot is filled.
        foreach ((string field, KeyboardState state) in new[] { ("keyboardState", keys), ("prevKeyboardState", prevKeys) })
            typeof(InputManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Input, state);
        Input.GamePads[0] = pad;
        Input.PrevGamePads[0] = prevPad;
    }

    [Fact]
    public void InputManagerTellsKeysAndButtonsPressedHeldAndReleased()
    {
        // The fixture's game serves the same InputManager that GameManager.input holds.
        Assert.Same(Input, fixture.Game.Services.GetService<IInputManager>());
        GamePadState a = Pad(Vector2.Zero, Vector2.Zero, Buttons.A);
        // A is down now but not before: pressed and down, not held.
        SetInput(new KeyboardState(Keys.A), a);
        Assert.True(Input.keyPressed(Keys.A) && Input.isKeyDown(Keys.A) && !Input.isHoldingKey(Keys.A));
        Assert.True(Input.ButtonPressed(One, Buttons.A) && Input.IsButtonDown(One, Buttons.A) && Input.TriggerPosition(One, true) == 0.5f);
        // A is down both now and before: held, no longer pressed.
        SetInput(new KeyboardState(Keys.A), a, new KeyboardState(Keys.A), a);
        Assert.True(Input.isHoldingKey(Keys.A) && !Input.keyPressed(Keys.A) && !Input.ButtonPressed(One, Buttons.A));
        // A was down only before: released. This input is left in place for the next test.
        SetInput(new KeyboardState(), new GamePadState(), new KeyboardState(Keys.A));
        Assert.True(Input.keyReleased(Keys.A) && !Input.isKeyDown(Keys.A));
    }

    [Fact]
    public void SticksPassTheirToleranceOnceAndReportPositionAndSpeed()
    {
        // The left stick is at (0.6, 0.6) now and was at (0.3, 0) before. The right stick rests at
        // zero.
        SetInput(new KeyboardState(), Pad(new Vector2(0.6f, 0.6f), Vector2.Zero), default, Pad(new Vector2(0.3f, 0), Vector2.Zero));
        Assert.True(Input.ThumbStickRight(One, false, -0.5f) && Input.ThumbStickUp(One, false, 0.5f));
        // The bool chooses the stick: false reads the left one and true the right, which is at
        // rest here.
        Assert.False(Input.ThumbStickRight(One, false, 0.7f) || Input.ThumbStickRight(One, true, 0.5f) || Input.ThumbStickDown(One, false, 0.5f));
        Assert.Equal(new Vector2(0.6f, -0.6f), Input.ThumbStickPosition(One, false));   // y grows downwards, as on screen
        SetInput(new KeyboardState(), Pad(new Vector2(-0.6f, -0.6f), -Vector2.UnitY), default, Pad(new Vector2(-0.6f, 0), Vector2.Zero));
        // Left is false even though x is at -0.6, because it was already there before. Down holds
        // for the right stick, which was at rest before.
        Assert.True(Input.ThumbStickDown(One, true, 0.5f) && !Input.ThumbStickUp(One, false, 0.5f) && !Input.ThumbStickLeft(One, false, 0.5f));
        // The right stick's y position goes from 0 to 1 (stick -1, flipped), a speed of 1. The
        // left's goes from 0 to 0.6, and 1 x 0.6 = 0.6.
        Assert.Equal(Input.ThumbStickSpeed(One, true).Y * 0.6f, Input.ThumbStickSpeedY(One, false));     // the same way for either stick
        Assert.Equal(Input.ThumbStickPositionY(One, false) - Input.PrevThumbStickPositionY(One, false), Input.ThumbStickSpeedY(One, false));
        SetInput(new KeyboardState(), new GamePadState());
    }

    [Fact]
    public void TimedStickRepeatsEverySixteenFramesWhileHeldFarEnough()
    {
        var directions = new (Vector2 stick, Func<PlayerIndex, bool, bool> timed)[] { (Vector2.UnitY, Input.ThumbStickTimedUp),
            (-Vector2.UnitY, Input.ThumbStickTimedDown), (-Vector2.UnitX, Input.ThumbStickTimedLeft), (Vector2.UnitX, Input.ThumbStickTimedRight) };
        foreach (var direction in directions)
        {
            Func<float, int, string> hold = (far, frames) =>
            {
                SetInput(new KeyboardState(), Pad(direction.stick * far, Vector2.Zero));
                return string.Concat(Enumerable.Range(0, frames).Select(i => direction.timed(One, false) ? "x" : "."));
            };
            // One call at rest first, so each direction starts as freshly pushed.
            hold(0, 1);
            // Held fully, the stick fires on calls 0, 16 and 32 of 34.
            Assert.Equal("x" + new string('.', 15) + "x" + new string('.', 15) + "x.", hold(1, 34));
            Assert.Equal(new string('.', 20), hold(0.8f, 20)); // not far enough
            // The 0.8 hold counted as letting go, so a full push fires again at once.
            Assert.Equal("x.", hold(1, 2));                     // at once after letting go
        }
        SetInput(new KeyboardState(), new GamePadState());
        // One call at rest starts player one's left stick fresh for the check below.
        Input.ThumbStickTimedRight(One, false);
        SetInput(new KeyboardState(), Pad(Vector2.UnitX, Vector2.Zero));
        // The non-short-circuit | makes all three calls run on every frame. Only player one's left
        // stick is pushed, and its 0 and 16 rhythm survives the other calls.
        Assert.Equal("x" + new string('.', 15) + "x", string.Concat(Enumerable.Range(0, 17).Select(i =>   // each player's stick keeps its own time
            Input.ThumbStickTimedRight(PlayerIndex.Two, false) | Input.ThumbStickTimedRight(One, true) | Input.ThumbStickTimedRight(One, false) ? "x" : ".")));
        SetInput(new KeyboardState(), new GamePadState());
    }

    [Fact]
    public void AudioPlaysCuesIn3DAndSetsTheCategoryVolume()
    {
        // songs, stopping and asking about cues: SoundTests
        AudioManager audio = GameManager.audio;
        audio.ListenerPosition = Vector3.Zero;
        SoundCue meow = audio.PlaySound("meow", new Vector3(10, 0, 0));
        audio.Apply3D(meow, new Vector3(-10, 0, 5));
        Assert.True(audio.IsSoundPlaying(meow));
        // The engine and each category's volume are private, so reflection reads them. _volume is
        // an array whose first element is the category's volume.
        AudioEngine engine = (AudioEngine)typeof(AudioManager).GetField("engine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio);
        Func<string, float> volume = name => ((float[])typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine.GetCategory(name)))[0];
        float defaultVolume = volume("Default");
        audio.SoundVolumeAll("Music", 0.25f);
        // Only Music changes; Default keeps its volume.
        Assert.Equal((0.25f, defaultVolume), (volume("Music"), volume("Default")));
        audio.StopSound(meow);
        Assert.False(audio.IsSoundPlaying(meow));
        AudioManager songs = new AudioManager(fixture.Game);    // no XACT project loaded
        songs.LoadSong("Take 3");
        // The loaded song is taken by name from the manager's private songs dictionary.
        Song song = ((Dictionary<string, Song>)typeof(AudioManager).GetField("songs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(songs))["Take 3"];
        songs.Dispose();
        // Disposing the manager disposes the songs it loaded.
        Assert.True(song.IsDisposed);
    }

    [Fact]
    public void SavedGameDataIsLoadedBackByAnotherDeviceManagerOrIsNew()
    {
        // Storage is sent to a new temporary folder through XNA_STORAGE_ROOT, and the old value is
        // kept so it can be put back.
        string root = Directory.CreateTempSubdirectory().FullName, old = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
        Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", root);
        // Two managers on the same root, one saving and the other loading, so the data must pass
        // through the file.
        DeviceManager saver = new DeviceManager(fixture.Game), loader = new DeviceManager(fixture.Game);
        saver.ShowStorageDevice();
        loader.ShowStorageDevice(One);
        // The save counts only if the file appears under the container name, at
        // root/Bunny/save.xml.
        bool saved = saver.SaveGame(new GameData { onePlayer = true, p1Color = 2, p2Color = 3, p1Turn = false, aiTurn = true }, "Bunny", "save.xml")
            && File.Exists(root + "/Bunny/save.xml");
        Assert.False(new DeviceManager(fixture.Game).SaveGame(new GameData(), "Bunny", "save.xml"));   // no device chosen
        // Loading from a container that was never saved gives a new GameData.
        GameData loaded = loader.LoadGame("Bunny", "save.xml"), none = loader.LoadGame("Other", "save.xml");
        // The environment is restored and the folder deleted before any assert, so a failing
        // assert leaves neither behind.
        Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", old);
        Directory.Delete(root, true);
        Assert.True(saved && saver.HasSelectedStorageDevice() && !saver.ShouldShowWarningScreen());
        // p2Turn was never set and reads back false. The load from Other gives onePlayer false,
        // p1Color 0 and p1Turn true.
        Assert.Equal(new object[] { true, 2, 3, false, false, true, false, 0, true }, new object[] { loaded.onePlayer, loaded.p1Color,
            loaded.p2Color, loaded.p1Turn, loaded.p2Turn, loaded.aiTurn, none.onePlayer, none.p1Color, none.p1Turn });
    }
}
