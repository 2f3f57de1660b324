/*
 * Checks the library's logic that runs without a GraphicsDevice: storyboards that interpolate
 * sprite properties, named floats and timed events, polygon and line collision, waypoint movement,
 * skinned model animation, player data and parsing a vector from XML text. Each test builds its
 * objects directly and feeds them GameTime values from the S and Elapsed helpers, so time moves
 * exactly as far as each call says. The event and animation tests step by TestGame.Frame, a
 * sixtieth of a second, the way the running game does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests.Library;

// The library's parts that need no GraphicsDevice
public class LibraryLogicTests
{
    /// <summary>
    /// Lets key times and elapsed times be written as plain seconds.
    /// </summary>
    private static TimeSpan S(double seconds) => TimeSpan.FromSeconds(seconds);
    /// <summary>
    /// Total time stays zero; only the elapsed span given to each Update call changes between
    /// calls.
    /// </summary>
    private static GameTime Elapsed(double seconds) => new GameTime(TimeSpan.Zero, S(seconds));
    /// <summary>
    /// A 10 by 10 square with its low corner at (x, y): Square(0, 0) spans x 0..10, so Square(20,
    /// 0) leaves a gap of 10 units and Square(5, 5) overlaps it.
    /// </summary>
    private static Polygon2D Square(float x, float y) =>
        new Polygon2D(new Vector2(x, y), new Vector2(x + 10, y), new Vector2(x + 10, y + 10), new Vector2(x, y + 10));

    [Fact]
    public void SpriteStoryBoardMovesASpriteBetweenItsKeys()
    {
        Sprite sprite = new Sprite();
        SpriteStoryBoard board = new SpriteStoryBoard(sprite);
        board.AddOpacityKey(S(0), 0f);
        board.AddOpacityKey(S(1), 1f);
        board.AddColorKey(S(0), Color.Black);
        board.AddColorKey(S(1), Color.White);
        board.AddFrameKey(S(0), 0);
        board.AddFrameKey(S(1), 4);
        board.AddPositionKey(S(0), Vector2.Zero);
        board.AddPositionKey(S(1), new Vector2(100, 50));
        board.AddScaleKey(S(0), Vector2.One);
        board.AddScaleKey(S(1), new Vector2(3, 3));
        board.Start();
        board.Update(Elapsed(0.5));
        // Halfway through one-second keys each value is the midpoint: opacity 0 to 1 gives 0.5,
        // frame 0 to 4 gives 2, position (0, 0) to (100, 50) gives (50, 25) and scale 1 to 3 gives
        // 2.
        Assert.Equal(new object[] { 0.5f, 2f, new Vector2(50, 25), new Vector2(2, 2) },
            new object[] { sprite.Opacity, sprite.CurrFrame, sprite.Position, sprite.Scale });
        // Black to White at half way is about 127.5 per channel, so a range allows rounding either
        // way.
        Assert.InRange(sprite.Color.R, 126, 129);
        // The test expects 0.25 to act as a fraction of the key span: a quarter of (100, 50) is
        // (25, 12.5).
        board.InterpolatePosition(0.25f);
        Assert.Equal(new Vector2(25, 12.5f), sprite.Position);
    }

    [Fact]
    public void StoryBoardInterpolatesEveryLinkedValueBetweenItsKeys()
    {
        // The value passed here is read back below under "Default", so the "Default" keys drive
        // it; ConnectValue adds further named values with their own starting numbers.
        StoryBoard board = new StoryBoard(0f);
        board.AddFloatKey(S(0), "Default", 0f);
        board.AddFloatKey(S(1), "Default", 10f);
        board.ConnectValue("long", 0f);
        board.AddFloatKey(S(0), "long", 100f);
        board.AddFloatKey(S(2), "long", 300f);
        board.ConnectValue("late", 7f);
        board.AddFloatKey(S(1), "late", 0f);
        board.AddFloatKey(S(2), "late", 10f);
        // Rounds to three places so float error in the interpolation can't break the exact
        // comparisons.
        Func<float[]> values = () => new[] { "Default", "long", "late" }.Select(k => (float)Math.Round((float)board.UpdateValue(k), 3)).ToArray();
        board.Start();
        // At 0.5 s "Default" is 0 + 0.5 × 10 = 5 and "long" is 100 + 0.25 × 200 = 150.
        board.Update(Elapsed(0.5));
        Assert.Equal(new[] { 5f, 150f, 7f }, values());        // "late" waits for its first key
        // At 1.5 s in total "Default" holds its last key 10, "long" is 100 + 0.75 × 200 = 250 and
        // "late" is halfway from 0 to 10, so 5.
        board.Update(Elapsed(1));
        Assert.Equal(new[] { 10f, 250f, 5f }, values());       // "Default" is past its last key, the others go on
        // At 0.25 s "Default" is 2.5 and "long" is 100 + (0.25 / 2) × 200 = 125, while "late"
        // keeps the 5 it already had.
        board.InterpolateFloat(0.25f);
        Assert.Equal(new[] { 2.5f, 125f, 5f }, values());      // at the time asked for
    }

    [Fact]
    public void EventStoryBoardFiresEachEventOnceAtItsTimeAndAgainAfterRewinding()
    {
        string fired = "";
        EventStoryBoard board = new EventStoryBoard();
        board.AddEventKey(S(0.5), new StoryBoardHandler((sender, e) => fired += "a"));
        board.AddEventKey(S(0.8), new StoryBoardHandler((sender, e) => fired += "b"));
        Func<double, string> run = seconds =>
        {
            // Sixty Update calls per requested second, each one frame long, as the game loop would
            // make them.
            for (int i = 0; i < seconds * 60; i++)
                board.Update(new GameTime(TimeSpan.Zero, TestGame.Frame));
            return fired;
        };
        Assert.Equal("", run(1));                              // not started
        // Before Start, FireEvent(0.6f) is expected to give only "a", whose key at 0.5 s lies
        // before 0.6 s, and not "b" at 0.8 s.
        board.FireEvent(0.6f);
        Assert.Equal("a", fired);
        fired = "";
        board.Start();
        // Once started, 36 frames reach 0.6 s: past a's 0.5 s but short of b's 0.8 s.
        Assert.Equal("a", run(0.6));
        // Another second passes 0.8 s and fires "b", while "a" does not fire a second time.
        Assert.Equal("ab", run(1));
        // Setting the position back to zero lets both events fire again, in the same order.
        board.PositionInTime = TimeSpan.Zero;
        Assert.Equal("aba", run(0.6));
        Assert.Equal("abab", run(0.4));
    }

    [Fact]
    public void PolygonsCollideNowOrLaterAndHoldPointsOnlyWithinTheirEdges()
    {
        Polygon2D a = Square(0, 0), c = Square(20, 0);
        Assert.True(Collision.PolygonCollision(a, Square(5, 5)));
        Assert.False(Collision.PolygonCollision(a, c));
        // Going by these assertions, a single velocity moves the second polygon: c shifted by -15
        // spans x 5..15 and overlaps a, while shifted by +15 it moves away.
        Assert.True(Collision.PolygonFutureCollison(a, c, new Vector2(-15, 0)));
        Assert.False(Collision.PolygonFutureCollison(a, c, new Vector2(15, 0)));
        // With two velocities each polygon moves by its own: a at 5..15 and c at 10..20 overlap,
        // while a at -5..5 and c at 25..35 do not.
        Assert.True(Collision.PolygonFutureCollison(a, c, new Vector2(5, 0), new Vector2(-10, 0)));
        Assert.False(Collision.PolygonFutureCollison(a, c, new Vector2(-5, 0), new Vector2(5, 0)));
        // The full move of -20 would overlap; c touches a at -10, so an X above -10 stops short of
        // contact, and below -5 it still covers most of the way.
        Vector2 stop = Collision.PolygonGoToCollision(a, c, new Vector2(-20, 0), 1);
        Assert.True(stop.Y == 0 && stop.X > -10 && stop.X < -5, stop.ToString());
        Assert.False(Collision.PolygonFutureCollison(a, c, stop));
        // A move straight down never meets a, and the test expects zero back for it.
        Assert.Equal(Vector2.Zero, Collision.PolygonGoToCollision(a, c, new Vector2(0, -20), 1));
        Assert.Equal(Vector2.Zero, Collision.PolygonGoToCollision(a, Square(5, 5), Vector2.Zero, 1));   // touching and still
        // With a moving +10 and c moving -10 they touch half way, after a has moved 5, so the
        // expected X of 1..5 stays at or short of contact.
        Assert.InRange(Collision.PolygonGoToCollision(a, c, new Vector2(10, 0), new Vector2(-10, 0), 1).X, 1f, 5f);
        Polygon2D triangle = new Polygon2D(new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 10));
        Assert.True(Collision.PointInPolygon(new Vector2(2, 2), triangle));
        // The triangle's long edge is x + y = 10, so (8, 8) lies beyond it and (-1, 5) lies left
        // of x = 0; a two-point polygon has no area for a point to fall in.
        Assert.False(Collision.PointInPolygon(new Vector2(8, 8), triangle) || Collision.PointInPolygon(new Vector2(-1, 5), triangle)
            || Collision.PointInPolygon(new Vector2(1, 0.5f), new Polygon2D(new[] { Vector2.Zero, new Vector2(10, 1) })));
    }

    /// <summary>
    /// Each row gives the two segments' end points, then the expected result; in the last row the
    /// lines meet at (5, 5), just past the first segment's end at (4, 4).
    /// </summary>
    [Theory]
    [InlineData(0, 0, 10, 10, 0, 10, 10, 0, true)]      // an X
    [InlineData(0, 5, 10, 5, 5, 0, 5, 10, true)]        // a plus: level and upright
    [InlineData(0, 0, 10, 10, 0, 5, 10, 15, false)]     // parallel
    [InlineData(0, 0, 4, 4, 0, 10, 10, 0, false)]       // they would cross beyond the first segment
    public void LinesCrossOnlyWithinBothSegments(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, bool cross)
    {
        Assert.Equal(cross, Collision.LineCross(x1, y1, x2, y2, x3, y3, x4, y4));
    }

    [Fact]
    public void ABunnyWalksItsPathWaypointByWaypointFacingWhereItGoes()
    {
        Path path = new Path(new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10));
        Vector2 at = path.CurrWaypoint;
        path.NextWaypoint();
        // The target lies straight along +X from (0, 0), yet FaceTarget returns π.
        Assert.Equal(MathHelper.Pi, Movement.FaceTarget(at, path.CurrWaypoint), 3);    // the game turns it by 180 degrees
        // From rotation 0 with a step of 0.1, one call is expected to return 0.1, not the full π.
        Assert.Equal(0.1f, Movement.TurnToTarget(at, path.CurrWaypoint, 0, 0.1f), 3);
        // Stops once the last waypoint (10, 10) is current and reached; at 1 unit a step the 20
        // units of path take about 20 steps, so the guard of 30 catches a bunny that stalls.
        for (int steps = 0; path.CurrWaypoint != path.Waypoints[2] || !Movement.IsAtTarget(at, path.CurrWaypoint, 1); steps++)
        {
            if (Movement.IsAtTarget(at, path.CurrWaypoint, 1))
                path.NextWaypoint();
            at = Movement.MoveTarget(at, path.CurrWaypoint, 1);
            Assert.True(steps < 30);
        }
    }

    // One bone moved to x = 0, 1 .. 10 by keys every 0.1 s of a 1 s animation
    private static ModelAnimation Animation()
    {
        List<Matrix> identity = new List<Matrix> { Matrix.Identity };
        ModelAnimation animation = new ModelAnimation(
            new ModelSkinningData(identity, identity, new List<int> { -1 }, new Dictionary<string, int> { { "Die", 0 } }), S(1),
            Enumerable.Range(0, 11).Select(i => new ModelKeyframe(0, S(i / 10.0), Matrix.CreateTranslation(i, 0, 0))).ToList());
        // Speed and Initialize are set before any Play or Update, so every test starts from the
        // same state.
        animation.Speed = 1;
        animation.Initialize(0);
        return animation;
    }

    [Fact]
    public void ModelAnimationPosesTheBoneAtItsTimeAndSpeed()
    {
        ModelAnimation animation = Animation();
        animation.Play();
        animation.Speed = 2;
        // At speed 2, 0.225 s moves TimePos to 0.45, between the keys at 0.4 and 0.5; an exact x
        // of 4 means the earlier key is used, with no blend between keys.
        animation.Update(S(0.225), Matrix.Identity);
        Assert.Equal(4f, animation.skinTransforms[0].Translation.X);
        // TimePos 0.75 with zero elapsed gives the 0.7 key, x 7, and the matrix passed to Update
        // adds its y of 1 to the bone's translation.
        animation.TimePos = 0.75f;
        animation.Update(TimeSpan.Zero, Matrix.CreateTranslation(0, 1, 0));
        Assert.Equal(new Vector3(7, 1, 0), animation.skinTransforms[0].Translation);
        // 0.15 s at speed 2 is 0.3 s, taking 0.75 to 1.05, which is past the one-second end.
        animation.Update(S(0.15), Matrix.Identity);            // past the end: back to the first key
        Assert.Equal(0f, animation.skinTransforms[0].Translation.X);
        animation.Play(1, false);
        // Speed is still 2, so 0.5 s covers the whole second; stopping at the end leaves the last
        // key, x 10.
        animation.Update(S(0.5), Matrix.Identity);             // played to the end: the last key
        Assert.Equal(10f, animation.skinTransforms[0].Translation.X);
        animation.Play(1, false);
        // 0.25 s at speed 2 reaches 0.5 and x 5, which shows that Play starts again from time 0.
        animation.Update(S(0.25), Matrix.Identity);            // and again from the start
        Assert.Equal(5f, animation.skinTransforms[0].Translation.X);
        // A TimePos beyond the length is expected to read 1 after the next Update.
        animation.TimePos = 2;
        animation.Update(TimeSpan.Zero, Matrix.Identity);
        Assert.Equal(1f, animation.TimePos);
    }

    /// <summary>
    /// Without loopBack one loop runs to the far end: 1 when played, 0 when rewound; with loopBack
    /// two loops go out and back, so it ends where it began.
    /// </summary>
    [Theory]
    [InlineData(false, 1, false, 1f)]
    [InlineData(false, 2, true, 0f)]
    [InlineData(true, 1, false, 0f)]
    [InlineData(true, 2, true, 1f)]
    public void ModelAnimationPlaysItsLoopsThenStopsAtTheEndOrLoopsBack(bool rewind, int loops, bool loopBack, float endsAt)
    {
        ModelAnimation animation = Animation();
        animation.TimePos = rewind ? 1 : 0;
        if (rewind)
            animation.Rewind(loops, loopBack);
        else
            animation.Play(loops, loopBack);
        Action<double> run = seconds => { for (int i = 0; i < seconds * 60; i++) animation.Update(TestGame.Frame, Matrix.Identity); };
        // Stepped 0.1 s short of loops seconds, for example 54 frames for one loop, it is still
        // moving; 0.2 s more carries it past the end, so it stops.
        run(loops - 0.1);
        Assert.Equal(rewind ? ModelAnimation.AnimationState.Rewinding : ModelAnimation.AnimationState.Playing, animation.CurrentState);
        run(0.2);
        Assert.Equal(ModelAnimation.AnimationState.Stopped, animation.CurrentState);
        Assert.Equal(endsAt, animation.TimePos);
    }

    [Fact]
    public void PlayerDataHoldsPlayersAndDifficultyAndNoProfileMayBuy()
    {
        // Index is never set here, and the test expects it to read PlayerIndex.One.
        PlayerData player = new PlayerData { Player2 = PlayerIndex.Two, Difficulty = 2 };
        Assert.Equal(new object[] { PlayerIndex.One, PlayerIndex.Two, 2 }, new object[] { player.Index, player.Player2, player.Difficulty });
        // IsAbleToPurchaseContent is expected to be false for each of the four pad indices.
        Assert.DoesNotContain(Enum.GetValues<PlayerIndex>(), index => player.IsAbleToPurchaseContent(index));
        Assert.Null(player.Gamertag);   // nobody signed in
    }

    [Fact]
    public void ReadFloat3MakesAVector3()
    {
        // The three components are separated by spaces.
        Assert.Equal(new Vector3(1, 2.5f, -3), XNAXML.ReadFloat3("1 2.5 -3"));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A comma is the decimal separator in de-DE, so passing here shows that "2.5" is not
        // parsed by the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");  // a comma for the decimal point
        try
        {
            Assert.Equal(new Vector3(1, 2.5f, -3), XNAXML.ReadFloat3("1 2.5 -3"));
        }
        finally
        {
            // Restored in finally so a failed assertion can't leave de-DE in force for the tests
            // that run after it, one at a time.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
