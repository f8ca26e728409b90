using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Danmaku
{
    /// <summary>
    /// Owns the title and gameplay states. The window is 1280x720, and the playfield is 640 pixels
    /// wide, drawn from X 320.
    /// </summary>
    public class Game : Microsoft.Xna.Framework.Game
    {
        #region INSTANCE VARIABLES
        private enum State { TITLESCREEN, GAMEPLAY };

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public Rectangle fieldBound;

        BackgroundScroller background;
        EntityManager entityManager;

        Player player;
        Spawner spawner;

        SpriteFont general;

        State state;
        KeyboardState previous;
        bool isCountdown;
        int countDown;
        double countDownTimer;
        bool isGameOver;
        long lastScore;

        #endregion INSTANCE VARIABLES

        //initialize all the basic crap
        #region INITIALIZATION
        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            Window.Title = "daZe: Trials";
            // The back buffer size is applied before base.Initialize, which runs LoadContent, so
            // BackgroundScroller is built from the 720 pixel viewport height.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            graphics.ApplyChanges();
            base.Initialize();
            entityManager = EntityManager.Instance;

        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            TextureManager.Instance.Add("error", Content.Load<Texture2D>("error"));
            TextureManager.Instance.Add("controls", Content.Load<Texture2D>("Controls"));
            TextureManager.Instance.Add("titlescreen", Content.Load<Texture2D>("title_screen"));
            TextureManager.Instance.Add("player", Content.Load<Texture2D>("player"));
            TextureManager.Instance.Add("interface", Content.Load<Texture2D>("wideui"));
            TextureManager.Instance.Add("background", Content.Load<Texture2D>("bg-grid"));
            TextureManager.Instance.Add("playerShot", Content.Load<Texture2D>("player-shot3"));
            TextureManager.Instance.Add("enemy01", Content.Load<Texture2D>("easy-npc"));
            TextureManager.Instance.Add("powerup", Content.Load<Texture2D>("powerup"));
            TextureManager.Instance.Add("bullet_blue_round", Content.Load<Texture2D>("bullet_blue_round"));
            TextureManager.Instance.Add("bullet_red", Content.Load<Texture2D>("bullet_red"));

            general = Content.Load<SpriteFont>("GeneralFont");
            //initialize the background scroller
            background = new BackgroundScroller(graphics.GraphicsDevice, TextureManager.Instance.Get("background"));

            // This builds a first world while the title screen shows, so Player, the spawner and
            // the manager are never null. The real round starts when the countdown finishes.
            InitNewGame();
            state = State.TITLESCREEN;
            isGameOver = false;
        }

        public void InitNewGame()
        {
            //initialize the player, and player gameplaystate (for hitbox)
            player = new Player();
            player.pos = new Vector2(320, 500);
            // The player is registered before Clear, so patterns that aim at
            // EntityManager.Instance.Player always find one.
            player.State = Player.PState.NORMAL;
            isCountdown = false;
            //register the player with the game engine, so it knows to keep track of the player.
            EntityManager.Instance.Player = player;
            EntityManager.Instance.Clear();
            // Spawner's constructor adds its opening wave at once, so it has to run after Clear or
            // that wave would be wiped.
            spawner = new Spawner();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        #endregion INITIALIZATION

        #region UPDATE

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            KeyboardState current = Keyboard.GetState();
            if (current.IsKeyDown(Keys.Escape))
                this.Exit();

            //toggle fullscreen
            current = Keyboard.GetState();
            // Only the frame that F goes down in toggles, so holding F toggles fullscreen once.
            if (current.IsKeyDown(Keys.F) && previous.IsKeyUp(Keys.F))
                graphics.ToggleFullScreen();
            previous = current;



            //when game is in title screen mode, update the title screen
            if (state == State.TITLESCREEN)
            {
                current = Keyboard.GetState();
                if (current.IsKeyDown(Keys.X) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.X))
                {
                    //commence countdown
                    if (!isCountdown)
                    {
                        isCountdown = true;
                        countDown = 3;
                        countDownTimer = gameTime.TotalGameTime.TotalMilliseconds;
                    }
                }

                if (isCountdown)
                {
                    //count down 3 seconds
                    if (gameTime.TotalGameTime.TotalMilliseconds - countDownTimer > 900)
                    {
                        countDown--;
                        countDownTimer = gameTime.TotalGameTime.TotalMilliseconds;
                    }
                    // InitNewGame runs again so every round starts with a fresh player, a fresh
                    // spawner and empty lists.
                    if (countDown == 0)
                    {
                        state = State.GAMEPLAY;
                        isCountdown = false;
                        InitNewGame();
                    }
                }
            }
            //if we're playing gameplay, update the gameplay
            else if (state == State.GAMEPLAY)
            {
                //Get player input and possibly shoot
                player.Update(gameTime);

                //Spawn new enemies at a certain rate, using random mechanisms
                spawner.Update(gameTime);

                //update the entity manager, which handles bullets, enemies, and collision
                entityManager.Update(gameTime);
                
                //check for lose condition
                if (player.lives < 0)
                {
                   state = State.TITLESCREEN;
                   isGameOver = true;
                   // The score is copied because the next InitNewGame replaces the player.
                   lastScore = player.score;
                }
            }
            base.Update(gameTime);
        }
        #endregion UPDATE
        #region DRAWING
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            //draw the background scrolling animation
            background.Draw(spriteBatch);

            //If title screen
            if (state == State.TITLESCREEN)
            {
                spriteBatch.Draw(TextureManager.Instance.Get("interface"), new Vector2(0), Color.White);
                // The title image uses playfield coordinates, so it is shifted by toScreen, unlike
                // the interface overlay.
                spriteBatch.Draw(TextureManager.Instance.Get("titlescreen"), toScreen(new Vector2(20, 60)), Color.White);
                spriteBatch.Draw(TextureManager.Instance.Get("controls"), new Vector2(20, 20), Color.White);
                
                //render game over
                if (isGameOver)
                {
                    spriteBatch.DrawString(general, "GAME OVER", new Vector2(520, 365), Color.Red);
                    spriteBatch.DrawString(general, "SCORE: " + lastScore, new Vector2(685, 365), Color.Red);
                }
                if (isCountdown)
                {
                    spriteBatch.DrawString(general, ""+countDown, new Vector2(640, 480), Color.White);
                }
            }
            else if(state == State.GAMEPLAY)
            {
                //Draw gameplay. background, player, bullets, enemies, interface, hitboxes
                entityManager.Draw(spriteBatch);
                // The player is drawn after the entities and before the interface, so the overlay
                // covers anything outside the playfield.
                player.Draw(spriteBatch);

                //interface. score, power, hitboxes

                spriteBatch.Draw(TextureManager.Instance.Get("interface"), new Vector2(0), Color.White);
                spriteBatch.DrawString(general, "Score: "+player.score, new Vector2(graphics.GraphicsDevice.Viewport.Width-300, 60), Color.White);
                spriteBatch.DrawString(general, "Lives: "+player.lives, new Vector2(graphics.GraphicsDevice.Viewport.Width - 300, 80), Color.White);
                spriteBatch.DrawString(general, "Player Power: "+player.power, new Vector2(graphics.GraphicsDevice.Viewport.Width - 300, 100), Color.White);
                spriteBatch.DrawString(general, "Entities: " + EntityManager.Instance.EntityCount, new Vector2(graphics.GraphicsDevice.Viewport.Width - 300, 120), Color.White);
            }

            spriteBatch.End();

            // This runs the components' update a second time in every frame, from Draw.
            base.Update(gameTime);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Converts playfield coordinates to screen coordinates by adding the 320 pixel left
        /// margin.
        /// </summary>
        public static Vector2 toScreen(Vector2 input)
        {
            Vector2 deltaPos = new Vector2(320, 0);
            return input + deltaPos;
        }
        #endregion DRAWING
    }
}
