/*
 * Countdown that reports true once per delay period; it starts at zero, so the first Update after
 * construction or Set returns true.
 */
namespace _Core {

    public class Timer {
        public Timer(int _delayInMs) {
            this.delayInMs = _delayInMs;
        }

        public void Set(int _delayInMs) {
            this.delayInMs = _delayInMs;
            this.time = 0;
        }

        public bool Update(Microsoft.Xna.Framework.GameTime gameTime) {
            this.time -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (this.time <= 0) {
                // Overshoot is added to the next period: with a 2000 ms delay and a step landing
                // 16 ms past zero, time becomes 2016.
                this.time = System.Math.Abs(this.time) + this.delayInMs;
                return true;
            }
            return false;
        }

        private int delayInMs;
        private int time;
    }
}
