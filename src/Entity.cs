/*
 * Base for every game object. It holds a centre position, a texture, a circular hit radius and a
 * disposal flag. Subclasses override Update, onCollision and onDispose. TestCollision checks
 * circle overlap and, on a hit, calls onCollision only on the entity it was invoked on. Positions
 * are in play-field coordinates, and Draw shifts them 320 pixels right onto the screen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    class Entity
    {
        #region INSTANCE VARIABLES
        protected Texture2D texture;
        public Vector2 pos;
        public float HitRadius;
        protected bool dispose;
        protected String _EntityName;
        /// <summary>
        /// Read-only view of dispose; only subclasses set it, and EntityManager reads it to decide
        /// what to remove.
        /// </summary>
        public bool Dispose
        {
            get
            {
                return dispose;
            }
        }

        public String EntityName
        {
            get
            {
                return _EntityName;
            }
        }
        #endregion

        #region CONSTRUCTORS
        public Entity(Texture2D texture, Vector2 pos)
        {
            this._EntityName = "GenericEntity";
            this.pos = pos;
            this.texture = texture;
            this.dispose = false;
            // Half the smaller side, so a 16 by 24 texture gives radius 8; subclasses may
            // overwrite it.
            this.HitRadius = Math.Min(texture.Height, texture.Width) / 2.0f;
        }
        #endregion
        #region FUNCTIONS
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // pos is the sprite's centre; subtracting half the size gives the top-left corner that
            // SpriteBatch expects.
            Vector2 adjPos = new Vector2(pos.X - texture.Width/2, pos.Y - texture.Height / 2);
            Vector2 deltaPos = new Vector2(320, 0);
            spriteBatch.Draw(texture, adjPos + deltaPos, Color.White);
        }

        //move and handle collision
        public virtual void Update(GameTime gameTime)
        {

        }

        //check collision
        public bool TestCollision(Entity entity)
        {
            // Compares squared distance with squared summed radii: radii 8 and 4 with deltas 6 and
            // 8 give 100 < 144, a hit. Strict less-than means circles that only touch do not
            // collide.
            float deltaX = entity.pos.X - pos.X;
            float deltaY = entity.pos.Y - pos.Y;
            float totalRadius = entity.HitRadius + HitRadius;
            //if distance between pos and entity pos is less than hit radius
            if (Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2) < Math.Pow(totalRadius, 2))
            {
                // The other entity is not notified, so a caller that needs both sides to react
                // must call its onCollision too.
                onCollision(entity);
                return true;
            }
            return false;
        }

        //what happens on collision
        public virtual void onCollision(Entity collision)
        {
            
        }

        //what happens when destroyed
        public virtual void onDispose()
        {

        }
        #endregion
    }
}
