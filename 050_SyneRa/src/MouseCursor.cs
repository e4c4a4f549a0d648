/*
 * Temporarily overrides the WPF mouse cursor and puts back an earlier one. The constructor and
 * each state change store the override cursor in place at that moment, and Dispose or
 * RestorePreviousState reapply that stored value. Errors from cursor changes go to HandleException
 * and are not rethrown.
 */
using System;
using System.Windows.Input;
using SyneRa.Exceptions;

namespace SyneRa
{
    public class MouseCursor : IDisposable 
    {
        private Cursor _previousCursor;
        public MouseCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
        }

        public void Dispose() 
        {
            try
            {
                Mouse.OverrideCursor = _previousCursor;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void SetWaitingState()
        {
            try
            {
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Overwrites the saved cursor, so null, then Wait, then Arrow restores Wait rather than
        /// null.
        /// </summary>
        public void ShowNormalState()
        {
            try
            {
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void RestorePreviousState()
        {
            try
            {
                Mouse.OverrideCursor = _previousCursor;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
    }
}
