/*
 * Checks, one rule at a time, the collision test between two entities, the timing of each bullet
 * pattern and when an enemy bullet is removed. The constructor starts a round and clears it before
 * every test, so EntityCount counts only the shots a pattern fired or the entities the test added.
 */
using Microsoft.Xna.Framework;
using Xunit;
using static Danmaku.Tests.GameFixture;

namespace Danmaku.Tests
{
    /// <summary>The rules that gameplay rests on: collision, the bullet patterns and bullets leaving.</summary>
    [Collection("Game")]
    public class RuleTests
    {
        EntityManager Manager => EntityManager.Instance;

        public RuleTests(GameFixture fixture)
        {
            fixture.Game.InitNewGame();
            Manager.Clear();
        }

        [Fact]
        public void CollisionIsInsideTheSummedRadiusAndTellsOnlyTheTester()
        {
            PlayerBullet tester = new PlayerBullet(new Vector2(0, 0));
            PlayerBullet other = new PlayerBullet(new Vector2(8, 0));
            // 8 px apart is no hit but 7.9 px is, so two player shots collide only when they are
            // closer than 8 px.
            Assert.False(tester.TestCollision(other));
            Assert.False(tester.Dispose);

            other.pos = new Vector2(0, 7.9f);
            Assert.True(tester.TestCollision(other));
            // Only the tester is marked Dispose, and the other shot is left as it was.
            Assert.True(tester.Dispose);
            Assert.False(other.Dispose);
        }

        [Fact]
        public void AnAimedPatternFiresThirtyShotsMoreThan75msApart()
        {
            TargettedPattern pattern = new TargettedPattern(new Vector2(100, 100));
            pattern.Update(At(100));
            // 175 is only 75 ms after the shot at 100, so it fires nothing. 176 is past 75 ms and
            // fires the second shot.
            pattern.Update(At(175));
            Assert.Equal(1, Manager.EntityCount);
            pattern.Update(At(176));
            Assert.Equal(2, Manager.EntityCount);
            // Fifty more updates would make 52 shots, but the count stops at 30.
            for (int i = 1; i <= 50; i++)
                pattern.Update(At(176 + i * 100));
            Assert.Equal(30, Manager.EntityCount);
        }

        [Fact]
        public void ASpiralFiresPairsFor2500msFromItsFirstUpdate()
        {
            SpiralPattern pattern = new SpiralPattern(new Vector2(300, 300));
            for (double t = 1000; t <= 5000; t += 100)
                pattern.Update(At(t));
            // Shots at 1000, 1100, ... 3400: 25 pairs.
            Assert.Equal(50, Manager.EntityCount);
        }

        [Fact]
        public void ABurstFiresRingsOfTenAtMostEvery500ms()
        {
            BurstPattern pattern = new BurstPattern(new Vector2(300, 300));
            pattern.Update(At(501));
            Assert.Equal(10, Manager.EntityCount);
            // 1001 is exactly 500 ms after the ring at 501 and fires nothing, so the gap must be
            // more than 500 ms.
            pattern.Update(At(1001));
            Assert.Equal(10, Manager.EntityCount);
            for (int i = 1; i <= 20; i++)
                pattern.Update(At(501 + i * 501));
            // The test only requires whole rings of ten and between one and nine of them.
            Assert.Equal(0, Manager.EntityCount % 10);
            Assert.InRange(Manager.EntityCount, 10, 90);
        }

        [Fact]
        public void AnEnemyBulletLeavesOnlyOnceOffTheField()
        {
            // The bullet starts at x 630 and moves along X until it passes x 652, 12 px past the
            // 640 edge.
            Bullet bullet = new Bullet(TextureManager.Instance.Get("bullet_blue_round"), new Vector2(630, 300), 0, 2);
            Manager.AddBullet(bullet);
            for (int i = 0; i < 20; i++)
            {
                Manager.Update(At(100));
                // It stays while its X is at most 652 and is gone in the same update that carries
                // it past.
                Assert.Equal(bullet.pos.X <= 640 + 12 ? 1 : 0, Manager.EntityCount);
            }
            Assert.Equal(0, Manager.EntityCount);
        }
    }
}
