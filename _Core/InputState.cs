using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    /// <summary>
    /// Keyboard, mouse and four gamepads, each kept with its state from the frame before, so a
    /// press counts once, on the frame it happens. The fields are public so the states can be set
    /// without a device. A key stands in for each pad button the game asks for, so a PC without a
    /// pad reaches every one; the keyboard plays as player one.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];
        public MouseState CurrentMouseState;
        public MouseState LastMouseState;

        private static readonly Dictionary<Buttons, Keys> keysForButtons = new Dictionary<Buttons, Keys>()
        {
            { Buttons.A, Keys.A },
            { Buttons.B, Keys.B },
            { Buttons.X, Keys.X },
            { Buttons.Y, Keys.Y },
            { Buttons.Start, Keys.Enter },
            { Buttons.Back, Keys.Escape },
            { Buttons.LeftShoulder, Keys.I },
            { Buttons.RightShoulder, Keys.M },
            { Buttons.DPadUp, Keys.Up },
            { Buttons.DPadDown, Keys.Down },
        };

        private readonly Vector2 scale;
        private PlayerIndex activePlayerIndex = PlayerIndex.One;

        public InputState(Vector2 _scale)
        {
            scale = _scale;
        }

        public void Update(GameTime gameTime)
        {
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }

            LastMouseState = CurrentMouseState;
            CurrentMouseState = Mouse.GetState();
        }

        /// <summary>
        /// The mouse position in the game's drawing coordinates.
        /// </summary>
        public Vector2 MousePositionScaled
        {
            get { return new Vector2(CurrentMouseState.X, CurrentMouseState.Y) * scale; }
        }

        public bool IsNewMouseLeftButtonPressed()
        {
            return CurrentMouseState.LeftButton == ButtonState.Pressed && LastMouseState.LeftButton == ButtonState.Released;
        }

        public bool IsNewKeyPress(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key);
        }

        public bool IsNewButtonPress(Buttons button)
        {
            PlayerIndex playerIndex;
            return IsNewButtonPress(button, null, out playerIndex);
        }

        /// <summary>
        /// Looks at the controlling player's pad, or at every pad when it is null, and then at
        /// the key that stands for the button. playerIndex tells whose press it was; the
        /// keyboard's is player one.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if (controllingPlayer == null || controllingPlayer == playerIndex)
                {
                    if (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    {
                        return true;
                    }
                }
            }

            playerIndex = PlayerIndex.One;
            Keys key;
            return keysForButtons.TryGetValue(button, out key) && IsNewKeyPress(key);
        }

        /// <summary>
        /// The Up key counts through the D-pad's stand-in key.
        /// </summary>
        public bool IsUp()
        {
            return IsNewButtonPress(Buttons.DPadUp) || IsNewButtonPress(Buttons.LeftThumbstickUp);
        }

        public bool IsDown()
        {
            return IsNewButtonPress(Buttons.DPadDown) || IsNewButtonPress(Buttons.LeftThumbstickDown);
        }

        /// <summary>
        /// The player who pressed Start on the main menu; player one until then.
        /// </summary>
        public PlayerIndex ActivePlayerIndex()
        {
            return activePlayerIndex;
        }

        public void SetActivePlayerIndex(PlayerIndex playerIndex)
        {
            activePlayerIndex = playerIndex;
        }
    }
}
