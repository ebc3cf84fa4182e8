/*
 * Ways an animation can end; Max is four, the count of the other values.
 */
namespace _Core
{
    public enum AnimOnFinish
    {
        Loop = 0,
        Bounce,
        Stop,
        ChangeToIdle,    
        Max
    };
}
