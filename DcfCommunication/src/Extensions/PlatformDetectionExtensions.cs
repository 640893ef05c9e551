/*
 * Reports whether the process runs on Windows by matching the OS platform ID against the four
 * Windows-family values.
 */
using System;

namespace DcfCommunication.Extensions
{
    public static class PlatformDetectionExtensions
    {
        public static bool IsWindows()
        {
            var platform = Environment.OSVersion.Platform;

            return platform == PlatformID.WinCE ||
                   platform == PlatformID.Win32NT ||
                   platform == PlatformID.Win32S ||
                   platform == PlatformID.Win32Windows;
        }
    }
}
