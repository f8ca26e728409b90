using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Danmaku
{
    /// <summary>
    /// Manages all the resources in the game for reuse. Singleton Design Pattern
    /// </summary>
    class TextureManager
    {

        #region INSTANCE VARIABLES
        private Dictionary<string, Texture2D> textures;

        //singleton
        static TextureManager instance;

        /// <summary>
        /// Created on first use, without locking, so it is meant for a single thread.
        /// </summary>
        public static TextureManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new TextureManager();

                return instance;
            }
        }

        #endregion INSTANCE VARIABLES

        #region FUNCTIONS

        private TextureManager()
        {
            textures = new Dictionary<string, Texture2D>();
        }

        //abstraction for Dictionary.Add
        public void Add(string name, Texture2D texture)
        {
            // Dictionary.Add throws on a duplicate name, so each texture name can be registered
            // only once.
            textures.Add(name, texture);
        }

        //get the texture by name, or the error texture if there is none
        public Texture2D Get(string name)
        {
            // An unknown name falls back to the "error" texture, so "error" must be added first;
            // until then any miss throws KeyNotFoundException.
            if (textures.ContainsKey(name))
            {
                return textures[name];
            }
            return textures["error"];
        }


        #endregion FUNCTIONS
    }
}
