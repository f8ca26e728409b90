/*
 * A player shot that rises 16 pixels per Update. It is disposed once it is above the top edge by
 * its own height, or when it hits an enemy.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    class PlayerBullet:Entity
    {
        #region CONSTRUCTORS
        public PlayerBullet(Vector2 startPos):base(TextureManager.Instance.Get("playerShot"), startPos)
        {
            this._EntityName = "PlayerBullet";
            // A fixed 4 pixel radius replaces the texture-derived value, making the shot's hitbox
            // independent of its sprite.
            this.HitRadius = 4;
        }
        #endregion

        #region FUNCTIONS
        public override void Update(GameTime gameTime)
        {
            //If it goes off screen, dispose
            if (pos.Y < (-1 * texture.Height))
            {
                // The check runs before the move, so the flag is set one Update after the shot
                // crosses the threshold.
                dispose = true;
            }

            pos.Y -= 16;
        }

        //happens on collision with enemy
        public override void onCollision(Entity collision)
        {
            dispose = true;
        }
        #endregion
    }
}
