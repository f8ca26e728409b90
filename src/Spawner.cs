/*
 * Feeds enemies into EntityManager. The constructor adds an opening wave of sixteen aimed-fire
 * enemies in two columns. After that, Update rolls at most once per second, while fewer than six
 * enemies exist, and one time in four adds a single spiral or burst enemy at a random spot.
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
   class Spawner
    {
        Random rand;
        double lastSpawn;
        public Spawner()
        {
            rand = new Random();
            lastSpawn = 0;

            // The wave is added during construction, so EntityManager should be cleared before a
            // Spawner is created.
            spawnDeath();
        }

        public void Update(GameTime gameTime)
        {
            // lastSpawn starts at 0 while game time keeps counting from launch, so the first roll
            // can happen on the first Update.
            double elapsedTimeSinceLastSpawn = gameTime.TotalGameTime.TotalMilliseconds - lastSpawn;
            if (elapsedTimeSinceLastSpawn > 1000 && EntityManager.Instance.EnemyCount < 6)
            {
                // Next(0, 4) yields 0 to 3 and only 3 passes, so a quarter of rolls spawn;
                // lastSpawn resets either way, so a failed roll waits another second.
                int choice = rand.Next(0, 4);
                if (choice > 2)
                {
                    // Next(0, 2) yields 0 or 1, an even split between spiral and burst.
                    int random = rand.Next(0, 2);
                    if (random == 0) spawnSpiral();
                    else spawnBurst();
                }

                lastSpawn = gameTime.TotalGameTime.TotalMilliseconds;
            }
        }

        private void spawnSpiral()
        {
            // Exclusive upper bounds give x in 40–599 and y in 32–479, inside the 640 pixel wide
            // field; health is 10 to 79.
            Vector2 pos = new Vector2(rand.Next(40, 600), rand.Next(32, 480));
            Enemy temp = new Enemy(TextureManager.Instance.Get("enemy01"), pos, rand.Next(10, 80), new SpiralPattern(pos));
            EntityManager.Instance.AddEnemy(temp);
        }

        private void spawnBurst()
        {
            Vector2 pos = new Vector2(rand.Next(40, 600), rand.Next(32, 480));
            Enemy temp = new Enemy(TextureManager.Instance.Get("enemy01"), pos, rand.Next(10, 80), new BurstPattern(pos));
            EntityManager.Instance.AddEnemy(temp);
        }

        private void spawnDeath()
        {
            int i;
            Vector2 pos;
            Enemy temp;
            for (i = 0; i < 8; i++)
            {
                // Y runs 320, 288, …, 96 for i = 0 to 7, a column 32 pixels apart at x 100; the
                // second loop mirrors it at x 540.
                pos = new Vector2(100, 320 - i * 32);
                temp = new Enemy(TextureManager.Instance.Get("enemy01"), pos, 10, new TargettedPattern(pos));
                EntityManager.Instance.AddEnemy(temp);
            }
            for (i = 0; i < 8; i++)
            {
                pos = new Vector2(540, 320 - i * 32);
                temp = new Enemy(TextureManager.Instance.Get("enemy01"), pos, 10, new TargettedPattern(pos));
                EntityManager.Instance.AddEnemy(temp);
            }
        }


    }
}
