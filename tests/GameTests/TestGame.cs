using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using _Core;
using _Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// The game as Program.Main builds it, run one frame to initialise and load, then stepped by
    /// hand. Saves go to a folder of the test's own.
    /// </summary>
    public class TestGame : HalloweenScreamGame
    {
        public TimeSpan total = TimeSpan.Zero;

        public static TestGame Start()
        {
            string saves = Path.Combine(Path.GetTempPath(), "GameTests_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saves);
            TestGame game = new TestGame();
            game.RunOneFrame();
            return game;
        }

        /// <summary>
        /// MonoGame closes OpenAL when a game is disposed but keeps its audio marked as started,
        /// so the next game in this process would have no sound; marking it unstarted lets the
        /// next game open OpenAL again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        }

        public List<GameScreen> Screens
        {
            get { return screens; }
        }

        public GameScreen Active
        {
            get { return ActiveScreen(); }
        }

        /// <summary>
        /// Waits out the company logo and takes the main menu's Start prompt with Enter.
        /// </summary>
        public void OpenMenu()
        {
            Step(3500);
            Press(Keys.Enter);
        }

        /// <summary>
        /// The key goes down for one frame in the state the game's InputState reads, the active
        /// screen handles it, and the game runs a frame.
        /// </summary>
        public void Press(Keys key)
        {
            InputState.LastKeyboardState = new KeyboardState();
            InputState.CurrentKeyboardState = new KeyboardState(key);
            Active.HandleInput(InputState);
            Step(16);
        }

        /// <summary>
        /// The texts every entity of the screen's entity managers draws.
        /// </summary>
        public static List<string> Texts(GameScreen screen)
        {
            List<string> texts = new List<string>();
            FieldInfo str = typeof(DrawStringComponent).GetField("str", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (FieldInfo field in screen.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.GetValue(screen) is EntityManager entityManager)
                {
                    foreach (Entity entity in entityManager)
                    {
                        if (entity.ContainsKey(ComponentCommonNames.drawString))
                        {
                            texts.Add((string)str.GetValue(entity.Get(ComponentCommonNames.drawString)));
                        }
                    }
                }
            }
            return texts;
        }

        /// <summary>
        /// Runs the game's own Update for the given milliseconds, in 16 ms frames.
        /// </summary>
        public void Step(int milliseconds)
        {
            for (int elapsed = 0; elapsed < milliseconds; elapsed += 16)
            {
                TimeSpan frame = TimeSpan.FromMilliseconds(16);
                total += frame;
                Update(new GameTime(total, frame));
            }
        }
    }
}
