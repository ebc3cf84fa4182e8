/*
 * Group of entities acting as radio buttons. Adding an entity subscribes it to OnSelected, and
 * selecting one resets every member to Unhighlighted before marking the sender's owner Selected.
 */
namespace _Core {

    public class UIRadioButtons {
        public UIRadioButtons() {
        }

        public void Add(Entity entity) {
            this.entities.Add(entity);
            entity.AddEvent(Event.OnSelected, new System.EventHandler(this.OnSelectedRadioButton));
        }

        public void Select(int i) {
            // Unlike the handler, this sets the entity Selected without clearing the others.
            this.entities[i].UiState = UiState.Selected;
        }

        public void OnSelectedRadioButton(object sender, System.EventArgs args) {
            foreach (Entity entity in this.entities) {
                entity.UiState = UiState.Unhighlighted;
            }
            (sender as EventHandlerComponent).EntityOwner.UiState = UiState.Selected;
        }
        public void UnselectAll() {
            foreach (Entity entity in this.entities) {
                entity.UiState = UiState.Unhighlighted;
            }
        }
        private System.Collections.Generic.List<Entity> entities = new System.Collections.Generic.List<Entity>();
    }

}
