/*
 * Base for bullet patterns: it stores a position for subclasses and gives an empty, overridable
 * Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Danmaku
{
    class BulletPattern
    {

        protected Vector2 pos;

        public BulletPattern(Vector2 pos)
        {
            this.pos = pos;
        }

        public virtual void Update(GameTime gameTime) { }



    }
}
