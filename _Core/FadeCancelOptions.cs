namespace _Core
{
    /// <summary> What to do when cancelling a fade in progress </summary>
    public enum FadeCancelOptions
    {
        /// <summary>
        /// Which value a cancelled fade is left at.
        /// </summary>
        Source = 0,     Target,     Current
    };
}
