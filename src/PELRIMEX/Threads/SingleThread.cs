using System;
using System.Threading;
using System.Windows.Forms;

namespace PELRIMEX.Threads
{
    ///<summary>This class runs a thread that can report the progress to the window GUI thread
    ///and can determine when the thread is done.</summary>
    public class SingleThread
    {
        #region Private Fields

        private Thread _Thread;
        private bool _Working;
        private bool _ReportProgress;
        private ThreadWorkProgress _Progress;
        /// <summary>
        /// This is a Windows Forms timer, so Tick and both events run on the UI thread that created
        /// the instance, never on the worker.
        /// </summary>
        private System.Windows.Forms.Timer _Timer = null;

        #endregion Private Fields

        #region Public Events

        public event ThreadWorkDoneEventHandler ThreadWorkDone;

        public event ThreadWorkProgressEventHandler ThreadWorkProgress;

        #endregion Public Events

        #region Protected Methods

        protected virtual void OnThreadWorkDone(ThreadWorkDoneEventArgs e)
        {
            if (ThreadWorkDone != null)
            {
                // Raise the ThreadWorkDoneEvent event
                ThreadWorkDone(this, e);
            }
        }

        protected virtual void OnThreadWorkProgress(ThreadWorkProgressEventArgs e)
        {
            if (this.ThreadWorkProgress != null)
            {
                // Raise the ThreadWorkProgressEvent event
                this.ThreadWorkProgress(this, e);
            }
        }

        #endregion Protected Methods

        #region Public Properties

        ///<summary>Gets or sets timer interval.</summary>
        ///<value>Timer interval in milliseconds.</value>
        public int TimerInterval
        {
            get { return _Timer.Interval; }
            set { _Timer.Interval = value;}
        }

        public bool Working
        {
            get { return _Working; }
        }

        #endregion Public Properties

        /// <summary>
        /// The worker must poll this flag itself to stop; setting it does not stop the thread.
        /// </summary>
        public bool Cancelled
        {
            get { return _Progress.Cancelled; }
            set { _Progress.Cancelled = value; }
        }

        public bool ReportProgress
        {
            get { return _ReportProgress; }
            set
            {
                // The assignment is intentional: the value is stored, and progress is reset only
                // when reporting is switched on.
                if (_ReportProgress = value)
                {
                    _Progress.Reset();
                }
            }
        }

        public ThreadWorkProgress Progress
        {
            get { return _Progress; }
        }

        public SingleThread()
        {
            _Timer = new System.Windows.Forms.Timer();
            _Progress = new ThreadWorkProgress();

            // Set timer interval (in milliseconds).
            //  A value of 600 seems to update the statistics neither too often (slowing down the work, reducing performace)
            //  nor too seldom to rake the impression of aggressiveness and bad manners.
            _Timer.Interval = 600;
            // The instance must be created on a thread with a message loop, or the timer never
            // ticks.
            _Timer.Tick += new EventHandler(_Timer_Tick);
            _Timer.Enabled = false;
            _ReportProgress = false;
            _Working = false;
        }

        /// <summary>
        /// The end of the work is only noticed on a tick, so ThreadWorkDone can arrive up to one
        /// interval after Job returns.
        /// </summary>
        private void _Timer_Tick(object sender, EventArgs e)
        {
            // this code shall not be called when the thread has been just created and still has null reference
            // this also means that the user MUST set whatever kind of evetnt before you allow to call some method
            // that will prepair the thread
            if (_Thread != null && !_Thread.IsAlive)
            {
                // thread has gone
                _Timer.Enabled = false;
                _Working = false;
                OnThreadWorkDone(new ThreadWorkDoneEventArgs(_Progress.Cancelled));
                return;
            }

            // When the thread has ended, the done event is raised and no last progress event is
            // sent for that tick.
            if (_ReportProgress)
            {
                OnThreadWorkProgress(new ThreadWorkProgressEventArgs(_Progress));
            }
        }

        /// <summary>
        /// Starts the thread - raises the ThreadWorkDoneEvent event when done.
        /// </summary>
        /// <param name="stopOnAppClose">True - Thread runs as background,
        /// the user cannot access it in context of the GUI when it is running.
        /// When false then the user should be able to abort the thread whenever he wants,
        /// but then the thread might cause the appliaction to hang on close, when thread not finished.
        /// It follows that in threads whose Job takes longer to finish you should
        /// set this varaible in the constructor of the derived class.</param>
        public void DoWork(bool stopOnAppClose=false)
        {
            // A second call while work is running does nothing; it does not queue the work.
            if (_Working)
                return;
            _Working = true;

            // A fresh progress object is made for each run, so a Cancelled value set before DoWork
            // is lost.
            _Progress = new ThreadWorkProgress();

            _Thread = new Thread(this.Job);

            // A background thread is killed when the application exits; a foreground one keeps the
            // process alive until Job returns.
            _Thread.IsBackground = stopOnAppClose;
            // The SingleThread itself is passed to Job as its sender argument.
            _Thread.Start(this);
            _Timer.Enabled = true;
        }

        ///<summary>Aborts the thread.</summary>
        public void Abort()
        {
            try
            {
                // If DoWork was never called, _Thread is null and the exception is shown in the
                // message box.
                _Thread.Abort();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        ///<summary>Worker.</summary>
        protected virtual void Job(object sender)
        {
        }
    }
}
