using Microsoft.Xna.Framework.Input;
using _Core;
using _Game;
using Xunit;

namespace GameTests
{
    public class InputTests
    {
        [Fact]
        public void KeysStandForStartAndA()
        {
            using TestGame game = TestGame.Start();
            game.Step(3500);

            game.Press(Keys.Enter);
            game.Press(Keys.A);

            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }

        [Theory]
        [InlineData(Keys.Up)]
        [InlineData(Keys.Down)]
        public void UpAndDownSkipTheDisabledPurchase(Keys key)
        {
            using TestGame game = TestGame.Start();
            game.OpenMenu();

            // New game, Purchase (disabled), Credits, Exit: three moves come round to New game
            // only when Purchase is stepped over.
            game.Press(key);
            game.Press(key);
            game.Press(key);
            game.Press(Keys.Enter);

            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }
    }
}
