/*
 * A stationary shooter that hands firing to its BulletPattern on every Update. It loses one health
 * per collision and is disposed at zero or below. When EntityManager removes it, onDispose
 * scatters five powerup chips around it and pays the player 100 points per point of starting
 * health.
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
    class Enemy : Entity
    {
        #region INSTANCE VARIABLES
        int orig_health;
        int health;

        Random rand;

        BulletPattern pattern;
        #endregion
        #region CONSTRUCTORS
        public Enemy(Texture2D texture, Vector2 pos):base (texture, pos)
        {
            this.rand = new Random();
            this.health = this.orig_health = 20;
            this.pattern = new BulletPattern(pos);
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so rand is created and the default pattern
        /// is then replaced; orig_health keeps the starting value for the score.
        /// </summary>
        public Enemy(Texture2D texture, Vector2 pos, int health, BulletPattern pattern) : this(texture, pos)
        {
            orig_health = this.health = health;
            this.pattern = pattern;
        }
        #endregion

        #region FUNCTIONS
        public override void onCollision(Entity collision)
        {
            //lose health, die when low enough
            health--;
            // Uses <= rather than ==, so extra hits in the same frame still leave it disposed.
            if(health <= 0) dispose = true;
        }

        public override void Update(GameTime gameTime)
        {
            //control what it shoots, often random.
            pattern.Update(gameTime);
            base.Update(gameTime);
        }

        public override void onDispose()
        {
            //spawn powerup chips
            int i;
            Vector2 spawnpos;
            PowerupChip temp;
            for (i = 0; i < 5; i++)
            {
                // Each chip lands up to one texture width and height away in either direction; the
                // upper bound is exclusive.
                spawnpos = new Vector2(pos.X + rand.Next(-1 * texture.Width, texture.Width), pos.Y + rand.Next(-1 * texture.Height, texture.Height));
                temp = new PowerupChip(spawnpos);
                EntityManager.Instance.AddPowerup(temp);
            }

            // Scored from starting health, not remaining health: an enemy spawned with 40 health
            // pays 4000.
            EntityManager.Instance.Player.score += (100 * orig_health);
        }
        #endregion
    }
}
