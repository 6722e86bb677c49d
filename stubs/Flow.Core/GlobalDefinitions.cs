// Stand-in for the host application's Flow.Core library: only what FollowerSkin uses.
namespace Flow.Core
{
    public static class GlobalDefinitions
    {
        /// <summary>
        /// Registry key under which the skin and the host share their state
        /// </summary>
        public const string AppSyncKey = @"SOFTWARE\Flow\AppSync";

        public enum SspValues
        {
            Unknown = -1,
            SSP_ONLY_ME,
            SSP_BYPASS,
            SSP_OTHERS,
            UserSetSquelchState = 1 << 30
        }

        public enum MicValues
        {
            Host,
            External
        }

        public enum AppTypes
        {
            Flow,
            Alerts
        }

        public enum OutputModeValues
        {
            AOM_MOVIE,
            AOM_MUSIC,
            AOM_VOICE
        }

        public enum IbnrValues
        {
            IBNR_OFF = 0,
            IBNR_ON = 1,
            IBNR_CALL = 2,
            IBNR_CALL_OFF = 3
        }
    }
}
