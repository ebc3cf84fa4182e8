using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    /// <summary>
    /// Opening screen: the company's name fades in, centred on black, stays a second, fades out
    /// and the screen removes itself to reveal the one beneath.
    /// </summary>
    public class CompanyLogoScreen : GameScreen
    {
        private const int stepTime = 1000;

        private EntityManager entityManager = new EntityManager();
        private Entity companyName;
        private Timer timer = new Timer(stepTime);
        private int step;

        public CompanyLogoScreen()
        {
            // The screen is not a popup, so only it is drawn; the black underlay covers the
            // whole screen.
            Texture2D texture = TextureHelper.CreateTexture(GameBase.ptr.GraphicsDevice, Resolution.Width, Resolution.Height, Color.Black);
            entityManager.Add(EntityFactory.CreateSprite("background", texture));

            companyName = EntityFactory.CreateText("company", FontType.Large, Resolution.Centre(), "MelveDor", Color.White, StringJustified.Centre);
            companyName.FadeIn(stepTime);
            entityManager.Add(companyName);
        }

        /// <summary>
        /// The timer fires on the first update and then once a step: the fade in takes the first
        /// step, the name stays for the second, fades out in the third, and the screen goes at the
        /// fourth firing.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            entityManager.Update(gameTime);

            if (timer.Update(gameTime))
            {
                if (step == 2)
                {
                    companyName.Fade(stepTime, 0.0f, InterpolateComponentOnFinish.OnFinishStop);
                }
                else if (step == 3)
                {
                    GameBase.ptr.RemoveScreen(this);
                }
                step++;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            entityManager.Draw(spriteBatch);
        }

        public override ScreenType Type()
        {
            return ScreenType.CompanyLogo;
        }
    }
}
