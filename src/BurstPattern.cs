/*
 * Fires rings of ten bullets from a fixed point, at most one ring per 500 ms, until a randomly
 * chosen number of rings has gone out. After that, Update does nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    class BurstPattern : BulletPattern
    {
        double lastBurst;
        int numBursts;
        int bursts;
        public BurstPattern(Vector2 pos) : base(pos)
        {
            // Random.Next excludes its upper bound, so this gives 1 to 9 rings.
            numBursts = new Random().Next(1, 10);
            this.bursts = 0;
            this.lastBurst = 0;
        }

        public override void Update(GameTime gameTime)
        {
            int angle;
            Bullet b;
            // lastBurst starts at 0, so the first ring fires on the first Update once total game
            // time is past 500 ms.
            if (bursts < numBursts && gameTime.TotalGameTime.TotalMilliseconds - lastBurst > 500)
            {
                // Angles 0, 36, …, 324 give ten evenly spaced bullets.
                for (angle = 0; angle < 360; angle += 36)
                {
                    b = new Bullet(TextureManager.Instance.Get("bullet_blue_round"), pos, angle, 2);
                    EntityManager.Instance.AddBullet(b);
                }

                bursts++;
                lastBurst = gameTime.TotalGameTime.TotalMilliseconds;
            }
        }
    }
}
