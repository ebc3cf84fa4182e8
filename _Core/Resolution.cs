/*
 * Maps a fixed 1280×720 virtual canvas onto the real back buffer. The constructor applies the
 * display mode and adopts whatever back buffer size the device ends up with. BeginDraw clears the
 * whole buffer, then sets a centred viewport of the virtual aspect ratio and clears it again,
 * leaving bars around it. getTransformationMatrix builds its scale from the current viewport,
 * rebuilt lazily when marked dirty, so it must be requested after ResetViewport has set that
 * viewport.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace _Core
{
    public class Resolution
    {
        public static readonly int Width = 1280;
        public static readonly int Height = 720;
        /// <summary>
        /// These halves are separate literals, so they must be changed together with Width and
        /// Height.
        /// </summary>
        public static readonly int WidthHalf = 640;
        public static readonly int HeightHalf = 360;

        public static Vector2 Centre()
        {
            return new Vector2(WidthHalf, HeightHalf);
        }

        public static Rectangle Bounds = new Rectangle(0, 0, Width, Height);
        /// <summary>
        /// Each offset is a tenth of the virtual size: 1280/10 = 128 and 720/10 = 72.
        /// </summary>
        public static readonly int SafeAreaXOffset = 128;
        public static readonly int SafeAreaYOffset = 72;

        private GraphicsDeviceManager Device;

        // actual size of window
        private int drawWidth = 853;
        private int drawHeight = 480;
        public int DrawWidth { get { return drawWidth; } }
        public int DrawHeight { get { return drawHeight; } }

        /// <summary>
        /// With drawWidth 853, 1280/853 gives about 1.5.
        /// </summary>
        public float DrawWidthScale()
        {
            return ((float)Width) / drawWidth;
        }

        public float DrawHeightScale()
        {
            return ((float)Height) / drawHeight;
        }

        // gets a transformation matrix applied to everything drawn
        // resizes the view, to allow for larger resolutions
        // all drawing occurs in terms of the virtual canvas
        private Matrix ScaleMatrix;
        private bool dirtyMatrix = true;

        // background colour
        private Color backgroundColor = Color.White;

        private bool FullScreen;

        /// <summary>
        /// Device and the draw sizes must be set before ApplyResolutionSettings, which reads them.
        /// </summary>
        public Resolution(ref GraphicsDeviceManager _device, int _drawWidth, int _drawHeight, bool _FullScreen, Color _backgroundColor)
        {
            Device = _device;
            drawWidth = _drawWidth;
            drawHeight = _drawHeight;
            dirtyMatrix = true;
            FullScreen = _FullScreen;
            ApplyResolutionSettings();
            SetBackgroundColor(_backgroundColor);
        }

        public void SetBackgroundColor(Color color)
        {
            backgroundColor = color;
        }

        public Matrix getTransformationMatrix()
        {
            if (dirtyMatrix)
            {
                RecreateScaleMatrix();
            }

            return ScaleMatrix;
        }

        private void ApplyResolutionSettings()
        {
            // FullScreen is forced true here, so the windowed branch never runs and the
            // constructor argument has no effect.
            FullScreen = true;
            // check device support
            if (!FullScreen)
            {
                if (drawWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width
                    && drawHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height)
                {
                    // If we aren't using a full screen mode, the height
                    // and width are set to the native resolution
                    Device.PreferredBackBufferWidth = drawWidth;
                    Device.PreferredBackBufferHeight = drawHeight;
                    Device.IsFullScreen = FullScreen;
                    Device.ApplyChanges();
                }
            }
            else foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                // Only an exactly matching supported mode is applied; if none matches, the device
                // keeps its current preferred size, which then becomes the draw size below.
                if (dm.Width == drawWidth && dm.Height == drawHeight)
                {
                    // If we have a full screen mode, we set the
                    // height and width to our virtual resolution
                    Device.PreferredBackBufferWidth = drawWidth;
                    Device.PreferredBackBufferHeight = drawHeight;
                    Device.IsFullScreen = FullScreen;
                    Device.ApplyChanges();
                }
            }
            // need to recreate scale matrix as screen size may have changed
            dirtyMatrix = true;

            // apply size to draw boundaries so drawing is not distorted
            drawWidth = Device.PreferredBackBufferWidth;
            drawHeight = Device.PreferredBackBufferHeight;
        }

        public void BeginDraw()
        {
            // The first Clear fills the whole buffer, including the bars; the second clears the
            // centred game area.
            FullViewport();
            Device.GraphicsDevice.Clear(backgroundColor);
            ResetViewport();
            Device.GraphicsDevice.Clear(backgroundColor);
        }

        private void RecreateScaleMatrix()
        {
            // might we want non-uniform scaling?
            dirtyMatrix = false;
            
            // Both axes use the width ratio, giving a uniform scale; this fits because
            // ResetViewport keeps the viewport at 16:9. A viewport 853 wide gives about 0.666.
            ScaleMatrix = Matrix.CreateScale(
                (float)Device.GraphicsDevice.Viewport.Width / Width,
                (float)Device.GraphicsDevice.Viewport.Width / Width,
                1f);
        }

        public void FullViewport()
        {
            Viewport v = new Viewport();
            v.X = v.Y = 0;
            v.Width = drawWidth;
            v.Height = drawHeight;
            Device.GraphicsDevice.Viewport = v;
        }

        public float getVirtualAspectRatio()
        {
            return (float)Width / Height;
        }

        public void ResetViewport()
        {
            float tAspectRatio = getVirtualAspectRatio();

            int tPreferredWidth = Device.PreferredBackBufferWidth;
            // The height is rounded from the width: for a 1024×768 buffer, 1024/1.777 + 0.5 gives
            // 576, which fits, so the viewport is 1024×576.
            int tPreferredHeight = (int)(tPreferredWidth / tAspectRatio + .5f);
            bool tChangedResolution = false;

            // If the buffer is too short, height becomes the limit: for 800×400 the width becomes
            // 400×1.777 + 0.5, or 711.
            if (tPreferredHeight > Device.PreferredBackBufferHeight)
            {
                tPreferredHeight = Device.PreferredBackBufferHeight;
                tPreferredWidth = (int)(tPreferredHeight * tAspectRatio + .5f);
                tChangedResolution = true;
            }

            Viewport tViewport = new Viewport();
            // Centres the viewport: in the 1024×768 case, Y = 384 − 288 = 96.
            tViewport.X = Device.PreferredBackBufferWidth / 2 - tPreferredWidth / 2;
            tViewport.Y = Device.PreferredBackBufferHeight / 2 - tPreferredHeight / 2;
            tViewport.Width = tPreferredWidth;
            tViewport.Height = tPreferredHeight;
            tViewport.MinDepth = 0;
            tViewport.MaxDepth = 1;

            // Only the height-limited case marks the matrix dirty here; otherwise the viewport
            // width equals the back buffer width, which within this class changes only in
            // ApplyResolutionSettings, and that already marks it dirty.
            if (tChangedResolution)
                dirtyMatrix = true;

            Device.GraphicsDevice.Viewport = tViewport;
        }
    }
}
