/*
 * Animates the owning entity's Alpha between two values over a fixed duration, one Update at a
 * time. Each frame adds the elapsed milliseconds, turns the total into a fraction of the duration
 * and passes it to MathsHelper.Interpolate. Once the fraction reaches 1, the end value is written
 * and onFinish chooses whether the component deletes itself, deletes its entity, reverses, or
 * restarts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _Core
{
    public class InterpolateAlphaComponent : Component, IUpdateable
    {
        /// <summary>
        /// When direction is true the animation runs from varStartPoint to varTarget; when false
        /// the pair is swapped.
        /// </summary>
        private readonly float varTarget, varStartPoint;
        private readonly MathsHelper.InterpolateType interpolateType;
        private bool direction;
        private readonly InterpolateComponentOnFinish onFinish;
        /// <summary>
        /// Zero means no limit.
        /// </summary>
        private int deleteAfterPlayCount = 0;
        private int playCount = 0;

        private int timeMS;
        private int durationMS;

        public override string name()
        {
            return "InterpolateComponent";
        }

        public InterpolateAlphaComponent(Entity _EntityOwner, float _varTarget, float _varStartPoint, MathsHelper.InterpolateType _interpolateType, InterpolateComponentOnFinish _onFinish, bool _direction, int _deleteAfterPlayCount, int _durationMS)
            : base(_EntityOwner)
        {
            varTarget = _varTarget;
            varStartPoint = _varStartPoint;
            interpolateType = _interpolateType;
            onFinish = _onFinish;
            direction = _direction;
            deleteAfterPlayCount = _deleteAfterPlayCount;
            durationMS = _durationMS;
            timeMS = 0;
        }

        public void Update(GameTime gameTime)
        {
            float start_point;
            float target;

            if (direction)
            {
                start_point = varStartPoint;
                target = varTarget;
            }
            else
            {
                target = varStartPoint;
                start_point = varTarget;
            }

            // The cast drops fractions, so a 16.67 ms frame adds 16.
            timeMS += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // With durationMS 500 and timeMS 250, point is 0.5.
            float point = (float)timeMS / durationMS;
            if (point >= 1.0f)
            {
                // The frame that reaches the end writes the final value; Stop and Die return
                // before a play is counted.
                EntityOwner.Alpha = target;
                switch (onFinish)
                {
                    case InterpolateComponentOnFinish.OnFinishStop:
                        State.deleteMe(true);
                        return;
                    case InterpolateComponentOnFinish.OnFinishDie:
                        EntityOwner.State.deleteMe(true);
                        return;
                    case InterpolateComponentOnFinish.OnFinishBounce:
                        // Alpha is left at the end value, which is the start of the reversed pass.
                        direction = !direction;
                        timeMS = 0;
                        break;
                    case InterpolateComponentOnFinish.OnFinishRepeat:
                        timeMS = 0;
                        // Repeat jumps back to varStartPoint whatever the current direction.
                        EntityOwner.Alpha = varStartPoint;
                        break;
                }
                playCount++;
            }
            else
            {
                // delete specifed number of times
                if (deleteAfterPlayCount != 0 && playCount >= deleteAfterPlayCount)
                    State.deleteMe(true);
                else
                {
                    float value = EntityOwner.Alpha;
                    // The current Alpha is passed in by ref, and the interpolated result is
                    // written back afterwards.
                    MathsHelper.Interpolate(ref value, start_point, target, ref point, interpolateType);
                    EntityOwner.Alpha = value;
                }
            }
        }   
    }
}
