/*
 * Shows the wait cursor for the life of a using block: construction saves the current override
 * cursor and Dispose restores it, so nested uses unwind in order.
 */
using System;
using System.Windows.Input;

namespace FillBlank.ViewModel
{
    public sealed class WpfWaitCursor : IDisposable
    {
        private readonly Cursor m_oldCursor;
        public WpfWaitCursor()
        {
            m_oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #region IDisposable Members
        public void Dispose()
        {
            Mouse.OverrideCursor = m_oldCursor;
        }
        #endregion
    }
}
