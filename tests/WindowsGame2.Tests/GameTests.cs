/*
 * Drives one shared Game1 through xUnit tests. The tests read and write its private fields by
 * reflection to set up a disk, run single Update frames, and check position, velocity, face and
 * score. TestGame builds the game and runs one frame so content is loaded. Place then sets the
 * state and Step advances one frame. Tests in the Game collection share that instance, so each
 * test must set every field it depends on. Expected values follow from per-frame velocity, a
 * gravity step of 10/60 per frame and a 64-pixel disk.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace WindowsGame2.Tests
{
    // One Game1 for the whole run: MonoGame cannot load sounds in a second Game in one process.
    public class TestGame : Game1
    {
        public TestGame()
        {
            // Running one frame before any test makes the game initialize and load its content,
            // which StartTests then checks.
            RunOneFrame();
        }

        public T Get<T>(string field)
        {
            // Looks up a non-public instance field declared on Game1 by name and unboxes it to T,
            // so T must match the field's type exactly. An unknown name makes GetField return null
            // and the call throw.
            return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        public void Set(string field, object value)
        {
            typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        public bool Shows(string face)
        {
            // Compares by reference, so it is true only when the current texture is the very
            // object held in the named face field.
            return Get<object>("texture") == Get<object>(face);
        }

        // Puts the disk at (x, y) with the given velocities and face, and the pointer at (mouseX, mouseY).
        public void Place(float x, float y, double xVelocity, double yVelocity, string face, int mouseX, int mouseY)
        {
            Set("xy", new Vector2(x, y));
            Set("xVelocity", xVelocity);
            Set("yVelocity", yVelocity);
            Set("texture", Get<object>(face));
            Mouse.SetPosition(mouseX, mouseY);
        }

        // Runs Game1.Update for one frame of the fixed time step, 1/60 s.
        public void Step()
        {
            Update(new GameTime(TimeSpan.Zero, TargetElapsedTime));
        }
    }

    /// <summary>
    /// xUnit builds one TestGame for all classes marked Collection("Game") and does not run them in
    /// parallel, so they share and mutate the same game.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<TestGame>
    {
    }

    [Collection("Game")]
    public class StartTests
    {
        readonly TestGame game;

        public StartTests(TestGame game)
        {
            this.game = game;
        }

        [Fact]
        public void StartsWithAllContentLoadedAndThePointerShown()
        {
            foreach (string field in new[] { "scoreFont", "soundEffect", "oopsEffect", "round_face", "surprised_round_face", "texture" })
                Assert.NotNull(game.Get<object>(field));
            Assert.True(game.IsMouseVisible);
            game.RunOneFrame();
        }
    }

    [Collection("Game")]
    public class MotionTests
    {
        readonly TestGame game;
        readonly float W, H;

        public MotionTests(TestGame game)
        {
            this.game = game;
            W = game.Window.ClientBounds.Width;
            H = game.Window.ClientBounds.Height;
        }

        [Fact]
        public void MovesByItsVelocityAndFallsUnderGravity()
        {
            game.Place(100, 100, 10, 0, "round_face", 400, 240);
            game.Step();
            // Moving 10 per frame takes x from 100 to 110, and gravity adds 10/60 to a zero y
            // velocity.
            Assert.Equal(110, game.Get<Vector2>("xy").X);
            Assert.Equal(10.0 / 60, game.Get<double>("yVelocity"), 6);
        }

        [Theory]
        [InlineData(730, -10)]
        [InlineData(5, 10)]
        public void SideWallsReverseXAndTurnTheFaceBack(float x, double reversed)
        {
            // From 730 moving +10, the disk passes the right limit W - 64, is clamped there and
            // gets velocity -10. From 5 moving -10 it reaches -5, is clamped to 0 and turns to
            // +10.
            game.Place(x, 100, -reversed, 0, "surprised_round_face", 400, 240);
            game.Step();
            Assert.Equal(reversed, game.Get<double>("xVelocity"));
            Assert.Equal(reversed < 0 ? W - 64 : 0, game.Get<Vector2>("xy").X);
            Assert.True(game.Shows("round_face"));
        }

        [Fact]
        public void FloorReversesYAndTurnsTheFaceSurprised()
        {
            game.Place(100, H - 66, 0, 5, "round_face", 400, 240);
            game.Step();
            // Gravity is added before the bounce: 5 + 10/60 carries the disk from H - 66 past H -
            // 64, so it is clamped to the floor and the whole sum is negated.
            Assert.Equal(-(5 + 10.0 / 60), game.Get<double>("yVelocity"), 6);
            Assert.Equal(H - 64, game.Get<Vector2>("xy").Y);
            Assert.True(game.Shows("surprised_round_face"));
        }

        [Fact]
        public void CeilingReversesYAndKeepsTheFace()
        {
            game.Place(100, 2, 0, -5, "surprised_round_face", 400, 240);
            game.Step();
            // A velocity of -5 + 10/60 carries the disk from 2 above the top, so it is clamped to
            // 0 and the velocity becomes 5 - 10/60.
            Assert.Equal(5 - 10.0 / 60, game.Get<double>("yVelocity"), 6);
            Assert.Equal(0, game.Get<Vector2>("xy").Y);
            Assert.True(game.Shows("surprised_round_face"));
        }
    }

    [Collection("Game")]
    public class HitTests
    {
        readonly TestGame game;

        public HitTests(TestGame game)
        {
            this.game = game;
            // xUnit makes a new instance per test, so this reset runs before each test and clears
            // what earlier tests left in the shared game.
            game.Set("score", 0);
            game.Set("wasHit", false);
        }

        // The pointer enters the disk at its centre, or leaves it for a point far from it; one frame runs.
        void Enter()
        {
            Vector2 xy = game.Get<Vector2>("xy");
            // Adding 32 to each coordinate aims at the centre of the 64-pixel disk.
            Mouse.SetPosition((int)xy.X + 32, (int)xy.Y + 32);
            game.Step();
        }

        void Leave()
        {
            Mouse.SetPosition(400, 240);
            game.Step();
        }

        [Fact]
        public void EnteringTheSurprisedFaceScoresOnceAndHoldsTheDisk()
        {
            game.Place(100, 100, 10, 0, "surprised_round_face", 400, 240);
            Enter();
            Assert.Equal(1, game.Get<int>("score"));
            // A second frame with the pointer still inside adds nothing, and the disk stays at
            // (100, 100) despite its velocity of 10.
            game.Step();
            Assert.Equal(1, game.Get<int>("score"));
            Assert.Equal(new Vector2(100, 100), game.Get<Vector2>("xy"));
        }

        [Fact]
        public void EnteringTheRoundFaceLosesAPointButNotBelowZero()
        {
            game.Set("score", 1);
            game.Place(100, 100, 10, 0, "round_face", 400, 240);
            Enter();
            Assert.Equal(0, game.Get<int>("score"));
            // Leaving and re-entering makes a fresh entry at score 0, which must stay 0.
            Leave();
            Enter();
            Assert.Equal(0, game.Get<int>("score"));
        }

        [Fact]
        public void PointerOnTheRimIsNoHit()
        {
            // The pointer lies 32 pixels right of the centre (132, 132), exactly on the rim, so
            // the test expects no score and a normal move to 110.
            game.Place(100, 100, 10, 0, "surprised_round_face", 164, 132);
            game.Step();
            Assert.Equal(0, game.Get<int>("score"));
            Assert.Equal(110, game.Get<Vector2>("xy").X);
        }

        [Fact]
        public void ScoreStaysAtTheWinningScore()
        {
            game.Place(100, 100, 10, 0, "surprised_round_face", 400, 240);
            for (int entry = 1; entry <= 4; entry++)
            {
                Enter();
                // Scores go 1, 2, 3, and the fourth entry still leaves 3, the value checked
                // against winningScore below.
                Assert.Equal(Math.Min(entry, 3), game.Get<int>("score"));
                Leave();
            }
            Assert.Equal(game.Get<int>("winningScore"), game.Get<int>("score"));
        }
    }
}
