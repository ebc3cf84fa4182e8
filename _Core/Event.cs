/*
 * Event keys, from OnSelected at zero, that EventHandlerComponent matches triggers against.
 */
namespace _Core
{
    public enum Event
    {
        OnSelected = 0,
        OnMouseOver,
        OnCreate,
        OnDelete,
        OnBattleFinished,
    };
}
