using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace WindowsGame2.Tests
{
    // One Game1 for the whole run: MonoGame cannot load sounds in a second Game in one process.
    public class TestGame : Game1
    {
        public TestGame()
        {
            RunOneFrame();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        public void Set(string field, object value)
        {
            typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        // Runs Game1.Update for one frame of 1/60 s, as the fixed time step does.
        public void Step()
        {
            Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60)));
        }
    }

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
            foreach (string field in new[] { "scoreFont", "soundEffect", "oopsEffect", "round_face", "surprised_round_face" })
                Assert.NotNull(game.Get<object>(field));
            Assert.Same(game.Get<object>("round_face"), game.Get<object>("texture"));
            Assert.True(game.IsMouseVisible);
            game.RunOneFrame();
        }
    }
}
