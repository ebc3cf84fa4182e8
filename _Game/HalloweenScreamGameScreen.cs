/*
 * Catacomb room handlers for the game screen. Each one sets the background, adds descriptive text
 * and registers choices whose handlers are other room methods, so the player moves between rooms
 * by picking a choice. The found_lockpick action, stored in the shared actions set, decides which
 * version of the tool examination Catacomb67 offers.
 */
using _Core;

namespace _Game
{
    internal partial class HalloweenScreamGameScreen : GameScreen
    {
        /// <summary>
        /// Room handler for the catacomb passage where a new game starts. Going east leads to the
        /// dead end at Catacomb67.
        /// </summary>
        public void Catacomb57(object sender, System.EventArgs args)
        {
            UpdateBackground(catacombsTexture);
            AddText("You're in a narrow passage deep in the catacombs. Skulls line the walls on either side, stacked in neat rows, their empty eyes following you in the flickering light. The passage carries on to the east.");
            AddChoice("Go east", Microsoft.Xna.Framework.Input.Buttons.B, new System.EventHandler(Catacomb67));
        }

        /// <summary>
        /// Dead-end room reached from Catacomb57. It always offers the way back west, plus one of
        /// two tool examinations depending on whether the lockpick was already taken.
        /// </summary>
        public void Catacomb67(object sender, System.EventArgs args)
        {
            UpdateBackground(catacombsDeadEndTexture);
            AddText("You're at a dead end, although it appears someone was trying to extend the catacombs in this direction. There's a pile of old tools on the floor here.");
            AddChoice("Go west", Microsoft.Xna.Framework.Input.Buttons.X, new System.EventHandler(Catacomb57));
            // The lockpick branch, with its success sound, is offered only while found_lockpick is
            // missing from actions. After that, examining the tools only shows text, so the pick
            // can be collected once.
            if (!actions.Contains(Action.found_lockpick))
            {
                AddChoice("Examine tools", Microsoft.Xna.Framework.Input.Buttons.B, new System.EventHandler(Catacomb67ExamineToolsFoundLockPick), successSound);
            }
            else
            {
                AddChoice("Examine tools", Microsoft.Xna.Framework.Input.Buttons.B, new System.EventHandler(Catacomb67ExamineTools));
            }
        }

        public void Catacomb67ExamineToolsFoundLockPick(object sender, System.EventArgs args)
        {
            // Recording the action before returning to Catacomb67 makes that room offer the plain
            // ExamineTools choice from then on.
            AddAction(Action.found_lockpick);
            AddText("The tools are mostly bent nails and screws. You spot a lockpick amongst the pile, which you keep.");
            AddChoice("Continue", Microsoft.Xna.Framework.Input.Buttons.A, new System.EventHandler(Catacomb67));
        }

        public void Catacomb67ExamineTools(object sender, System.EventArgs args)
        {
            AddText("The tools are mostly bent nails and screws.");
            AddChoice("Continue", Microsoft.Xna.Framework.Input.Buttons.A, new System.EventHandler(Catacomb67));
        }
    }
}
