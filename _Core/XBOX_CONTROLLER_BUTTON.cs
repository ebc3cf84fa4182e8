/*
 * Controller inputs on an explicit int base, from XBOX_ANALOG_LEFT at zero; the list also holds
 * two keyboard keys, and XBOX_MAX is sixteen, the count of the others.
 */
namespace _Core
{
    public enum XBOX_CONTROLLER_BUTTON : int
    {
        XBOX_ANALOG_LEFT = 0,
        XBOX_DPAD,
        XBOX_ANALOG_RIGHT,
        XBOX_BACK,
        XBOX_XBOX,
        XBOX_START,
        XBOX_X,
        XBOX_A,
        XBOX_Y,
        XBOX_B,
        XBOX_BUMPER_RIGHT,
        XBOX_TRIGGER_RIGHT,
        XBOX_TRIGGER_LEFT,
        XBOX_BUMPER_LEFT,
        KEYBOARD_ENTER,
        KEYBOARD_ESCAPE,
        XBOX_MAX
    };
}
