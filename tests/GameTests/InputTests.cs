using Microsoft.Xna.Framework.Input;
using _Core;
using _Game;
using Xunit;

namespace GameTests
{
    public class InputTests
    {
        /// <summary>
        /// Presses a key on the keyboard fields alone and hands the input to the active screen.
        /// </summary>
        static void Press(TestGame game, Keys key)
        {
            game.InputState.LastKeyboardState = new KeyboardState();
            game.InputState.CurrentKeyboardState = new KeyboardState(key);
            game.Active.HandleInput(game.InputState);
        }

        [Fact]
        public void KeysStandForStartAndA()
        {
            using TestGame game = TestGame.Start();
            game.Step(3500);

            Press(game, Keys.Enter);
            Press(game, Keys.A);

            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }

        [Theory]
        [InlineData(Keys.Up)]
        [InlineData(Keys.Down)]
        public void UpAndDownSkipTheDisabledPurchase(Keys key)
        {
            using TestGame game = TestGame.Start();
            game.Step(3500);
            Press(game, Keys.Enter);

            // New game, Purchase (disabled), Credits, Exit: three moves come round to New game
            // only when Purchase is stepped over.
            Press(game, key);
            Press(game, key);
            Press(game, key);
            Press(game, Keys.Enter);

            Assert.IsType<HalloweenScreamScrollingTextScreen>(game.Active);
        }
    }
}
