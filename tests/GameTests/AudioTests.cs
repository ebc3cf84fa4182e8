using _Core;
using Xunit;

namespace GameTests
{
    public class AudioTests
    {
        [Theory]
        [InlineData(true, "classic horror 3")]
        [InlineData(false, "")]
        public void MainMenuStartsItsTrackWhenMusicIsEnabled(bool enabled, string expected)
        {
            using TestGame game = TestGame.Start();
            game.AudioManager.MusicEnabled = enabled;

            // 3500 ms is the logo time that LogoTests needs before the main menu is active.
            game.Step(3500);

            Assert.Equal(expected, game.AudioManager.CurrentMusic);
        }

        [Fact]
        public void StoppedTrackIsClearedThenStartedAgain()
        {
            using TestGame game = TestGame.Start();
            game.Step(3500);

            game.AudioManager.UnloadContent();
            // One frame after unloading, no track is current. The next frame starts the menu track
            // again.
            game.Step(16);
            Assert.Equal(string.Empty, game.AudioManager.CurrentMusic);
            game.Step(16);
            Assert.Equal("classic horror 3", game.AudioManager.CurrentMusic);
        }
    }
}
