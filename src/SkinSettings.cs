namespace FollowerSkin
{
    /// <summary>
    /// Colours and sizes that SkinConverter hands to the skin's bindings
    /// </summary>
    public static class SkinSettings
    {
        /// <summary>
        /// Colours use WPF's #AARRGGBB form; FF here means fully opaque.
        /// </summary>
        public static string ColorButtonBackground = "#FF2D2D30";
        public static string ColorButtonBorder = "#FF3F3F46";
        public static int IntButtonHeight = 24;
        public static int IntButtonWidth = 24;
    }
}
