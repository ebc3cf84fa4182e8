namespace _Core
{
    // Note: when changing order must also manually update UiStateToColor()
    public enum UiState
    {
        Unhighlighted = 0,
        Highlighted,
        Selected,
        Disabled,   
    };

    /// <summary>
    /// Colour roles for UI drawing.
    /// </summary>
    public enum UiColor
    {
        Background = 0,
        Window,
        Unhighlighted,
        Highlighted,
        Selected,
        Disabled,
        Black,
        DarkGray,
        Gray,
        White,
        LightGray,
    };
}
