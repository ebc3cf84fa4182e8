using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    /// <summary>
    /// Base game: owns the managers and a stack of screens and drives them each frame. Derived
    /// games override the virtual hooks for settings, fonts, textures, colours and storage name.
    /// </summary>
    public class GameBase : Game
    {
        // GraphicsDeviceManager is a helper class, it talks to the drivers for us
        private GraphicsDeviceManager graphics;
        private Resolution resolution;
        private InputState inputState;
        private AudioManager audioManager = new AudioManager();
        private Primitive primitive;
        private FontManager fontManager;
        private TextureManager textureManager;
        private Database database = new Database();
        private Storage storage;
        private Rand rand = new Rand();
        private BloomManager bloomManager;

        /// <summary>
        /// Set in the constructor so states and helpers can reach managers globally; only one
        /// instance is expected to exist.
        /// </summary>
        public static GameBase ptr;
        
        public Resolution Resolution
        {
            get { return resolution; }
        }
        public InputState InputState
        {
            get { return inputState; }
        }
        public AudioManager AudioManager
        {
            get { return audioManager; }
        }
        public Primitive Primitive
        {
            get { return primitive; }
        }
        public FontManager FontManager
        {
            get { return fontManager; }
        }
        public TextureManager TextureManager
        {
            get { return textureManager; }
        }
        public Database Database
        {
            get { return database; }
        }
        public MapManager MapManager
        {
            get;
            set;
        }
        public Storage Storage
        {
            get { return storage; }
        }

        public Rand Rand
        {
            get { return rand; }
        }

        public BloomManager BloomManager
        {
            get { return bloomManager; }
        }

        Texture2D dummyTexture;

        protected bool drawSafeArea; // Enables drawing of the safe area border.
        private Color safeAreaColor = Color.Magenta * 0.25f; // Set the safe area border color.


        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        // Maintain a stack of screens. Only the top screen on the stack receives update, draw, and input
        // calls. Screens lower down the stack are hidden by screens higher up the stack.
        // If one screen wants to communicate with another screen through the Push. Pop, etc ... calls,
        // that screen must have a higher index value in this list.
        protected List<GameScreen> screens = new List<GameScreen>();


        SpriteBatch spriteBatch;

        
        bool isInitialized;

        public GameBase()
        {
            ptr = this;
            // Runs before any manager is created, so overrides can set static settings that
            // construction reads, such as the resolution.
            initGameSettings();
            
            // load the content root folder, the reason this is being done here is so we can access our fonts while creating the GraphicsDeviceManager instance (necessary probably only when developing)
            Content.RootDirectory = "Content";
            // create managers that are used while we initialize our GraphicsDeviceManager
            fontManager = new FontManager(Content);
            textureManager = new TextureManager(Content);
            // Initializes the graphics device and sets its properties
            graphics = new GraphicsDeviceManager(this);
            // MonoGame asks a new device for 32 samples when multisampling is preferred, which
            // displays offering fewer (Xvfb offers 4) refuse, so the window is never created.
            graphics.PreferMultiSampling = false;

            resolution = new Resolution(ref graphics, _Core.Resolution.Width, _Core.Resolution.Height, true, Color.Black);
            bloomManager = new BloomManager(this);

            // Input gets the draw scale so mouse coordinates can be mapped to the virtual
            // resolution; the Resolution must already exist here.
            inputState = new InputState(Temp.Vector2(this.Resolution.DrawWidthScale(), this.Resolution.DrawHeightScale()));
            
            IsMouseVisible = true;

            // Called virtually from the constructor, so an override runs before the derived
            // constructor body has executed.
            storage = new Storage(storageContainerName());

            Components.Add(new GamerServicesComponent(this));
            
        }



        public virtual string storageContainerName()
        {
            return "temp";
        }

        protected virtual void initGameSettings()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize, so screens removed before this point skip UnloadContent.
            isInitialized = true;
            Storage.Initialize(this);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            bloomManager.LoadContent(Content);
            
            LoadFonts();
            LoadTextures();
            
            // Needs a texture loaded by TextureManager, so it must come after LoadTextures.
            primitive = new Primitive(this.TextureManager.Get("textures/Debug/DrawLine"));
            
            audioManager.LoadContent();
        }
        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
            bloomManager.UnloadContent();
            audioManager.UnloadContent();
        }

        public virtual void HandleInput(InputState input)
        {
            
        }

        protected GameScreen ActiveScreen()
        {
            // peek is non-destructive means return the last element in the collection
            if (screens.Count == 0)
            {
                return null;
            }
            return screens[screens.Count - 1];
        }





        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            inputState.Update(gameTime);
            

            // clear the debug drawer, we will have it drawn to the screen next draw call
            primitive.ClearDebugLines();

           
            // Update the current screen
            GameScreen activeScreen = ActiveScreen();
            if (activeScreen != null)
            {
                activeScreen.Update(gameTime);
                // Update runs before HandleInput, so input acts on the state left by this frame's
                // update.
                activeScreen.HandleInput(inputState);
            }

            this.Storage.Update();
            AudioManager.Update(gameTime);
        }

        void DrawSafeArea(SpriteBatch spriteBatch)
        {
            if (drawSafeArea)
            {
                // Create a dummy texture that we use to draw our safe area border with (if we haven't created one yet).
                if (dummyTexture == null)
                {
                    // Built lazily because the graphics device is not ready when the constructor
                    // runs.
                    dummyTexture = new Texture2D(graphics.GraphicsDevice, 1, 1);
                    dummyTexture.SetData(new Color[] { Color.White });
                }

                
                // Left border
                Rectangle leftRect = Temp.Rectangle(0, 0, Resolution.SafeAreaXOffset, Resolution.Height);
                // Each draw tints the white texel with safeAreaColor.
                spriteBatch.Draw(dummyTexture, leftRect, safeAreaColor);

                // Right border
                Rectangle rightRect = Temp.Rectangle(Resolution.Width - Resolution.SafeAreaXOffset, 0, Resolution.SafeAreaXOffset, Resolution.Height);
                spriteBatch.Draw(dummyTexture, rightRect, safeAreaColor);

                // Top border
                Rectangle topRect = Temp.Rectangle(Resolution.SafeAreaXOffset, 0, Resolution.Width - (Resolution.SafeAreaXOffset * 2), Resolution.SafeAreaYOffset);
                spriteBatch.Draw(dummyTexture, topRect, safeAreaColor);

                // Bottom border
                Rectangle bottomRect = Temp.Rectangle(Resolution.SafeAreaXOffset, Resolution.Height - Resolution.SafeAreaYOffset, Resolution.Width - (Resolution.SafeAreaXOffset * 2), Resolution.SafeAreaYOffset);
                spriteBatch.Draw(dummyTexture, bottomRect, safeAreaColor);

                
            }
        }


        protected override void Draw(GameTime gameTime)
        {
            // Everything up to bloomManager.Draw goes into the bloom pass, including debug lines
            // and the safe area.
            bloomManager.BeginDraw();

            GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.ClearOptions.Target, Color.White, 0, 0);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            if (screens.Count > 0)
            {
                // if we have more than 1 screen and the current screen is a popup, draw the previous screen first because we can see through the popup
                if (screens.Count > 1 && ActiveScreen().IsPopup())
                {
                    screens[screens.Count - 2].Draw(spriteBatch);
                }
                ActiveScreen().Draw(spriteBatch);
            }

            primitive.Draw(spriteBatch);
            DrawSafeArea(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);

            bloomManager.Draw(spriteBatch, gameTime);
            
        }

        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            // Content loads before the screen is pushed, so OnEnter runs with the screen already
            // on top.
            screen.LoadContent();
            screens.Add(screen);
            screen.OnEnter();
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }
            // OnEnter is called again on the new top screen even if the removed one was not on
            // top.
            screens.Remove(screen);

            // revert to last screen
            if (screens.Count > 0)
            {
                ActiveScreen().OnEnter();
            }
        }

        protected virtual void LoadFonts()
        {
        }

        protected virtual void LoadTextures()
        {
        }

        public virtual Color GetUiColor(UiColor color)
        {
            return Color.Black;
        }
        public virtual string GetFontString(FontType font)
        {
            return "fonts/FontSmall";
        }
    }
}
