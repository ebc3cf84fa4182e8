/*
 * Three input components that turn player input into events on their owner entity. The mouse
 * component tracks hover and click: it sets the owner's UI state to highlighted or unhighlighted
 * and raises OnMouseOver or OnSelected. The gamepad and keyboard components raise a chosen event
 * only while the owner is already highlighted. Each one recolours the owner from its UI state on
 * every update, and HandleInput returns true only when it has raised a selection or its chosen
 * event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    public class UIButtonControlledByMouseComponent : Component, IUpdateable, iInputHandler
    {
        public override string name()
        {
            return ComponentCommonNames.UI;
        }

        public UIButtonControlledByMouseComponent(Entity _EntityOwner)
            : base(_EntityOwner)
        {
            // Starting unhighlighted gives Update a defined state to colour from before any input
            // arrives.
            EntityOwner.UiState = UiState.Unhighlighted;
        }

        public void Update(GameTime gameTime)
        {
            // The colour follows UiState every update, so input handling only needs to change the
            // state.
            EntityOwner.Color = UIHelper.UiStateToColor(EntityOwner.UiState);
        }

        public bool HandleInput(InputState input)
        {
            // Selected and disabled owners ignore the mouse completely and keep their state and
            // colour.
            if (EntityOwner.UiState != UiState.Selected && EntityOwner.UiState != UiState.Disabled)
            {
                if (EntityOwner.screenBounds().Contains(input.MousePositionScaled.X, input.MousePositionScaled.Y))
                {
                    // A new click returns before the highlight is set, so that pass raises no
                    // OnMouseOver, and the state stays as it was unless an OnSelected handler
                    // changes it.
                    if (input.IsNewMouseLeftButtonPressed())
                    {
                        EntityOwner.OnEvent(Event.OnSelected);
                        return true;
                    }

                    EntityOwner.UiState = UiState.Highlighted;
                    // OnMouseOver fires on every input pass while the cursor stays over the owner,
                    // not only when the cursor first enters.
                    EntityOwner.OnEvent(Event.OnMouseOver);
                }

                else
                {
                    EntityOwner.UiState = UiState.Unhighlighted;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Raises its event on a new gamepad button press, but only while the owner is Highlighted;
    /// this class never sets that state itself, so some other code must set it.
    /// </summary>
    public class EventOnButtonPressComponent : Component, IUpdateable, iInputHandler
    {
        private readonly Buttons button;
        private readonly Event eventName;

        public override string name()
        {
            return ComponentCommonNames.UIbutton;
        }

        public EventOnButtonPressComponent(Entity _EntityOwner, Buttons _button, Event _eventName)
            : base(_EntityOwner)
        {
            button = _button;
            eventName = _eventName;
            // The constructor resets UiState, so attaching this component overwrites any state
            // another component set earlier.
            EntityOwner.UiState = UiState.Unhighlighted;
        }

        public void Update(GameTime gameTime)
        {
            EntityOwner.Color = UIHelper.UiStateToColor(EntityOwner.UiState);
        }

        public bool HandleInput(InputState input)
        {
            if ((UiState.Highlighted == EntityOwner.UiState) && (input.IsNewButtonPress(button)))
            {
                EntityOwner.OnEvent(eventName);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Keyboard counterpart of the gamepad component, with the same requirement that the owner be
    /// Highlighted, which this class also never sets.
    /// </summary>
    public class EventOnKeyPressComponent : Component, IUpdateable, iInputHandler
    {
        private readonly Keys key;
        private readonly Event eventName;

        public override string name()
        {
            return ComponentCommonNames.UIkey;
        }

        public EventOnKeyPressComponent(Entity _EntityOwner, Keys _key, Event _eventName)
            : base(_EntityOwner)
        {
            key = _key;
            eventName = _eventName;
            EntityOwner.UiState = UiState.Unhighlighted;
        }

        public void Update(GameTime gameTime)
        {
            EntityOwner.Color = UIHelper.UiStateToColor(EntityOwner.UiState);
        }

        public bool HandleInput(InputState input)
        {
            if ((UiState.Highlighted == EntityOwner.UiState) && (input.IsNewKeyPress(key)))
            {
                EntityOwner.OnEvent(eventName);
                return true;
            }

            return false;
        }
    }
}
