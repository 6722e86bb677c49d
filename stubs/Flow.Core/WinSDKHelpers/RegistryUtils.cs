// Stand-in for the host application's Flow.Core library: the values are kept in memory
// for the process, in place of the Windows registry.
namespace Flow.Core.WinSDKHelpers
{
    using System.Collections.Generic;
    using Microsoft.Win32;

    public static class RegistryUtils
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>
        /// Reads a value; leaves it as it was when nothing is stored under that name
        /// </summary>
        public static void ReadInt32(RegistryHive hive, string key, string name, ref int value)
        {
            int stored;
            if (values.TryGetValue(hive + "\\" + key + "\\" + name, out stored))
            {
                value = stored;
            }
        }

        public static void WriteInt32(RegistryHive hive, string key, string name, int value)
        {
            values[hive + "\\" + key + "\\" + name] = value;
        }
    }
}
