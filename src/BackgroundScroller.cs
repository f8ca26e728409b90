/*
 * Scrolls a repeating background texture downward, 2 pixels per drawn frame. It draws the texture
 * twice, once at pos and once a full texture height above, so the gap left by the first copy is
 * always filled. The offset lives in pos and advances inside Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    class BackgroundScroller
    {
        #region INSTANCE VARIABLES
        int screenHeight;
        Texture2D texture;

        Vector2 pos;
        #endregion

        #region CONSTRUCTORS
        public BackgroundScroller(GraphicsDevice device, Texture2D texture)
        {
            this.texture = texture;
            this.screenHeight = device.Viewport.Height;

            // X 320 lines the texture up with the play-field offset that Entity.Draw applies; Y
            // starts at half the viewport height.
            pos = new Vector2(320, screenHeight / 2);

        }
        #endregion

        #region FUNCTIONS
        public void Draw(SpriteBatch sb)
        {
            //update pos

            pos.Y += 2;
            // Wrapping by the texture height keeps Y in [0, height); with a 256 pixel texture, 255
            // + 2 = 257 wraps to 1.
            pos.Y = pos.Y % texture.Height;

            //draw pos and pos-height, shifted
            sb.Draw(texture, pos, Color.White);
            sb.Draw(texture, pos - new Vector2(0, texture.Height), Color.White);

        }
        #endregion
    }
}
