/*
 * Returns true when the input was consumed, as the UI components do after raising an event.
 */
namespace _Core
{
    interface iInputHandler
    {   
        bool HandleInput(InputState input);
    }
}
