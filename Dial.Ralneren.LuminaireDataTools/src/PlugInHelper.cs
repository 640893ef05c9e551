/*
 * Answers file and running-state queries with integers, 1 for true or success and 0 for false or
 * failure, rather than booleans. FileExists and DeleteFile call System.IO.File directly, while
 * IsRalneRenRunning defers to the shared PluginHelper default instance.
 */
using Dial.Ralneren.UnifiedLuminaireData;
using LuminaireDataTools.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using System;
using System.IO;
using UnifiedLuminaireDataTools.Impl;

namespace Dial.Ralneren.LuminaireDataTools
{
    public class PlugInHelper : IPlugInHelper
    {
        public int FileExists(string bstrFilename)
        {
            // File.Exists returns false instead of throwing for null, empty or inaccessible paths,
            // so a 0 cannot tell a missing file from an unusable path.
            return File.Exists(bstrFilename) ? 1 : 0;
        }

        public int DeleteFile(string bstrFilename)
        {
            // File.Delete does not throw when the file is absent, so deleting a nonexistent file
            // still returns 1; any exception, such as a locked file or an invalid path, is
            // swallowed and reported as 0.
            try
            {
                File.Delete(bstrFilename);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int IsRalneRenInstalled()
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public int IsRalneRenRunning()
        {
            // The shared instance's boolean answer is turned into 1 or 0 to match the other
            // methods.
            return PluginHelper.DefaultInstance.IsRalnerenRunning() ? 1 : 0;
        }

        public void WriteProfileString(string bstrFilename, string bstrSectionName, string bstrValueName, string bstrValue)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public string ReadProfileString(string bstrFilename, string bstrSectionName, string bstrValueName)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public int OpenFile(string bstrFilename, int bWrite)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public int CreateFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void CloseFile(int lHandle)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void WriteLine(int lHandle, string bstrLine)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public int ReadLine(int lHandle, out object pLine)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }
    }
    
    /// <summary>
    /// Adds no members, so it behaves exactly like PlugInHelper.
    /// </summary>
    public class PlugInHelperClass : PlugInHelper { }
}
