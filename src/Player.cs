/*
 * Reads the keyboard and first gamepad each frame to steer a ship. Focus halves its speed. Arrow
 * keys or the left stick move it inside a fixed area. The shoot button queues paired bullets with
 * the shared entity manager, at a capped rate and in a spread that widens with power. A hit from
 * an entity named "Bullet" costs a life and marks the ship dead. Update then moves it to a respawn
 * point and revives it after three seconds, while Draw counts frames so the ship flickers in
 * between.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Danmaku
{
    // Player class
    class Player : Entity
    {
        public enum PState
        {
            NORMAL,
            FOCUSED
        }

        /// <summary>
        /// Exposes the inherited texture so bullet spawn offsets can be taken from its width and
        /// height.
        /// </summary>
        public Texture2D Sprite { get { return texture; } }

        public PState State;
        private bool isDead;
        /// <summary>
        /// Zero means the death timer has not started yet, and Update stamps it on the first dead
        /// frame.
        /// </summary>
        private double deathTime;
        /// <summary>
        /// Counts Draw calls made while dead; Update resets it on revival.
        /// </summary>
        private int deathFlicker;

        public int lives;
        public int power;
        public long score;
        private double lastShotTime;

        public Player() : base(TextureManager.Instance.Get("player"), new Vector2(0.0f))
        {
            _EntityName = "Player";
            this.lives  = 3;
            this.power  = 0;
            this.score  = 0;

            this.isDead = false;
            this.deathTime = 0;
            this.deathFlicker = 0;
            this.HitRadius = 5.0f;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState kState = Keyboard.GetState();
            GamePadState gState = GamePad.GetState(PlayerIndex.One);

            // Focusing - ACTIVE PLAYER
            if (kState.IsKeyDown(Keys.LeftShift) || gState.IsButtonDown(Buttons.A))  // Shifting, so focus
                State = PState.FOCUSED;
            else                                   
                State = PState.NORMAL;

            // Movement - ACTIVE PLAYER
            if ((kState.IsKeyDown(Keys.Up) || gState.ThumbSticks.Left.Y > 0.5f) && this.pos.Y > 0.0f) // Up was pressed
                pos.Y -= MoveSpeed();
            else if ((kState.IsKeyDown(Keys.Down) || gState.ThumbSticks.Left.Y < -0.5f) && this.pos.Y < 720.0f) // Down was pressed
                pos.Y += MoveSpeed();

            // Bounds are checked before the step, so the ship can overshoot by one step: X at 638
            // moving right at 4 ends at 642. Up beats down and left beats right when both are
            // held.
            if ((kState.IsKeyDown(Keys.Left) || gState.ThumbSticks.Left.X < -0.5f) && this.pos.X > 0.0f) // Left was pressed
                pos.X -= MoveSpeed();
            else if ((kState.IsKeyDown(Keys.Right) || gState.ThumbSticks.Left.X > 0.5f) && this.pos.X < 640.0f) // Right was pressed
                pos.X += MoveSpeed();

            // Shooting
            if(!isDead && (kState.IsKeyDown(Keys.Z) || gState.IsButtonDown(Buttons.X)))
                if ((gameTime.TotalGameTime.TotalMilliseconds - lastShotTime) >= 50.0d)
                {
                    // Scales only the outer bullets. With a 32-pixel sprite, p4 spawns 32 pixels
                    // left when normal and 3.2 pixels left when focused.
                    float offset = 1.0f;

                    if (State == PState.FOCUSED)
                        offset = 0.1f;

                    PlayerBullet p1 = new PlayerBullet(new Vector2(this.pos.X - this.Sprite.Width  / 2 , this.pos.Y + this.Sprite.Height / 4));
                    PlayerBullet p2 = new PlayerBullet(new Vector2(this.pos.X + this.Sprite.Width  / 2 , this.pos.Y + this.Sprite.Height / 4));
                    EntityManager.Instance.AddPlayerBullet(p1);
                    EntityManager.Instance.AddPlayerBullet(p2);

                    // Thresholds add up: below 20 power each volley has 2 bullets, and at 100 or
                    // more it has 7.
                    if(power >= 20)
                    {
                        PlayerBullet p3 = new PlayerBullet(this.pos);
                        EntityManager.Instance.AddPlayerBullet(p3);
                    }

                    if (power >= 50)
                    {
                        PlayerBullet p4 = new PlayerBullet(new Vector2(this.pos.X - this.Sprite.Width * offset, this.pos.Y + this.Sprite.Height / 2));
                        PlayerBullet p5 = new PlayerBullet(new Vector2(this.pos.X + this.Sprite.Width * offset, this.pos.Y + this.Sprite.Height / 2));
                        EntityManager.Instance.AddPlayerBullet(p4);
                        EntityManager.Instance.AddPlayerBullet(p5);
                    }

                    if (power >= 100)
                    {
                        PlayerBullet p6 = new PlayerBullet(new Vector2(this.pos.X - (this.Sprite.Width + this.Sprite.Width / 2) * offset, this.pos.Y + this.Sprite.Height));
                        PlayerBullet p7 = new PlayerBullet(new Vector2(this.pos.X + (this.Sprite.Width + this.Sprite.Width / 2) * offset, this.pos.Y + this.Sprite.Height));
                        EntityManager.Instance.AddPlayerBullet(p6);
                        EntityManager.Instance.AddPlayerBullet(p7);
                    }
                    // Together with the 50 ms check, this allows at most 20 volleys per second.
                    lastShotTime = gameTime.TotalGameTime.TotalMilliseconds;
                }

            // Respawn - dead player
            if(isDead && deathTime == 0)
            {
                // Runs once per death because deathTime is now nonzero. Movement input is still
                // read while dead, so the ship can move away from this point.
                deathTime = gameTime.TotalGameTime.TotalMilliseconds;
                this.pos = new Vector2(320.0f, 500.0f);
            }
            if (isDead && (gameTime.TotalGameTime.TotalMilliseconds - deathTime > 3000) )
            {
                deathTime = 0.0;
                deathFlicker = 0;
                isDead = false;
            }
        }
        /// <summary>
        /// While dead, the sprite is drawn only when the counter is a multiple of 5 (0, 5, 10…),
        /// giving a flicker.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Respawn - Flicker 
            if (!( isDead && (deathFlicker % 5 != 0) ))
                base.Draw(spriteBatch);

            // Incremented after the check, so the first dead frame is drawn.
            if(isDead)
                deathFlicker++;
        }

        /// <summary>
        /// Applied once per Update call, so distance per second depends on the frame rate.
        /// </summary>
        public float  MoveSpeed()
        {
            if (State == PState.FOCUSED)
                return 2.0f;
            else
                return 4.0f;
        }

        public override void onCollision(Entity collision)
        {
            // Hits are ignored while dead, so one death costs exactly one life.
            if (!isDead && ( collision.EntityName == "Bullet"))
            {
                lives--;
                isDead = true;
            }

        }
    }
}
