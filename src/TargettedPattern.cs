/*
 * Fires 30 bullets, at most one per 75 ms, each aimed at the player's position at the moment it is
 * fired. Shots travel at speed 8, four times the spiral and burst bullets.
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
    class TargettedPattern : BulletPattern
    {
        #region INSTANCE VARS
        int count = 0;

        double lastShot = 0;
        float angle = 0;
        #endregion

        #region CONSTRUCTORS
        public TargettedPattern(Vector2 pos)
            : base(pos)
        {
        }
        #endregion

        #region FUNCTIONS
        public override void Update(GameTime gameTime)
        {
            if ((gameTime.TotalGameTime.TotalMilliseconds - lastShot > 75) && count < 30)
            {
                // Atan2(dx, dy) measures from the +Y axis; negating and adding 90 converts it to
                // the from-+X degrees that Bullet expects. Player straight below: Atan2(0, dy) = 0
                // gives 90, moving down; player to the right: 90° gives 0, moving along +X.
                angle = -1 * MathHelper.ToDegrees((float)Math.Atan2(EntityManager.Instance.Player.pos.X - pos.X, EntityManager.Instance.Player.pos.Y - pos.Y)) + 90;
                Bullet temp = new Bullet(TextureManager.Instance.Get("bullet_blue_round"), pos, angle, 8);
                EntityManager.Instance.AddBullet(temp);

                // The count caps the pattern at 30 shots, after which Update does nothing.
                count++;
                lastShot = gameTime.TotalGameTime.TotalMilliseconds;
            }
        }
        #endregion
    }
}
