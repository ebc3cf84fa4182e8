namespace _Core
{
    /// <summary>
    /// Strengths for the bloom passes: the brightness threshold that counts as bright, the blur
    /// width, and the intensity and saturation of the bloom and of the base scene.
    /// </summary>
    public class BloomSettings
    {
        public readonly float BloomThreshold;
        public readonly float BlurAmount;
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;
        public readonly float BloomSaturation;
        public readonly float BaseSaturation;

        public BloomSettings(float bloomThreshold, float blurAmount, float bloomIntensity, float baseIntensity, float bloomSaturation, float baseSaturation)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        /// <summary>
        /// Default, soft, desaturated and saturated, in that order; BloomManager starts on the
        /// first.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings(0.25f, 4, 1.25f, 1, 1, 1),
            new BloomSettings(0, 3, 1, 1, 1, 1),
            new BloomSettings(0.5f, 8, 2, 1, 0, 1),
            new BloomSettings(0.25f, 4, 2, 1, 2, 0),
        };
    }
}
