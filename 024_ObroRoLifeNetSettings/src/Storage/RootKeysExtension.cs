/*
 * Turns a RootKeys value into its registry hive name with a trailing backslash, so a subkey path
 * can be appended directly, as in HKEY_CURRENT_USER\ followed by Software.
 */
using System;

namespace ObroRo.LifeNetSettings.Storage
{
    internal static class RootKeysExtension
    {
        public static string ToStringRepresentation(this RootKeys rootKeys)
        {
            switch (rootKeys)
            {
                case RootKeys.ClassesRoot:
                    return "HKEY_CLASSES_ROOT\\";
                case RootKeys.LocalMachine:
                    return "HKEY_LOCAL_MACHINE\\";
                case RootKeys.CurrentUser:
                    return "HKEY_CURRENT_USER\\";
                default:
                    // Any other value throws instead of producing a partial path.
                    throw new ArgumentOutOfRangeException("rootKeys");
            }
        }
    }
}
