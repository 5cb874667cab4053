/*
 * Wraps the ThreadWorkProgress given to the constructor so progress handlers can read it through
 * WorkProgress.
 */
using System;

namespace PELRIMEX.Threads
{
    public class ThreadWorkProgressEventArgs : EventArgs
    {
        private ThreadWorkProgress _WorkProgress;

        public ThreadWorkProgressEventArgs(ThreadWorkProgress workProgress)
        {
            _WorkProgress = workProgress;
        }

        public ThreadWorkProgress WorkProgress
        {
            get { return _WorkProgress; }
        }
    }
}
