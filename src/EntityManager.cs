/*
 * Singleton that owns the live enemy bullets, enemies, powerup chips and player bullets, plus the
 * registered player, and steps them once per frame. Update moves each group and runs collisions,
 * collecting disposed entities into separate lists. It calls onDispose and removes them only after
 * every loop, so no list changes while it is being iterated. Player must be set before Update
 * runs. Clear empties the lists but leaves Player in place.
 */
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
    /// Manages all the gameplay entities (bullets, enemies, player)
    /// </summary>
    class EntityManager
    {
        #region INSTANCE VARIABLES
        //singleton
        static EntityManager instance;

        List<Bullet> bullets;
        List<Enemy> enemies;
        List<PowerupChip> powerups;
        List<PlayerBullet> playerBullets;
        Player player;
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Counts only the managed lists; the player is not included.
        /// </summary>
        public int EntityCount
        {
            get
            {
                return bullets.Count + enemies.Count + powerups.Count + playerBullets.Count;
            }
        }
        public int EnemyCount
        {
            get
            {
                return enemies.Count;
            }
        }
        public Player Player
        {
            get
            {
                return player;
            }
            set
            {
                player = value;
            }
        }

        #endregion 
        #region CONSTRUCTORS
        private EntityManager()
        {
            // Initial capacities only preallocate; the lists grow past them as needed.
            bullets = new List<Bullet>(1000);
            enemies = new List<Enemy>(25);
            powerups = new List<PowerupChip>(200);
            playerBullets = new List<PlayerBullet>(300);
        }

        //get instance
        public static EntityManager Instance
        {
            get
            {
                // Created on first access and reused for the life of the process.
                if (instance == null)
                {
                    instance = new EntityManager();
                }
                return instance;
            }
        }
        #endregion
        #region FUNCTIONS

        public void AddEnemy(Enemy enemy)
        {
            enemies.Add(enemy);
        }

        public void AddPowerup(PowerupChip powerup)
        {
            powerups.Add(powerup);
        }
        public void AddBullet(Bullet bullet)
        {
            bullets.Add(bullet);
        }


        public void AddPlayerBullet(PlayerBullet bullet)
        {
            playerBullets.Add(bullet);
        }
        public void Update(GameTime gameTime)
        {
            List<Bullet> bulletsToDelete = new List<Bullet>();
            
            foreach (Bullet b in bullets)
            {
                b.Update(gameTime);
                // TestCollision has already run the bullet's onCollision, disposing it, so
                // player.onCollision is called here to apply the hit to the player as well.
                if (b.TestCollision(player))
                {
                    player.onCollision(b);
                }
                // Checked after both the move and the collision, so a bullet that left the field
                // or hit the player goes in the same frame.
                if (b.Dispose) bulletsToDelete.Add(b);

            }

            List<PlayerBullet> pbulletsToDelete = new List<PlayerBullet>();
            foreach (PlayerBullet b in playerBullets)
            {
                b.Update(gameTime);
            }
            List<Enemy> enemiesToDelete = new List<Enemy>();
            foreach (Enemy e in enemies)
            {
                // The enemy's pattern may add bullets here; the bullet loop has already finished,
                // so this is safe, and new bullets first move next frame.
                e.Update(gameTime);
                foreach (PlayerBullet pb in playerBullets)
                {
                    // TestCollision already runs the enemy's own onCollision, so each hit costs it
                    // one health, and the bullet is then disposed. A player bullet disposed this
                    // frame is skipped, so it hits no later enemy in the same loop.
                    if (!pb.Dispose && e.TestCollision(pb)) pb.onCollision(e);
                }
                // An enemy killed by a hit this frame still ran its pattern above, so it can fire
                // once more before removal.
                if (e.Dispose) enemiesToDelete.Add(e);
            }
            // Player bullets are collected after the enemy loop, so a bullet that hit leaves this
            // frame and cannot hit again on the next.
            foreach (PlayerBullet b in playerBullets)
                if (b.Dispose) pbulletsToDelete.Add(b);

            List<PowerupChip> pusToDelete = new List<PowerupChip>();
            foreach (PowerupChip p in powerups)
            {
                p.Update(gameTime);
                // Only the chip's own onCollision runs, which disposes it and credits the player;
                // the player's onCollision is not called for chips.
                p.TestCollision(player);
                if (p.Dispose) pusToDelete.Add(p);
            }

            // onDispose runs before Remove in each group. Chips that enemies spawn in onDispose
            // are added after the powerup loop has finished, so they first update next frame.
            foreach (Bullet bulletToDelete in bulletsToDelete)
            {
                bulletToDelete.onDispose();
                bullets.Remove(bulletToDelete);
            }

            foreach (PlayerBullet bulletToDelete in pbulletsToDelete)
            {
                bulletToDelete.onDispose();
                playerBullets.Remove(bulletToDelete);
            }

            foreach (Enemy enemyToDelete in enemiesToDelete)
            {
                enemyToDelete.onDispose();
                enemies.Remove(enemyToDelete);
            }
            foreach (PowerupChip temp in pusToDelete)
            {
                temp.onDispose();
                powerups.Remove(temp);
            }

        }

        /// <summary>
        /// Groups are drawn in this order, so enemy bullets end up above enemies and chips; the
        /// player is drawn separately by the caller.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            //draw the bullets
            foreach (Enemy e in enemies)
            {
                e.Draw(spriteBatch);
            }

            foreach (PlayerBullet b in playerBullets)
            {
                b.Draw(spriteBatch);
            }

            foreach (PowerupChip b in powerups)
            {
                b.Draw(spriteBatch);
            }

            foreach (Bullet b in bullets)
            {
                b.Draw(spriteBatch);
            }

        }

        //reset everything
        public void Clear()
        {
            // Player is left untouched, so the caller sets the new player around this call.
            bullets.Clear();
            enemies.Clear();
            powerups.Clear();
            playerBullets.Clear();
        }
        #endregion
    }
}
