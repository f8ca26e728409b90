/*
 * Fires a pair of opposite bullets every 75 ms for 2.5 seconds after its first Update. It turns 17
 * degrees between pairs, tracing a two-armed spiral.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    //example: bullet pattern which creates a spiral
    class SpiralPattern : BulletPattern
    {
        #region CONSTRUCTORS
        double creationTime;
        double lastShot;
        float angle;
        public SpiralPattern(Vector2 pos) : base(pos)
        {
            creationTime = 0;
            lastShot = 0;
            angle = 0;

        }
        #endregion
        #region FUNCTIONS
        public override void Update(GameTime gameTime)
        {
            // 0 marks the start time as unset, so timing starts at the first Update rather than at
            // construction.
            if (creationTime == 0) creationTime = gameTime.TotalGameTime.TotalMilliseconds;
            // At 60 frames per second, 75 ms is crossed every fifth frame (about 83 ms), so
            // roughly 30 pairs go out in the 2500 ms window.
            if (gameTime.TotalGameTime.TotalMilliseconds - lastShot > 75 && gameTime.TotalGameTime.TotalMilliseconds - creationTime < 2500)
            {
                Bullet temp = new Bullet(TextureManager.Instance.Get("bullet_blue_round"), pos, angle, 2);
                // Adding 180 degrees fires the second bullet in the opposite direction, giving the
                // spiral its second arm.
                Bullet temp2 = new Bullet(TextureManager.Instance.Get("bullet_blue_round"), pos, angle + 180, 2);
                EntityManager.Instance.AddBullet(temp);
                EntityManager.Instance.AddBullet(temp2);
                lastShot = gameTime.TotalGameTime.TotalMilliseconds;
                // Angle grows without wrapping; the cosine and sine in Bullet make any multiple of
                // 360 equivalent.
                angle += 17;

            }
        }
        #endregion

    }
}
