/*
 * Static helpers that turn controller buttons and UI states into draw data: a texture name for an
 * on-screen button prompt and a text color for a menu item. Each method is a single switch over
 * its argument and keeps no state, so calls need no order or setup.
 */
namespace _Core {

    /// <summary>
    /// UIHelper has no fields; both methods are static and are called without an instance.
    /// </summary>
    public class UIHelper {
        /// <summary>
        /// Maps a controller button to the texture showing it. All four D-pad directions share one
        /// image, and an unlisted button gives an empty name.
        /// </summary>
        public static string ButtonToTextureName(Microsoft.Xna.Framework.Input.Buttons button) {
            // Buttons is a flags enum, so a combined value such as A | B matches no single case
            // and falls out of the switch to the empty name.
            switch (button) {
                case Microsoft.Xna.Framework.Input.Buttons.A:
                    return "xboxControllerButtonA";
                case Microsoft.Xna.Framework.Input.Buttons.B:
                    return "xboxControllerButtonB";
                case Microsoft.Xna.Framework.Input.Buttons.X:
                    return "xboxControllerButtonX";
                case Microsoft.Xna.Framework.Input.Buttons.Y:
                    return "xboxControllerButtonY";
                case Microsoft.Xna.Framework.Input.Buttons.BigButton:
                    return "xboxControllerGuide";
                case Microsoft.Xna.Framework.Input.Buttons.DPadDown:
                case Microsoft.Xna.Framework.Input.Buttons.DPadUp:
                case Microsoft.Xna.Framework.Input.Buttons.DPadRight:
                case Microsoft.Xna.Framework.Input.Buttons.DPadLeft:
                    return "xboxControllerDPad";
                case Microsoft.Xna.Framework.Input.Buttons.LeftShoulder:
                    return "xboxControllerLeftShoulder";
                case Microsoft.Xna.Framework.Input.Buttons.LeftStick:
                    return "xboxControllerLeftThumbstick";
                case Microsoft.Xna.Framework.Input.Buttons.LeftTrigger:
                    return "xboxControllerLeftTrigger";
                case Microsoft.Xna.Framework.Input.Buttons.RightShoulder:
                    return "xboxControllerRightShoulder";
                case Microsoft.Xna.Framework.Input.Buttons.RightStick:
                    return "xboxControllerRightThumbstick";
                case Microsoft.Xna.Framework.Input.Buttons.RightTrigger:
                    return "xboxControllerRightTrigger";
                case Microsoft.Xna.Framework.Input.Buttons.Start:
                    return "xboxControllerStart";
                case Microsoft.Xna.Framework.Input.Buttons.Back:
                    return "xboxControllerBack";
            }
            // Callers get an empty string rather than null, so a missing prompt texture shows up
            // as a zero-length name.
            return "";
        }

        /// <summary>
        /// Selected and highlighted items draw white, disabled dark red and unhighlighted red. Any
        /// other state falls back to white.
        /// </summary>
        public static Microsoft.Xna.Framework.Color UiStateToColor(UiState state) {
            // Because Selected and Highlighted both return white, a drawn item cannot be told
            // apart in these two states by color alone.
            switch (state) {
                case UiState.Selected: return Microsoft.Xna.Framework.Color.White;
                case UiState.Highlighted: return Microsoft.Xna.Framework.Color.White;
                case UiState.Disabled: return Microsoft.Xna.Framework.Color.DarkRed;
                case UiState.Unhighlighted: return Microsoft.Xna.Framework.Color.Red;
            }
            // This line is also reached for an integer cast to UiState that matches no named
            // value.
            return Microsoft.Xna.Framework.Color.White;
        }
    }

}
