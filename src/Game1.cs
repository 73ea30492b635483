using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        // variables created for time, audio and scoring
        SoundEffect soundEffect;
        SoundEffect oopsEffect;
        SpriteFont scoreFont;

        // variables to create the ball
        Texture2D round_face;
        Texture2D surprised_round_face;
        Texture2D texture;

        // variables to control balls movement, position and speed. 
        Vector2 xy = new Vector2();
        /// <summary>
        /// Velocities are in pixels per frame and added without time scaling; only gravity is
        /// scaled by elapsed seconds. For example, a 1/60 s frame adds about 0.167 to yVelocity.
        /// </summary>
        double xVelocity = 10, yVelocity = 0, yAccelaration = 10;

        // prevents bloating the score.
        bool wasHit = false;

        // keeps track of the score
        int score = 0;
        int winningScore = 3;

        public Game1()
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
            // base.Initialize runs LoadContent, so content is loaded before the first Update.
            base.Initialize();

            // ensures the mouse is visible for hitting the ball
            IsMouseVisible = true;
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // loads the fonts so they can be displayed on the screen
            scoreFont = Content.Load<SpriteFont>("fonts\\Arial");

            // loads the auido files so they can played
            soundEffect = Content.Load<SoundEffect>("audio\\doing");
            oopsEffect = Content.Load<SoundEffect>("audio\\oops");

            // creates the ball and its skins
            round_face = Content.Load<Texture2D>("images\\round_face");
            surprised_round_face = Content.Load<Texture2D>("images\\surprised_round_face");
            // Update reads texture.Width on its first frame, so a texture must be assigned here.
            texture = round_face;

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
                

            // controls the exit functionality for xbox
            if (gamePadState.Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // gathers the amount of seconds each frame has passed.
            double SecondsPassed = gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0;

            // establishes the size of the grid the ball is bouncing in
            double W = Window.ClientBounds.Width;
            // Bounds are read every frame, so resizing the window moves the walls.
            double H = Window.ClientBounds.Height;

            // get the playerss mouse position
            MouseState mouseState = Mouse.GetState();

            // make the frame size tinier and centers it.
            double frameSize = (texture.Width / 2);

            // check to determine if the mouse hit the disk
            bool hit = hitDisk(xy.X + frameSize, xy.Y + frameSize, frameSize, mouseState.X, mouseState.Y);

            // checks to see if the mouse hits the disk
            if (hit)
            {
                // checks that it hasnt been hit prior and that your score is not maxed out
                if (!wasHit && score < winningScore)
                {
                    // once hit, check if the player earns any points
                    if (texture == surprised_round_face)
                        score++;
                    else
                    {
                        // While the pointer is over the disk, the movement branch is skipped, so
                        // the disk freezes in place and keeps its velocity.
                        score--;
                        // plays the opps auido if you miss
                        oopsEffect.Play();
                    }
                    // in case the score begins to go negative
                    if (score < 0)
                        score = 0;
                }
            }
            // calculate and update the position of disk
            else { 
                // updates the balls velocity
                yVelocity += yAccelaration * SecondsPassed;

                // updates the balls position
                double newX = xy.X + xVelocity;
                double newY = xy.Y + yVelocity;

                // handles the X-Axis movment and collison, reverses the direction
                // when it collides with the edge of the area.
                if (newX >= W - texture.Width) {
                    xVelocity = -xVelocity;
                    // Clamping to the edge keeps the disk inside the window, so the reversed
                    // velocity is not flipped again on the next frame.
                    newX = W - texture.Width;
                    texture = round_face; 
                }
                if (newX <= 0.0) {
                    xVelocity = -xVelocity;
                    newX = 0.0;
                    texture = round_face;
                }

                // handles the Y-Axis movment and collison, reverses the direction
                // when it collides with the edge of the area.
                if (newY >= H - texture.Height) 
                { 
                    yVelocity = -yVelocity;
                    newY = H - texture.Height;
                    // The surprised face stays after the bottom bounce until a side wall resets
                    // it. The top edge leaves it unchanged.
                    texture = surprised_round_face;
                    soundEffect.Play();
                }
                if (newY <= 0.0) 
                {
                    yVelocity = -yVelocity;
                    newY = 0.0;
                }

                xy.X = (float)newX;
                xy.Y = (float)newY;
            }

            // Storing this frame's hit makes scoring edge-triggered. A point changes only on the
            // frame the pointer first enters the disk, so resting the pointer on it never repeats
            // the score.
            wasHit = hit;
            
            base.Update(gameTime);

        }

        // determines if the mouse has hit the ball
        private bool hitDisk(double x, double y, double r, double mx, double my)
        {
            // Squared distances are compared to avoid a square root. A pointer exactly on the rim
            // does not count as a hit.
            mx -= x; my -= y;
            return (mx * mx + my * my < r * r);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin();

            // Draws the ball and your score to the player.
            spriteBatch.Draw(texture, xy, Color.White);
            // The score cannot rise past winningScore because the hit guard stops changes once it
            // is reached, so the win message stays.
            spriteBatch.DrawString(scoreFont, score == winningScore ? "YOU WON!" : "Score " + score, Vector2.Zero, Color.Black);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
