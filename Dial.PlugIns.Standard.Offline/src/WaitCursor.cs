using System;
using System.Windows.Input;

namespace Dial.PlugIns.Standard.Offline
{
    /// <summary>
    /// Shows the wait cursor until disposed, then restores the cursor it replaced.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
