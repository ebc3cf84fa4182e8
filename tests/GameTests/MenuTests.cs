using System.Collections;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using _Core;
using _Game;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The main menu's Credits and Exit entries, chosen with the keys a player presses.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void CreditsStepTwoPagesThenTheMenuReturns()
        {
            using TestGame game = TestGame.Start();
            game.OpenMenu();
            game.Press(Keys.Down); // past the greyed Purchase to Credits
            game.Press(Keys.Enter);
            // Enter on Credits opens the first credits page.
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("(c) MelveDor 2012"));

            // Each A press moves on one page. The third press leaves the credits.
            game.Press(Keys.A);
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("Halloween Scream 2"));
            game.Press(Keys.A);
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("Pirates! Quest for Booty"));
            game.Press(Keys.A);
            Assert.DoesNotContain(TestGame.Texts(game.Active), text => text.StartsWith("Pirates!"));

            // The rebuilt menu highlights New game again.
            game.Press(Keys.Enter);
            // New game opens the scrolling text screen.
            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }

        [Fact]
        public void SelectionHighlightsASingleItemStopsBeforeADisabledEndAndMovesToASetIndex()
        {
            using TestGame game = TestGame.Start();
            Texture2D texture = game.Content.Load<Texture2D>("textures/ui/menu_bar");
            System.EventHandler none = delegate { };

            UIMenu single = new UIMenu(true, StringJustified.Centre, Vector2.Zero);
            Entity ok = single.Add("Ok", none, texture, FontType.Small);
            // A one-item menu highlights that item on Initialise.
            single.Initialise();
            Assert.Equal(UiState.Highlighted, ok.UiState);

            UIMenu menu = new UIMenu(false, StringJustified.Centre, Vector2.Zero);
            Entity first = menu.Add("First", none, texture, FontType.Small);
            Entity second = menu.Add("Second", none, texture, FontType.Small);
            menu.Add("Disabled", none, texture, FontType.Small).UiState = UiState.Disabled;
            menu.Initialise();
            // An empty previous state makes Down count as a new press on both calls. The second
            // press stops at index 1, because the third item is disabled.
            game.InputState.LastKeyboardState = new KeyboardState();
            game.InputState.CurrentKeyboardState = new KeyboardState(Keys.Down);
            menu.HandleInput(game.InputState);
            menu.HandleInput(game.InputState);
            Assert.Equal(1, menu.SelectionIndex());

            menu.SetSelectionIndex(0);
            // Update applies the index set above to the items' highlight states.
            menu.Update(new GameTime());
            Assert.Equal(0, menu.SelectionIndex());
            Assert.Equal(UiState.Highlighted, first.UiState);
            Assert.Equal(UiState.Unhighlighted, second.UiState);
        }

        [Fact]
        public void DrawingTheMainMenuLeavesNoGraphicsResourceBehind()
        {
            using TestGame game = TestGame.Start();
            game.OpenMenu();
            // MonoGame keeps the device's live graphics resources in this private list.
            IList resources = (IList)typeof(GraphicsDevice).GetField("_resources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.GraphicsDevice);
            // The first frame may create resources that last, so the count is taken after it.
            game.RunOneFrame();
            int count = resources.Count;

            for (int frame = 0; frame < 5; frame++)
            {
                game.RunOneFrame();
            }

            // Later frames must release whatever they create, leaving the count unchanged.
            Assert.Equal(count, resources.Count);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            using TestGame game = TestGame.Start();
            game.OpenMenu();
            game.Press(Keys.Up); // from New game round to Exit
            game.Press(Keys.Enter);

            // Game.Exit sets this private flag, so the test can check it without the program
            // ending.
            Assert.True((bool)typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game));
        }
    }
}
