/*
 * A chip dropped by defeated enemies that falls 2 pixels per Update. It is disposed below the
 * bottom edge. When it touches the player, it raises power by one and adds a score that is larger
 * the higher up it is collected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    class PowerupChip : Entity
    {
        #region INSTANCE VARIABLES

        #endregion

        #region CONSTRUCTORS
        public PowerupChip(Vector2 pos)
            : base(TextureManager.Instance.Get("powerup"), pos)
        {
            // A 24 pixel radius gives a pickup area larger than the texture-derived default would
            // be.
            HitRadius = 24;
        }
        #endregion

        #region FUNCTIONS
        public override void Update(GameTime gameTime)
        {
            //fall down
            pos.Y += 2;

            //if off screen, delete
            if(pos.Y > 720 + texture.Height )
            {
                // The bottom edge is 720 plus the chip's height, so it falls fully out of view
                // first.
                dispose = true;
            }


            base.Update(gameTime);
        }

        public override void onCollision(Entity collision)
        {
            dispose = true;
            EntityManager.Instance.Player.power++;
            // Pays 5 × (720 − y): collected at y = 600 gives 600 points, and at y = 700 only 100.
            EntityManager.Instance.Player.score += (long)(5 * (720 - pos.Y));
            base.onCollision(collision);
        }
        #endregion
    }
}
