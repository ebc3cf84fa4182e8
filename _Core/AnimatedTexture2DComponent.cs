/*
 * Plays a frame animation from a sprite sheet. It looks up a record named from the animation set,
 * component name and animation name, then steps through that record's frames in Update.
 * SetAnimation picks the record, shows its first frame, and resizes and recentres the owning
 * entity. Update counts down the current frame's time and moves frameIndex by Direction, applying
 * the record's finish rule at either end. A Direction of 1 plays forward, -1 plays backward and 0
 * marks the animation as finished, which other components read through Finished and AnimName.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class AnimatedTexture2DComponent : Texture2DSpriteSheetComponent, IUpdateable
    {
        string componentName;
        string animSet;
        string animName;
        AnimRecord animRecord;
        int frameTimeInMs;
        int frameIndex;
        int direction;

        public override string name() { return componentName; }

        public string AnimName { get { return animName; } }
        public int Direction { get { return direction; } set { direction = value; } }

        public AnimatedTexture2DComponent(Entity _EntityOwner, string _componentName, string _animSet, SpriteSheet _spriteSheet, string _animName) : base (_EntityOwner, _spriteSheet)
        {
            componentName = _componentName;
            // The upper-body component draws with the entity's upper-body rotation instead of its
            // main rotation.
            upperBodyRotation = componentName.Equals(ComponentCommonNames.AnimUpperBody);
            animSet = _animSet;
            SetAnimation(_animName);
        }

        public bool Finished() {  return (0 == Direction); }
        /// <summary>
        /// A zero-time frame on a one-frame or stopped animation counts as static, so Update skips
        /// all timing for it.
        /// </summary>
        bool StaticAnim() { return ((1 == animRecord.AnimFrames.Count || Direction == 0) && (0 == animRecord.AnimFrames[frameIndex].Time)); }
        public void SetAnimation(string _animName) {  SetAnimation(_animName, false); }

        public void SetAnimation(string animName, bool forceOverride, int _frameTimeInMs)
        {
            if (SetAnimation(animName, forceOverride))
            {
                frameTimeInMs = _frameTimeInMs;
            }
        }

        public bool SetAnimation(string _animName, bool forceOverride)
        {
            // A running animation that cannot be interrupted keeps playing unless forceOverride is
            // set. A finished one can always be replaced.
            if ( !forceOverride && (null != animRecord) && !Finished() && !animRecord.CanBeInterrupted ) { return false; }

            var animRecordName = animSet + "_" + componentName + "_" + _animName;
            var animVariants = (GameBase.ptr.Database.Get(AnimDB.key) as AnimDB).Get(animRecordName);

            // selected random variant if more than one exists
            var variant = (animVariants.Count > 1 ? GameBase.ptr.Rand.GetInt(animVariants.Count) : 0);
            var newAnimRecord = animVariants[variant];

            // Choosing the record that is already playing changes nothing and returns false, so
            // the animation does not restart.
            if (newAnimRecord != animRecord)
            {
                animName = _animName;
                animRecord = newAnimRecord;
                frameIndex = 0;
                frameTimeInMs = animRecord.AnimFrames[frameIndex].Time;
                sourceRectangle = spriteSheet.SourceRectangle(animRecord.AnimFrames[frameIndex].Name);
                EntityOwner.TextureSize = Temp.Vector2(sourceRectangle.Width, sourceRectangle.Height);
                EntityOwner.Origin = EntityOwner.TextureSize;
                EntityOwner.Origin /= 2;
                Direction = (StaticAnim() ? 0 : 1);
                return true;
            }

            return false;
        }

        public void Update(GameTime gameTime)
        {
            if (!StaticAnim())
            {
                // The elapsed time is truncated to whole milliseconds before it is subtracted.
                frameTimeInMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (frameTimeInMs <= 0)
                {
                    var newFrameIndex = frameIndex + Direction;
                    var recordBeforeStep = animRecord;
                    if (newFrameIndex < 0 || newFrameIndex == animRecord.AnimFrames.Count)
                    {
                        switch (animRecord.OnFinish)
                        {
                            // Loop wraps to the other end: stepping past the last of 4 frames
                            // returns to index 0, and stepping below 0 goes to index 3.
                            case AnimOnFinish.Loop: frameIndex = (newFrameIndex < 0 ? animRecord.AnimFrames.Count - 1 : 0); break;
                            // Bounce reverses and stays on the end frame. With 3 frames the order
                            // is 0,1,2,2,1,0,0,1, so each end frame is shown for two frame times.
                            case AnimOnFinish.Bounce: Direction = -Direction; frameIndex = (newFrameIndex < 0 ? 0 : animRecord.AnimFrames.Count - 1); break;
                            // ChangeToIdle replaces the record, and SetAnimation has already set
                            // the new first frame's time and rectangle.
                            case AnimOnFinish.ChangeToIdle: SetAnimation("idle", true); break;
                            case AnimOnFinish.Stop: Direction = 0; break;
                        }
                    }
                    else
                    {
                        frameIndex = newFrameIndex;
                    }

                    // Adding the next frame's time keeps any overshoot. A 100 ms frame with 120 ms
                    // elapsed leaves -20, so a following 100 ms frame gets 80 ms. The block is
                    // skipped after a stop or a change of record.
                    if ((Direction != 0) && (recordBeforeStep == animRecord))
                    {
                        frameTimeInMs += animRecord.AnimFrames[frameIndex].Time;
                        sourceRectangle = spriteSheet.SourceRectangle(animRecord.AnimFrames[frameIndex].Name);
                        // Only the origin is refreshed here. TextureSize keeps the size set by
                        // SetAnimation.
                        EntityOwner.Origin = Temp.Vector2(sourceRectangle.Width / 2f, sourceRectangle.Height / 2f);
                    }
                }
            }
        }
    }
}
