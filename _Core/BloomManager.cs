using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    /// <summary>
    /// Renders the scene into an offscreen target, then extracts bright areas, blurs them in two
    /// passes and combines them with the scene.
    /// </summary>
    public class BloomManager
    {
        // Indicates what intermediate results should be shown onscreen.
        public enum IntermediateBuffer
        {
            PreBloom,
            BlurredHorizontally,
            BlurredBothWays,
            FinalResult,
        }

        /// <summary>
        /// Both Active and Visible must be true for BeginDraw to redirect rendering, but Draw
        /// checks only Active.
        /// </summary>
        bool Visible = true;
        BloomSettings settings = BloomSettings.PresetSettings[0];
        public bool Active { get; set; }

        
        IntermediateBuffer showBuffer = IntermediateBuffer.FinalResult;


        public BloomSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        // External usage to set the bloom states. not really a preset index
        public void SetBloom(int i)
        {
            // Index i selects preset i plus one, wrapping round; with four presets, i of 3 selects
            // preset 0.
            settingIndex = (i + 1) % BloomSettings.PresetSettings.Length;
            Settings = BloomSettings.PresetSettings[settingIndex];
            Visible = true;
        }


        public IntermediateBuffer ShowBuffer
        {
            get { return showBuffer; }
            set { showBuffer = value; }
        }

        // Effect objects.
        Effect bloomExtractEffect;
        Effect bloomCombineEffect;
        Effect gaussianBlurEffect;

        //  renderTargets
        RenderTarget2D sceneRenderTarget;
        RenderTarget2D renderTarget1;
        RenderTarget2D renderTarget2;

        Game game;

        // Index for the current setting
        int settingIndex;

        public BloomManager(Game _game)
        {
            game = _game;
            Active = false;
            settingIndex = 0;
        }

        public void LoadContent(ContentManager content)
        {
            bloomExtractEffect = content.Load<Effect>("fx/BloomExtract");
            bloomCombineEffect = content.Load<Effect>("fx/BloomCombine");
            // This effect is loaded through the game's content manager, not the one passed in.
            gaussianBlurEffect = game.Content.Load<Effect>("fx/GaussianBlur");

            // Create a texture for rendering the main scene, prior to applying bloom.
            PresentationParameters pp = game.GraphicsDevice.PresentationParameters;

            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;

            SurfaceFormat format = pp.BackBufferFormat;

            sceneRenderTarget = new RenderTarget2D(game.GraphicsDevice,
                width, height, false, format, pp.DepthStencilFormat, pp.MultiSampleCount,
                    RenderTargetUsage.DiscardContents);

            // Create two rendertargets for the bloom processing. These are half the
            // size of the back buffer, in order to minimize fillrate costs. Reducing
            // the resolution in this way doesn't hurt quality, because we are going
            // to be blurring the bloom images in any case.
            width /= 2;
            // Half size keeps the fill cost low; a 1280 by 720 back buffer gives 640 by 360 blur
            // targets.
            height /= 2;

            renderTarget1 = new RenderTarget2D(game.GraphicsDevice, width, height, false,
                                                 format, DepthFormat.None);
            // The two half-size targets are used in turn as source and destination for the blur
            // passes.
            renderTarget2 = new RenderTarget2D(game.GraphicsDevice, width, height, false,
                                                 format, DepthFormat.None);
            
        }

        public void UnloadContent()
        {
            sceneRenderTarget.Dispose();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
        }

        public void BeginDraw()
        {
            // If this does not run, the scene is drawn straight to the back buffer and Draw reads
            // a stale or empty scene target.
            if (Active && Visible)
            {
                 // Begin by rendering the scene
                 game.GraphicsDevice.SetRenderTarget(sceneRenderTarget);
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {   
            // While inactive the scene has already gone to the back buffer, so there is nothing to
            // combine.
            if (!Active)
            {
                return;
            }
            
            // Set renderstates
            game.GraphicsDevice.SamplerStates[1] = SamplerState.LinearClamp;

            // First pass: extract the bright parts of the image into renderTarget1.
            bloomExtractEffect.Parameters["BloomThreshold"].SetValue(Settings.BloomThreshold);
            DrawFullscreenQuad(spriteBatch, sceneRenderTarget, renderTarget1, bloomExtractEffect, IntermediateBuffer.PreBloom);

            // Pass 2: draw from renderTarget1 into renderTarget2, using a
            // shader to apply a horizontal gaussian blur filter.

            SetBlurEffectParameters(1.0f / renderTarget1.Width, 0);
            DrawFullscreenQuad(spriteBatch, renderTarget1, renderTarget2, gaussianBlurEffect, IntermediateBuffer.BlurredHorizontally);
            
            // Pass 3: draw from renderTarget2 back into renderTarget1, using a
            // shader to apply a vertical gaussian blur filter.

            SetBlurEffectParameters(0, 1.0f / renderTarget1.Height);
            DrawFullscreenQuad(spriteBatch, renderTarget2, renderTarget1, gaussianBlurEffect, IntermediateBuffer.BlurredBothWays);

            // Pass 4: draw both renderTarget1 and the original scene image back
            // into to the backbuffer, using a shader that combines them to
            // produce the final bloomed result.
            game.GraphicsDevice.SetRenderTarget(null);

            EffectParameterCollection parameters = bloomCombineEffect.Parameters;

            parameters["BloomIntensity"].SetValue(Settings.BloomIntensity);
            parameters["BaseIntensity"].SetValue(Settings.BaseIntensity);
            parameters["BloomSaturation"].SetValue(Settings.BloomSaturation);
            parameters["BaseSaturation"].SetValue(Settings.BaseSaturation);

            // The combine shader reads the original scene from sampler 1, which is set to linear
            // clamp above.
            game.GraphicsDevice.Textures[1] = sceneRenderTarget;
            Viewport viewport = game.GraphicsDevice.Viewport;

            DrawFullscreenQuad(spriteBatch, renderTarget1, viewport.Width, viewport.Height, bloomCombineEffect, IntermediateBuffer.FinalResult);
        }

        /// <summary>
        ///  Helper for drawing a texture into a rendertarget, using a custom shader to apply postprocessing effects.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="texture"></param>
        /// <param name="renderTarget"></param>
        /// <param name="effect"></param>
        void DrawFullscreenQuad(SpriteBatch spriteBatch, Texture2D texture, RenderTarget2D renderTarget, Effect effect, IntermediateBuffer currentBuffer)
        {
            game.GraphicsDevice.SetRenderTarget(renderTarget);

            DrawFullscreenQuad(spriteBatch, texture, renderTarget.Width, renderTarget.Height, effect, currentBuffer);
        }

        /// <summary>
        ///  Helper for drawing a texture into the current rendertarget, using a custom shader to apply postprocessing effects.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="texture"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="effect"></param>
        void DrawFullscreenQuad(SpriteBatch spriteBatch, Texture2D texture, int width, int height, Effect effect, IntermediateBuffer currentBuffer)
        {   
            // Passes after the chosen buffer draw without an effect, so that stage's result passes
            // through unchanged to the screen.
            if (showBuffer < currentBuffer)
            {
                effect = null;
            }

            // Begin a sprite batch using the specified effect.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, effect);

            // Draw the texture.
            spriteBatch.Draw(texture, Temp.Rectangle(0, 0, width, height), Color.White);

            // End the poor man's sprite batch.
            spriteBatch.End();
        }


        /// <summary>
        ///  Computes sample weightings and texture coordinate offsets  for one pass of a  separable gaussian blur filter.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        void SetBlurEffectParameters(float dx, float dy)
        {
            // Look up the sample weight and offset effect parameters.
            EffectParameter weightsParameter, offsetsParameter;

            weightsParameter = gaussianBlurEffect.Parameters["SampleWeights"];
            offsetsParameter = gaussianBlurEffect.Parameters["SampleOffsets"];

            // Look up how many samples our gaussian blur effect supports.
            int sampleCount = weightsParameter.Elements.Count;

            // Create temporary arrays for computing our filter settings.
            float[] sampleWeights = new float[sampleCount];
            Vector2[] sampleOffsets = new Vector2[sampleCount];

            // The first sample always has a zero offset.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = new Vector2(0);

            // Maintain a sum of all the weighting values.
            float totalWeights = sampleWeights[0];

            // Add pairs of additional sample taps, positioned along a line in both directions from the center.
            for (int i = 0; i < sampleCount / 2; i++)
            {
                // Store weights for the positive and negative taps.
                float weight = ComputeGaussian(i + 1);

                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;
                
                totalWeights += weight * 2;

                // To get the maximum amount of blurring from a limited number of
                // pixel shader samples, we take advantage of the bilinear filtering
                // hardware inside the texture fetch unit. If we position our texture
                // coordinates exactly halfway between two texels, the filtering unit
                // will average them for us, giving two samples for the price of one.
                // This allows us to step in units of two texels per sample, rather
                // than just one at a time. The 1.5 offset kicks things off by
                // positioning us nicely in between two texels.
                float sampleOffset = i * 2 + 1.5f;

                Vector2 delta = Temp.Vector2(dx, dy) * sampleOffset;

                // Store texture coordinate offsets for the positive and negative taps.
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // Normalize the list of sample weightings, so they will always sum to one.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                // The weights are divided by their total so the blur neither brightens nor darkens
                // the image.
                sampleWeights[i] /= totalWeights;
            }

            // Tell the effect about our new filter settings.
            weightsParameter.SetValue(sampleWeights);
            offsetsParameter.SetValue(sampleOffsets);
        }

        /// <summary>
        /// Evaluates a single point on the gaussian falloff curve.
        /// Used for setting up the blur filter weightings.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        float ComputeGaussian(float n)
        {
            float theta = Settings.BlurAmount;

            // Theta is used as both deviation and variance here, and a BlurAmount of zero gives a
            // division by zero.
            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                           Math.Exp(-(n * n) / (2 * theta * theta)));
        }
    }
}
