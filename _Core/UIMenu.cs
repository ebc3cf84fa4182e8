/*
 * Vertical menu of buttons laid out 50 pixels apart from a start position, with one selected index
 * moved by up and down input. Selection lands only on Unhighlighted items, so Highlighted,
 * Disabled and other states are skipped. The items list and the entity manager are filled and
 * cleared together, so the same index addresses both. Input other than up and down goes to the
 * buttons themselves.
 */
namespace _Core {

    public class UIMenu : IUpdateable, iDrawableSpriteBatch, iInputHandler {
        public UIMenu(bool _canWrap, StringJustified _justified, Microsoft.Xna.Framework.Vector2 _startPosition) {
            this.canWrap = _canWrap;
            this.justified = _justified;
            this.startPosition = _startPosition;
        }
        public Entity Get(int i) {
            return this.items[i];
        }

        public Entity Add(string text, System.EventHandler eventHandler, Microsoft.Xna.Framework.Graphics.Texture2D texture, FontType font) {
            return this.Add(text, eventHandler, texture, font, 0);
        }
        public Entity Add(string text, System.EventHandler eventHandler, Microsoft.Xna.Framework.Graphics.Texture2D texture, FontType font, int fadeTime) {
            // The y position uses the current item count, so items stack downward in the order
            // added; each starts at half alpha.
            Entity item = EntityFactory.CreateUIButton("ui_button", texture, Temp.Vector2(this.startPosition.X, this.startPosition.Y + this.entityManager.Count * 50.0f), Microsoft.Xna.Framework.Vector2.Zero, text, Microsoft.Xna.Framework.Input.Buttons.A, Microsoft.Xna.Framework.Input.Keys.Enter, eventHandler, false, Microsoft.Xna.Framework.Color.Black, font);
            item.SetJustification(this.justified);
            item.Alpha = 0.5f;
            if (fadeTime > 0) {
                item.FadeIn(fadeTime);
            }
            if (StringJustified.Centre == this.justified) {
                // Centred items take their origin at the texture centre, so startPosition marks
                // their middle.
                item.Origin = Temp.Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            }
            this.entityManager.Add(item);
            this.items.Add(item);
            return item;
        }

        public void Initialise(int selectionIndex) {
            // An in-range index is taken as is, without changing highlights; Update highlights it
            // on the next frame if it is Unhighlighted. Any other index falls back to selecting
            // the first selectable item.
            if (selectionIndex >= 0 && selectionIndex < this.entityManager.Count) {
                this.selection = selectionIndex;
            }
            else {
                this.Initialise();
            }
        }
        public void Initialise() {
            // Starting from -1, one step forward lands on index 0 first.
            this.selection = -1;
            this.OnChangeSelection(1);
        }
        public void Clear() {
            this.entityManager.Clear();
            this.items.Clear();
        }
	    private void UnhighlightAll() {
		    foreach ( Entity entity in this.entityManager ) {
			    if ( UiState.Highlighted == entity.UiState ) {
				    entity.UiState = UiState.Unhighlighted;
			    }
		    }
	    }
        public void SetSelectionIndex(int selectionIndex) {
		    if ( selectionIndex >= 0 && selectionIndex < this.entityManager.Count ) {
			    // Clearing all highlights first leaves exactly one highlighted item after a direct
			    // selection.
			    this.UnhighlightAll();
			    this.selection = selectionIndex;
		        this.entityManager[selectionIndex].UiState = UiState.Highlighted;
		    }
        }
        public int SelectionIndex() {
            return this.selection;

        }

        /// <summary>
        /// Tries at most Count steps in direction dir, stopping at the first unhighlighted item.
        /// Without wrapping it stops at the end of the list, keeping the old selection.
        /// </summary>
        private void OnChangeSelection(int dir) {
            // Example with three items, selection 2 and dir +1: the index reaches 3, which wraps
            // to 0 when canWrap is set; otherwise the old selection 2 is restored and the loop
            // ends. The click sound plays only when a new item is highlighted.
            if (this.entityManager.Count > 0) {
                int selectionOld = this.selection;
                for (int i = 0; i < this.entityManager.Count; ++i) {
                    this.selection += dir;

                    if (this.selection < 0) {
                        if (this.canWrap) {
                            this.selection = this.entityManager.Count - 1;
                        }
                        else {
                            this.selection = selectionOld;
                            break;
                        }
                    }
                    else if (this.selection == this.entityManager.Count) {
                        if (this.canWrap) {
                            this.selection = 0;
                        }
                        else {
                            this.selection = selectionOld;
                            break;
                        }
                    }
                    if (UiState.Unhighlighted == this.items[this.selection].UiState) {
                        // With selectionOld at -1, there is no previous item to unhighlight.
                        if (-1 != selectionOld && UiState.Highlighted == this.items[selectionOld].UiState) {
                            this.items[selectionOld].UiState = UiState.Unhighlighted;
                        }
                        this.items[this.selection].UiState = UiState.Highlighted;
                        GameBase.ptr.AudioManager.PlaySound("button_click_version_25", 0.05f);
                        break;
                    }
                }
            }
        }

        public bool HandleInput(InputState input) {
            // An empty menu returns false for all input, including up and down.
            if (this.entityManager.Count == 0) {
                return false;
            }
            if (input.IsUp()) {
                this.OnChangeSelection(-1);
                return true;
            }
            if (input.IsDown()) {
                this.OnChangeSelection(1);
                return true;
            }
            return this.entityManager.HandleInput(input);
        }
        public void Update(Microsoft.Xna.Framework.GameTime gameTime) {
            this.entityManager.Update(gameTime);
            // A selection of -1 or past the end is left alone.
            if (this.selection < 0 || this.selection >= this.items.Count) {
                return;
            }
            if (UiState.Unhighlighted == this.items[this.selection].UiState) {
                this.items[this.selection].UiState = UiState.Highlighted;
            }
            else if (UiState.Disabled == this.items[this.selection].UiState) {
                this.OnChangeSelection(1);
            }
        }
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
            this.entityManager.Draw(spriteBatch);
        }

        private EntityManager entityManager = new EntityManager();
        private System.Collections.Generic.List<Entity> items = new System.Collections.Generic.List<Entity>();
        private readonly bool canWrap;
        private int selection = -1;
        private readonly StringJustified justified;
        private readonly Microsoft.Xna.Framework.Vector2 startPosition;
    }

}
