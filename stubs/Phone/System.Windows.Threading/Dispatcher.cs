// Stands in for Silverlight's System.Windows.Threading.Dispatcher: the single UI thread's queue. BeginInvoke works from any thread;
// the device pumps the queue (PumpFor), which also drives DispatcherTimers and Storyboards by the clock.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        #region Fields
        private static readonly Dispatcher s_Current = new Dispatcher();
        private readonly Queue<Action> m_Queue = new Queue<Action>();
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();
        internal readonly List<DispatcherTimer> m_Timers = new List<DispatcherTimer>();
        internal event Action<TimeSpan> Tick;
        private Thread m_Thread;
        #endregion

        #region Properties
        public static Dispatcher Current
        {
            get { return s_Current; }
        }

        internal TimeSpan Now
        {
            get { return m_Clock.Elapsed; }
        }
        #endregion

        #region Methods
        public bool CheckAccess()
        {
            // Until BindToCurrentThread runs, this returns true on every thread, whereas
            // Silverlight's dispatcher is always tied to its UI thread.
            return m_Thread == null || m_Thread == Thread.CurrentThread;
        }

        /// <summary>
        /// Queued actions run only when RunPending or PumpFor is called, not from a message loop as
        /// in Silverlight.
        /// </summary>
        public DispatcherOperation BeginInvoke(Action a)
        {
            lock (m_Queue)
            {
                m_Queue.Enqueue(a);
                Monitor.PulseAll(m_Queue);
            }
            return new DispatcherOperation();
        }

        public DispatcherOperation BeginInvoke(Delegate d, params object[] args)
        {
            return BeginInvoke(() => d.DynamicInvoke(args));
        }

        public void BindToCurrentThread()
        {
            m_Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
        }

        public bool RunPending()
        {
            bool any = false;
            TimeSpan now = Now;
            DispatcherTimer[] timers;
            lock (m_Timers)
            {
                timers = m_Timers.ToArray();
            }
            foreach (DispatcherTimer timer in timers)
                any |= timer.TryFire(now);
            if (Tick != null)
                Tick(now);
            int count;
            lock (m_Queue)
            {
                count = m_Queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action a;
                lock (m_Queue)
                {
                    a = m_Queue.Dequeue();
                }
                Invoke(a);
            }
            return any || count > 0;
        }

        internal void Invoke(Action a)
        {
            try
            {
                a();
            }
            catch (Reflection.TargetInvocationException e)
            {
                Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }

        public void PumpFor(TimeSpan span)
        {
            TimeSpan end = Now + span;
            while (Now < end)
            {
                if (!RunPending())
                {
                    lock (m_Queue)
                    {
                        if (m_Queue.Count == 0)
                            Monitor.Wait(m_Queue, 10);
                    }
                }
            }
            RunPending();
        }
        #endregion
    }
}
