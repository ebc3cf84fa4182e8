using Microsoft.Xna.Framework.Input;
using _Core;
using Xunit;

namespace GameTests
{
    public class LogoTests
    {
        [Fact]
        public void LogoGivesWayToTheMainMenusStartPrompt()
        {
            using TestGame game = TestGame.Start();

            // After 1 s the logo is still up. By 3.5 s it has given way.
            game.Step(1000);
            Assert.Equal(ScreenType.CompanyLogo, game.Active.Type());

            game.Step(2500);
            Assert.Equal(ScreenType.MainMenu, game.Active.Type());
            // The logo is gone from the stack, not just covered.
            Assert.Single(game.Screens);

            // The Start prompt takes Enter; a menu built already would open the intro instead.
            game.InputState.CurrentKeyboardState = new KeyboardState(Keys.Enter);
            Assert.True(game.Active.HandleInput(game.InputState));
            Assert.Equal(ScreenType.MainMenu, game.Active.Type());
        }
    }
}
