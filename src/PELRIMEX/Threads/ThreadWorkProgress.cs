/*
 * Bundles a status text, an integer progress value and a cancellation flag into one mutable
 * object; each property reads or writes its field directly, with no checks.
 */
using System;

namespace PELRIMEX.Threads
{
    public sealed class ThreadWorkProgress
    {
        private string _Status;
        private int _Progress;
        private bool _Cancelled;
        /// <summary>
        /// Delegates to Reset so a new instance starts with an empty status, zero progress and not
        /// cancelled.
        /// </summary>
        public ThreadWorkProgress()
        {
            this.Reset();
        }
        /// <summary>
        /// Stores both arguments as given, null or out-of-range included; cancellation always
        /// starts false.
        /// </summary>
        public ThreadWorkProgress(string status, int progress)
        {
            _Status = status;
            _Progress = progress;
            _Cancelled = false;
        }
        /// <summary>
        /// Restores the same defaults the parameterless constructor sets, so one instance can be
        /// reused.
        /// </summary>
        public void Reset()
        {
            _Status = String.Empty;
            _Progress = 0;
            _Cancelled = false;
        }
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }
        /// <summary>
        /// Accepts any int, so negative values or values above 100 are stored unchanged.
        /// </summary>
        public int Progress
        {
            get
            {
                return _Progress;
            }
            set
            {
                _Progress = value;
            }
        }
        public bool Cancelled
        {
            get
            {
                return _Cancelled;
            }
            set
            {
                _Cancelled = value;
            }
        }
    }
}
