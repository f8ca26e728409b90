/*
 * Drives the one shared Game through each thing a player does and checks the result on the
 * EntityManager singleton and the Player it holds. Each test starts a round with InitNewGame, and
 * most then clear the field so that only the entities the test adds take part in updates. The
 * tests set the total time each update sees through At. The manager and textures are shared across
 * the whole collection, so every test resets at its start instead of relying on what an earlier
 * test left.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Danmaku.Tests.GameFixture;

namespace Danmaku.Tests
{
    /// <summary>One short test for each thing a player does, through the code the game runs for it.</summary>
    [Collection("Game")]
    public class GameplayTests
    {
        readonly Game game;
        /// <summary>
        /// Read through the property at each use rather than stored, so every call sees whatever
        /// Instance holds after the latest InitNewGame.
        /// </summary>
        EntityManager Manager => EntityManager.Instance;

        public GameplayTests(GameFixture fixture)
        {
            game = fixture.Game;
        }

        /// <summary>
        /// Starts a round through the same InitNewGame the game runs and returns the Player that
        /// round made, which the manager holds as its Player.
        /// </summary>
        Player NewRound()
        {
            game.InitNewGame();
            return Manager.Player;
        }

        /// <summary>
        /// A fresh round with every entity cleared away, keeping the returned ship so that hits,
        /// score and pickups still land on it.
        /// </summary>
        Player EmptyField()
        {
            Player player = NewRound();
            Manager.Clear();
            return player;
        }

        /// <summary>
        /// An enemy bullet at pos for the hit tests, which only need it to overlap the ship on the
        /// next update.
        /// </summary>
        Bullet BulletOn(Vector2 pos)
        {
            return new Bullet(TextureManager.Instance.Get("bullet_blue_round"), pos, 90, 0);
        }

        [Fact]
        public void StartOpensTheWindowOnTheTitleScreenWithItsImages()
        {
            // The fixture's first frame has already run Initialize, so the title and the 1280x720
            // back buffer are set by now.
            Assert.Equal("daZe: Trials", game.Window.Title);
            Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            TextureManager textures = TextureManager.Instance;
            // A name that failed to load would come back as the shared "error" texture, so a
            // different object means the image is there.
            foreach (string name in new[] { "background", "interface", "titlescreen", "controls" })
                Assert.NotSame(textures.Get("error"), textures.Get(name));
            Assert.Equal(1280, textures.Get("interface").Width);
        }

        [Fact]
        public void StartingARoundGivesAFreshShipAndSixteenAimedShooters()
        {
            Player player = NewRound();
            Assert.Equal(new Vector2(320, 500), player.pos);
            Assert.Equal(3, player.lives);
            Assert.Equal(16, Manager.EnemyCount);
            // 32 entities after one update at 100 ms, against 16 before, which the test reads as
            // one aimed shot from each shooter.
            Manager.Update(At(100));
            Assert.Equal(32, Manager.EntityCount);
        }

        [Fact]
        public void FlyingMovesFourPixelsAnUpdateAndTwoFocused()
        {
            Player player = NewRound();
            player.State = Player.PState.FOCUSED;
            // MoveSpeed follows State directly, giving 2 when FOCUSED and 4 otherwise, as the
            // asserts on either side of Update show.
            Assert.Equal(2.0f, player.MoveSpeed());
            // No key is held here: the ship is back to normal speed and stays where it is.
            player.Update(At(100));
            Assert.Equal(Player.PState.NORMAL, player.State);
            Assert.Equal(4.0f, player.MoveSpeed());
            Assert.Equal(new Vector2(320, 500), player.pos);
        }

        [Fact]
        public void PlayerShotsFlyUpAndLeaveAtTheTop()
        {
            EmptyField();
            PlayerBullet shot = new PlayerBullet(new Vector2(320, 40));
            Manager.AddPlayerBullet(shot);
            Manager.Update(At(100));
            // 40 - 16 = 24, so a shot climbs 16 pixels an update. After two more updates it is
            // above the top, and ten updates leave room for it to be removed.
            Assert.Equal(24, shot.pos.Y);
            for (int i = 0; i < 10; i++)
                Manager.Update(At(100));
            Assert.Equal(0, Manager.EntityCount);
        }

        [Fact]
        public void AnAimedShooterHitsTheShipAndItsShotsLeave()
        {
            Player player = EmptyField();
            Vector2 pos = new Vector2(100, 100);
            // One aimed shooter with 10 health and nothing else on the field. The 200 updates 100
            // ms apart give its pattern 20 seconds to fire at the ship at (320, 500).
            Manager.AddEnemy(new Enemy(TextureManager.Instance.Get("enemy01"), pos, 10, new TargettedPattern(pos)));
            for (int frame = 1; frame <= 200; frame++)
                Manager.Update(At(frame * 100));
            // Only one life is lost over the whole run, and the one entity left is the shooter, so
            // every shot it fired has left the field.
            Assert.Equal(2, player.lives);
            Assert.Equal(1, Manager.EntityCount);
        }

        [Fact]
        public void SpawnerAddsEnemiesOnlyWhileFewerThanSixRemain()
        {
            EmptyField();
            Spawner spawner = new Spawner();
            // Constructing the Spawner alone has already put 16 enemies on the field, so they are
            // cleared before the refill is counted.
            Assert.Equal(16, Manager.EnemyCount);
            Manager.Clear();
            // Steps of 1001 ms keep each update more than a second after the last. Starting from
            // zero enemies, the spawner stops at 6.
            for (int second = 1; second <= 200; second++)
                spawner.Update(At(second * 1001));
            Assert.Equal(6, Manager.EnemyCount);
        }

        [Fact]
        public void DestroyingAnEnemyTakesItsHealthDropsFiveChipsAndScores()
        {
            Player player = EmptyField();
            Vector2 pos = new Vector2(100, 100);
            Manager.AddEnemy(new Enemy(TextureManager.Instance.Get("enemy01"), pos, 2, new BulletPattern(pos)));
            // The enemy has 2 health, and the shot sits 16 px below it, close enough to hit on the
            // first update.
            Manager.AddPlayerBullet(new PlayerBullet(new Vector2(100, 116)));
            Manager.Update(At(100));
            // The spent shot leaves with its hit, so the next update takes no second health.
            Manager.Update(At(200));
            Assert.Equal(1, Manager.EntityCount);
            Assert.Equal(0, player.score);
            Manager.AddPlayerBullet(new PlayerBullet(new Vector2(100, 116)));
            // The second shot takes the last health. The enemy is gone, the five entities left are
            // its chips, and the score rises by 200.
            Manager.Update(At(300));
            Assert.Equal(0, Manager.EnemyCount);
            Assert.Equal(5, Manager.EntityCount);
            Assert.Equal(200, player.score);

            // A shot over two enemies is spent on the first and leaves the second alone.
            Manager.Clear();
            Manager.AddEnemy(new Enemy(TextureManager.Instance.Get("enemy01"), pos, 1, new BulletPattern(pos)));
            Manager.AddEnemy(new Enemy(TextureManager.Instance.Get("enemy01"), pos, 1, new BulletPattern(pos)));
            Manager.AddPlayerBullet(new PlayerBullet(new Vector2(100, 116)));
            Manager.Update(At(400));
            Assert.Equal(1, Manager.EnemyCount);
        }

        [Fact]
        public void CollectingAChipAddsPowerAndScoreByHeight()
        {
            Player player = EmptyField();
            // The chip sits 2 px above the ship, so it is collected on the first update.
            Manager.AddPowerup(new PowerupChip(new Vector2(320, 498)));
            Manager.Update(At(100));
            Assert.Equal(1, player.power);
            // 5 * (720 - 500) = 1100, worked from the ship's Y of 500. One chip adds one power.
            Assert.Equal(5 * (720 - 500), player.score);
            Assert.Equal(0, Manager.EntityCount);
        }

        [Fact]
        public void AHitCostsOneLifeRespawnsTheShipAndGuardsItForThreeSeconds()
        {
            Player player = EmptyField();
            // A bullet laid on the ship costs one life, and the bullet leaves along with the hit.
            Manager.AddBullet(BulletOn(player.pos));
            Manager.Update(At(100));
            Assert.Equal(2, player.lives);
            Assert.Equal(0, Manager.EntityCount);

            // Moving the ship away shows that the next player Update puts it back at the spawn
            // point.
            player.pos = new Vector2(100, 100);
            player.Update(At(200));
            Assert.Equal(new Vector2(320, 500), player.pos);
            // At 300 ms, well inside three seconds of the hit at 100, a bullet on the ship takes
            // no life.
            Manager.AddBullet(BulletOn(player.pos));
            Manager.Update(At(300));
            Assert.Equal(2, player.lives);

            // 3300 ms is 3.2 s after the hit, so the guard is over. The bullet at 3400 takes a
            // second life, and the ship respawns again.
            player.Update(At(3300));
            Manager.AddBullet(BulletOn(player.pos));
            Manager.Update(At(3400));
            Assert.Equal(1, player.lives);
            player.pos = new Vector2(100, 100);
            player.Update(At(3500));
            Assert.Equal(new Vector2(320, 500), player.pos);
        }

        [Fact]
        public void TheHudCountsEveryEntityButTheShipAndItsFontHasTheText()
        {
            EmptyField();
            Manager.AddEnemy(new Enemy(TextureManager.Instance.Get("enemy01"), new Vector2(100, 100)));
            Manager.AddBullet(BulletOn(new Vector2(500, 100)));
            Manager.AddPowerup(new PowerupChip(new Vector2(100, 300)));
            Manager.AddPlayerBullet(new PlayerBullet(new Vector2(500, 300)));
            // Enemy, enemy bullet, chip and player shot make 4, so the ship is not counted.
            Assert.Equal(4, Manager.EntityCount);
            SpriteFont font = game.Content.Load<SpriteFont>("GeneralFont");
            // Measuring the HUD's longest words and digits in one call checks that GeneralFont can
            // lay all of them out.
            Assert.True(font.MeasureString("Score: 0 Lives: 3 Player Power: 9 Entities: 4 GAME OVER SCORE: 12345678").X > 0);
        }

        [Fact]
        public void ANewRoundAfterALostOneStartsFromScratch()
        {
            Player player = EmptyField();
            // A lost round: lives below zero, a score, and a leftover bullet and chip on the
            // field.
            player.lives = -1;
            player.score = 1234;
            Manager.AddBullet(BulletOn(new Vector2(500, 100)));
            Manager.AddPowerup(new PowerupChip(new Vector2(100, 300)));
            // InitNewGame makes a new Player with 3 lives and no score. The field holds only its
            // 16 enemies, so the leftovers are gone.
            Player fresh = NewRound();
            Assert.NotSame(player, fresh);
            Assert.Equal(3, fresh.lives);
            Assert.Equal(0, fresh.score);
            Assert.Equal(16, Manager.EntityCount);
        }

        [Fact]
        public void FTogglesFullscreenOncePerPressAndAFrameWithNoKeyNeitherTogglesNorQuits()
        {
            // The game registered its GraphicsDeviceManager as a service, so the test reads it
            // back from there.
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            Assert.False(graphics.IsFullScreen);
            bool exiting = false;
            game.Exiting += (sender, args) => exiting = true;
            // One full frame with no key held must neither raise Exiting nor change the window
            // mode.
            game.RunOneFrame();
            Assert.False(exiting);
            Assert.False(graphics.IsFullScreen);

            // Keyboard.GetState reads this list of the keys the window holds down. With a variable
            // time step each frame runs one update.
            game.IsFixedTimeStep = false;
            // Reads a private static list inside the framework's Keyboard by reflection, so this
            // test depends on that field's name.
            List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            held.Add(Keys.F);
            // F stays down for two frames and then comes up. The mode has changed only once, so
            // the toggle fires on the press and not while the key is held.
            game.RunOneFrame();
            game.RunOneFrame();
            held.Remove(Keys.F);
            game.RunOneFrame();
            Assert.True(graphics.IsFullScreen);
            // A second press toggles back. Restoring the fixed time step leaves the shared game as
            // the other tests expect it.
            held.Add(Keys.F);
            game.RunOneFrame();
            held.Remove(Keys.F);
            game.IsFixedTimeStep = true;
            Assert.False(graphics.IsFullScreen);
        }
    }
}
