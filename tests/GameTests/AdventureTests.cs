using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using _Core;
using _Game;
using Xunit;
using Action = _Game.Action;

namespace GameTests
{
    /// <summary>
    /// The adventure screen reached from the main menu, played with the keys a player presses.
    /// </summary>
    public class AdventureTests
    {
        /// <summary>
        /// The key goes down for one frame in the state the game's InputState reads, the active
        /// screen handles it, and the game runs a frame.
        /// </summary>
        static void Press(TestGame game, Keys key)
        {
            game.InputState.LastKeyboardState = new KeyboardState();
            game.InputState.CurrentKeyboardState = new KeyboardState(key);
            game.Active.HandleInput(game.InputState);
            game.Step(16);
        }

        /// <summary>
        /// The texts every entity of the screen draws.
        /// </summary>
        static List<string> Texts(GameScreen screen)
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
        /// Past the logo, Start, New game and the three intro pages.
        /// </summary>
        static HalloweenScreamGameScreen NewGame(TestGame game)
        {
            for (int i = 0; i < 100 && !(game.Active is HalloweenScreamMainMenuScreen); i++)
            {
                game.Step(100);
            }
            Press(game, Keys.Enter);
            Press(game, Keys.Enter);
            for (int page = 0; page < 3; page++)
            {
                game.Step(1100);
                Press(game, Keys.A);
            }
            return Assert.IsType<HalloweenScreamGameScreen>(game.Active);
        }

        [Fact]
        public void NewGame_LockpickIsTakenOnceAndCarried()
        {
            using (TestGame game = TestGame.Start())
            {
                HalloweenScreamGameScreen screen = NewGame(game);
                Assert.Equal("Catacomb57", screen.savegameLocation);

                Press(game, Keys.B); // Go east
                Assert.Equal("Catacomb67", screen.savegameLocation);
                Press(game, Keys.B); // Examine tools
                Assert.Equal(new List<Action> { Action.found_lockpick }, screen.actions);

                Press(game, Keys.I);
                Assert.Contains(Texts(game.Active), text => text.Contains("A rusty lockpick"));
                Press(game, Keys.A); // closes the inventory
                Assert.Same(screen, game.Active);

                Press(game, Keys.A); // Continue, back in Catacomb67
                Press(game, Keys.B); // Examine tools, now the plain one
                Assert.Contains("The tools are mostly bent nails and screws.", Texts(screen));
                Assert.DoesNotContain(Texts(screen), text => text.Contains("lockpick"));
                Assert.Equal(new List<Action> { Action.found_lockpick }, screen.actions);
            }
        }

        [Fact]
        public void PaidCopy_SaveThenContinue_ResumesRoomAndActions()
        {
            Guide.IsTrialMode = false;
            try
            {
                using (TestGame game = TestGame.Start())
                {
                    HalloweenScreamGameScreen screen = NewGame(game);
                    Press(game, Keys.B); // Go east
                    Press(game, Keys.B); // Examine tools

                    Press(game, Keys.Enter); // pause: Resume, Save game, Exit to main menu
                    Press(game, Keys.Down);
                    Press(game, Keys.Enter);
                    string file = Path.Combine(System.Environment.GetEnvironmentVariable("GAME_SAVE_DIR"), "HalloweenScream", "HalloweenScream");
                    Assert.Equal(new[] { "1", ((int)Action.found_lockpick).ToString(), "Catacomb67", "0" }, File.ReadAllLines(file));

                    Press(game, Keys.Down);
                    Press(game, Keys.Enter); // Exit to main menu
                    Assert.IsType<HalloweenScreamMainMenuScreen>(game.Active);

                    Press(game, Keys.Down); // New game, Continue game, Credits, Exit
                    Press(game, Keys.Enter);
                    game.Step(16);
                    HalloweenScreamGameScreen resumed = Assert.IsType<HalloweenScreamGameScreen>(game.Active);
                    Assert.NotSame(screen, resumed);
                    Assert.Equal("Catacomb67", resumed.savegameLocation);
                    Assert.Equal(new List<Action> { Action.found_lockpick }, resumed.actions);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }
    }
}
