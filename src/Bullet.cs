/*
 * Moves an enemy shot in a straight line by a fixed per-frame step, computed once from its angle
 * and speed. It marks itself for removal when it leaves the play field with a one-texture margin,
 * or on any collision; EntityManager does the removal.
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
    class Bullet:Entity
    {
        #region INSTANCE VARIABLES
        float angle;
        double velocity;
        float deltaX, deltaY;
        #endregion

        #region CONSTRUCTORS
        public Bullet(Texture2D texture, Vector2 pos, float angle, double velocity)
            : base(texture, pos)
        {
            this._EntityName = "Bullet";
            this.angle = -1 * angle;
            this.velocity = velocity;
            // The step comes from the parameter angle in degrees, not the negated field: angle 90
            // with velocity 2 gives deltaX ≈ 0 and deltaY = 2, straight down because screen Y
            // grows downward.
            deltaX = (float)(velocity * Math.Cos(MathHelper.ToRadians(angle)));
            deltaY = (float)(velocity * Math.Sin(MathHelper.ToRadians(angle)));
        }
        #endregion

        #region FUNCTIONS
        //move, check off-screen
        public override void  Update(GameTime gameTime)
        {
            pos.X += deltaX;
            pos.Y += deltaY;
            //if off screen, delete
            if (pos.X < (-1 * texture.Width) || pos.X > 640 + texture.Width || pos.Y < (-1 * texture.Height) || pos.Y > 720 + texture.Height)
            {
                // The field is 640 by 720 in play-field coordinates, and the margin lets the
                // sprite leave view entirely before it is flagged.
                dispose = true;
            }

            base.Update(gameTime);
        }

        public override void onCollision(Entity collision)
        {
            // Contact with anything disposes the bullet; EntityManager calls this through
            // TestCollision when the bullet touches the player.
            dispose = true;
        }
        #endregion
    }
}
