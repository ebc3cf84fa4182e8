/*
 * Collects shared string names for common components, so code that stores and looks up components
 * by name uses one spelling. The fields are static readonly rather than const, so callers read
 * each value at run time instead of copying it in.
 */
namespace _Core
{
    public class ComponentCommonNames
    {
        public static readonly string texture = "texture";
        public static readonly string animation = "animation";
        public static readonly string movement = "movement";
        public static readonly string copyEntityPositionAndRotation = "copyEntityPositionAndRotation";
        public static readonly string fsm = "fsm";
        public static readonly string interpolate = "interpolate";
        public static readonly string drawString = "drawString";
        public static readonly string scale = "scale";
        public static readonly string fade = "fade";
        public static readonly string flash = "flash";
        public static readonly string weapon = "weapon";
        public static readonly string eventHandler = "eventHandler";
        public static readonly string delayedEvent = "delayedEvent";
        public static readonly string delay = "delay";
        public static readonly string UI = "UI";
        public static readonly string UIbutton = "UIbutton";
        public static readonly string UIkey = "UIkey";
        /// <summary>
        /// "anim" differs from the "animation" value above, so Anim and animation name separate
        /// entries.
        /// </summary>
        public static readonly string Anim = "anim";
        public static readonly string AnimUpperBody = "upper_body";
    }
}
