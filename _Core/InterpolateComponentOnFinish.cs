/*
 * Four end-of-interpolation behaviours, from OnFinishDie at zero to OnFinishStop at three.
 */
namespace _Core
{
    public enum InterpolateComponentOnFinish
    {
        OnFinishDie = 0 ,
        OnFinishBounce ,
        OnFinishRepeat ,
        OnFinishStop ,
    }
}
