using System.Collections.Generic;
using System.IO;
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
        /// Past the logo, Start, New game and the three intro pages.
        /// </summary>
        static HalloweenScreamGameScreen NewGame(TestGame game)
        {
            game.OpenMenu();
            game.Press(Keys.Enter);
            for (int page = 0; page < 3; page++)
            {
                game.Step(1100);
                game.Press(Keys.A);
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

                game.Press(Keys.B); // Go east
                Assert.Equal("Catacomb67", screen.savegameLocation);
                game.Press(Keys.B); // Examine tools
                Assert.Equal(new List<Action> { Action.found_lockpick }, screen.actions);

                game.Press(Keys.I);
                Assert.Contains(TestGame.Texts(game.Active), text => text.Contains("A rusty lockpick"));
                game.Press(Keys.A); // closes the inventory
                Assert.Same(screen, game.Active);

                game.Press(Keys.A); // Continue, back in Catacomb67
                game.Press(Keys.B); // Examine tools, now the plain one
                Assert.Contains("The tools are mostly bent nails and screws.", TestGame.Texts(screen));
                Assert.DoesNotContain(TestGame.Texts(screen), text => text.Contains("lockpick"));
                Assert.Equal(new List<Action> { Action.found_lockpick }, screen.actions);
            }
        }

        [Fact]
        public void MapShowsTheRoomAndTheTrialPauseMenuHasNoSave()
        {
            using (TestGame game = TestGame.Start())
            {
                HalloweenScreamGameScreen screen = NewGame(game);
                game.Press(Keys.B); // Go east

                // The popup loads textures/maps/Catacomb67, the room entered.
                game.Press(Keys.M);
                Assert.IsType<HalloweenScreamMainMenuScreenMap>(game.Active);
                game.Press(Keys.B);
                Assert.Same(screen, game.Active);

                // Unpaid, the pause menu holds Resume and Exit to main menu alone.
                game.Press(Keys.Escape);
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                Assert.IsType<HalloweenScreamMainMenuScreen>(game.Active);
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
                    game.Press(Keys.B); // Go east
                    game.Press(Keys.B); // Examine tools

                    game.Press(Keys.Enter); // pause: Resume, Save game, Exit to main menu
                    game.Press(Keys.Down);
                    game.Press(Keys.Enter);
                    string file = Path.Combine(System.Environment.GetEnvironmentVariable("GAME_SAVE_DIR"), "HalloweenScream", "HalloweenScream");
                    Assert.Equal(new[] { "1", ((int)Action.found_lockpick).ToString(), "Catacomb67", "0" }, File.ReadAllLines(file));

                    game.Press(Keys.Down);
                    game.Press(Keys.Enter); // Exit to main menu
                    Assert.IsType<HalloweenScreamMainMenuScreen>(game.Active);

                    game.Press(Keys.Down); // New game, Continue game, Credits, Exit
                    game.Press(Keys.Enter);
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
