using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Danmaku.Tests
{
    /// <summary>
    /// One real Game for the whole run: RunOneFrame runs Initialize and LoadContent as the
    /// program does. TextureManager.Add throws on a second load, so the game is shared.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game Game { get; } = new Game();

        public GameFixture()
        {
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        public static GameTime At(double milliseconds)
        {
            return new GameTime(TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromMilliseconds(16));
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
