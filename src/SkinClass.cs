/*
 * Stores the skin's output, voice and noise-reduction modes as integers under AppSyncKey, all
 * through Write; noise reduction is read, changed bit by bit and written back rather than written
 * whole.
 */
namespace FollowerSkin
{
    using Microsoft.Win32;
    using Flow.Core;
    using Flow.Core.WinSDKHelpers;

    /// <summary>
    /// Modes that the skin sets for the host, shared through the registry under AppSyncKey
    /// </summary>
    public static class SkinClass
    {
        /// <summary>
        /// Set by the host; the default application until then
        /// </summary>
        public static GlobalDefinitions.AppTypes AppType { get; set; }

        public static void SetOutputMode(GlobalDefinitions.OutputModeValues mode)
        {
            // Bit 30 marks a user choice: AOM_VOICE (2) is stored as 1073741826.
            Write("ModeStatus", (int)mode | (int)GlobalDefinitions.SspValues.UserSetSquelchState);
        }

        public static void SetSspMode(GlobalDefinitions.SspValues mode)
        {
            // Unknown (-1) already has every bit set, so it stays -1.
            Write("SspStatus", (int)(mode | GlobalDefinitions.SspValues.UserSetSquelchState));
        }

        public static void SetIbnrMode(GlobalDefinitions.IbnrValues mode, bool userSet)
        {
            int status = 0;
            // Bits this call does not touch carry over from the value read.
            RegistryUtils.ReadInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "IbnrStatus", ref status);

            // ON and OFF set and clear bit 0, and the CALL pair sets and clears bit 1: from 1,
            // CALL gives 3, then OFF gives 2; other modes change nothing.
            if (mode == GlobalDefinitions.IbnrValues.IBNR_ON)
            {
                status |= (int)GlobalDefinitions.IbnrValues.IBNR_ON;
            }
            else if (mode == GlobalDefinitions.IbnrValues.IBNR_OFF)
            {
                status &= ~(int)GlobalDefinitions.IbnrValues.IBNR_ON;
            }
            else if (mode == GlobalDefinitions.IbnrValues.IBNR_CALL)
            {
                status |= (int)GlobalDefinitions.IbnrValues.IBNR_CALL;
            }
            else if (mode == GlobalDefinitions.IbnrValues.IBNR_CALL_OFF)
            {
                status &= ~(int)GlobalDefinitions.IbnrValues.IBNR_CALL;
            }

            // When userSet is false the user bit is left as read, not cleared.
            if (userSet)
            {
                status |= (int)GlobalDefinitions.SspValues.UserSetSquelchState;
            }

            Write("IbnrStatus", status);
        }

        private static void Write(string name, int value)
        {
            RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, name, value);
        }
    }
}
