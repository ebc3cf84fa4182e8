/*
 * Wraps a single Random instance to give booleans, ints, floats and vectors within ranges. Each
 * ranged form first rejects max below min, then adds min to a draw scaled to the span.
 */
using System;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Rand
    {
        /// <summary>
        /// Every method draws from this one generator.
        /// </summary>
        Random rand = new Random();

        public Rand()
        {
        }

        public bool GetBool()
        {
            // Next(2) yields 0 or 1, so true and false are equally likely.
            if ( rand.Next(2) != 0 )
            {
                return false;
            }
            return true;
        }

        public int GetInt(int max)
        {
            // The upper bound is exclusive: GetInt(6) yields 0 to 5.
            return rand.Next(max);
        }

        public int GetInt(int min, int max)
        {
            if (max < min)
            {
                throw new System.ArgumentException("max cannot be less than min");
            }

            // Also exclusive at max: GetInt(3, 7) is 3 + Next(4), giving 3 to 6; equal bounds
            // return min.
            return min + GetInt(max - min);
        }

        public float GetFloat()
        {
            return GetFloat(1.0f);
        }

        public float GetFloat(float max)
        {
            // NextDouble lies in [0,1), so the result runs from 0 up to max.
            return ( (float)rand.NextDouble() ) * max;
        }

        public float GetFloat(float min, float max)
        {
            if (max < min)
            {
                throw new System.ArgumentException("max cannot be less than min");
            }

            // E.g. GetFloat(2, 5) is 2 plus 3 times a draw below 1, giving values from 2 up to 5.
            return min + GetFloat(max - min);
        }

        public Vector2 NextVector2(Vector2 min, Vector2 max)
        {
            if (max.X < min.X)
            {
                throw new System.ArgumentException("Max (x) cannot be less than min");
            }
            if (max.Y < min.Y)
            {
                throw new System.ArgumentException("Max (y) cannot be less than min");
            }

            return Temp.Vector2( GetFloat(min.X, max.X), GetFloat(min.Y, max.Y) );
        }

        public Vector3 NextVector3(Vector3 min, Vector3 max)
        {
            if (max.X < min.X)
            {
                throw new System.ArgumentException("Max (x) cannot be less than min");
            }
            if (max.Y < min.Y)
            {
                throw new System.ArgumentException("Max (y) cannot be less than min");
            }
            if (max.Z < min.Z)
            {
                throw new System.ArgumentException("Max (z) cannot be less than min");
            }

            // Each axis is drawn independently, in X, Y, Z order.
            return new Vector3( GetFloat(min.X, max.X), GetFloat(min.Y, max.Y), GetFloat(min.Z, max.Z) );
        }

    }
}
