/*
 * Carries to ThreadWorkDone handlers whether the finished work was cancelled, fixed when
 * constructed.
 */
using System;

namespace PELRIMEX.Threads
{
    public class ThreadWorkDoneEventArgs : EventArgs
    {
        private bool _Cancelled;

        public ThreadWorkDoneEventArgs(bool cancelled)
        {
            _Cancelled = cancelled;
        }

        public bool Cancelled
        {
            get { return _Cancelled; }
        }
    }
}
