// Stand-in for the host application's Flow.Core library: the English texts that FollowerSkin uses.
namespace Flow.Core.Localization
{
    /// <summary>
    /// Holds fixed English texts as read-only static fields inside one nested class.
    /// </summary>
    public static class LocalizableStrings
    {
        public static class NamedStrings
        {
            public static readonly string SA_ExternalMicSsp = "Voice modes need the built-in microphone";
            public static readonly string Movie = "Movie";
            public static readonly string Music = "Music";
            public static readonly string Voice = "Voice";
            public static readonly string SA_OnlyMyVoice = "Only my voice";
            public static readonly string Bypass = "Bypass";
            public static readonly string SA_MultipleVoices = "Multiple voices";
            public static readonly string ThisCallIbnrDisable = "Disable noise reduction for this call";
            public static readonly string ThisCallIbnrEnable = "Enable noise reduction for this call";
            public static readonly string AlwaysDisableIbnr = "Always disable noise reduction";
            public static readonly string AlwaysEnableIbnr = "Always enable noise reduction";
        }
    }
}
