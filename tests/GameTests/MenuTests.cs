using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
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
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("(c) MelveDor 2012"));

            game.Press(Keys.A);
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("Halloween Scream 2"));
            game.Press(Keys.A);
            Assert.Contains(TestGame.Texts(game.Active), text => text.StartsWith("Pirates! Quest for Booty"));
            game.Press(Keys.A);
            Assert.DoesNotContain(TestGame.Texts(game.Active), text => text.StartsWith("Pirates!"));

            // The rebuilt menu highlights New game again.
            game.Press(Keys.Enter);
            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            using TestGame game = TestGame.Start();
            game.OpenMenu();
            game.Press(Keys.Up); // from New game round to Exit
            game.Press(Keys.Enter);

            Assert.True((bool)typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game));
        }
    }
}
