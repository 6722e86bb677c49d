/*
 * Calls SkinClass's setters and reads the stored integers back through RegistryUtils, checking the
 * mode bits and the user bit (1 << 30).
 */
namespace FollowerSkin.Tests
{
    using Microsoft.Win32;
    using Flow.Core;
    using Flow.Core.WinSDKHelpers;
    using Xunit;

    public class SkinClassTests
    {
        private const int UserSet = 1 << 30;

        private static int Read(string name)
        {
            // Stays -1 if nothing is stored under name and the read leaves value as it was.
            int value = -1;
            RegistryUtils.ReadInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, name, ref value);
            return value;
        }

        [Fact]
        public void ModesThatAreSetAreReadBackAsUserSet()
        {
            SkinClass.SetOutputMode(GlobalDefinitions.OutputModeValues.AOM_VOICE);
            SkinClass.SetSspMode(GlobalDefinitions.SspValues.SSP_OTHERS);

            Assert.Equal((int)GlobalDefinitions.OutputModeValues.AOM_VOICE | UserSet, Read("ModeStatus"));
            Assert.Equal((int)GlobalDefinitions.SspValues.SSP_OTHERS | UserSet, Read("SspStatus"));
        }

        [Fact]
        public void IbnrTogglesKeepEachOtherBit()
        {
            // Stored values persist between tests, so IbnrStatus is reset to 0 before the
            // read-modify-write steps.
            RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "IbnrStatus", 0);

            SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_ON, false);
            Assert.Equal((int)GlobalDefinitions.IbnrValues.IBNR_ON, Read("IbnrStatus"));

            SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_CALL, true);
            // Adding CALL keeps ON: 1 | 2 | 1073741824.
            Assert.Equal((int)(GlobalDefinitions.IbnrValues.IBNR_ON | GlobalDefinitions.IbnrValues.IBNR_CALL) | UserSet, Read("IbnrStatus"));

            SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_OFF, true);
            // OFF clears only bit 0; the user bit set above stays.
            Assert.Equal((int)GlobalDefinitions.IbnrValues.IBNR_CALL | UserSet, Read("IbnrStatus"));

            SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_CALL_OFF, true);
            // With both mode bits cleared, only 1 << 30 remains.
            Assert.Equal(UserSet, Read("IbnrStatus"));
        }
    }
}
