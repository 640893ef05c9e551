/*
 * Builds paths to bundled ULD test data under the app base directory and to unique temp files.
 */
using System;
using System.IO;

namespace Dial.Tests.Uld
{
    internal static class UldData
    {
        public static string File(string name) => Path.Combine(AppContext.BaseDirectory, "Data", "Uld", name);

        public static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
    }
}
