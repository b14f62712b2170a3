/*
 * Base of the import workers. Start and Stop drive a cooperative stop flag that subclasses check
 * between items. Each transition raises a Worker event first and then notifies the optional
 * observer.
 */
using System;

namespace ZenreVex.Import
{
    public abstract class Worker
    {
        public IWorkerObserver WorkerObserver;

        public bool IsStopping;

        private bool stopRequested;
        /// <summary>
        /// Stop only sets this flag, so the item in progress still finishes before the subclass
        /// notices it.
        /// </summary>
        protected bool StopRequested { get => stopRequested; set => stopRequested = value; }

        public event Action<Worker> Started;
        public event Action<Worker> Stopped;
        public event Action<Worker> Completed;

        protected object LockObject = new object();

        public virtual void Start()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                    WorkerObserver.OnPreviewStarted();

                // Starting while a stop is still in progress throws, and IsStopping is cleared by
                // the subclass once it has stopped.
                if (IsStopping)
                    throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

                StopRequested = false;
                OnStarted();
            }
        }

        public virtual void Stop()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                    WorkerObserver.OnPreviewStopped();

                // Both flags stay set until the running loop ends and reports Stopped.
                IsStopping = true;
                StopRequested = true;
            }
        }

        protected virtual void OnStarted()
        {
            Started?.Invoke(this);

            if (WorkerObserver != null)
                WorkerObserver.OnStarted();
        }

        protected virtual void OnCompleted()
        {
            Completed?.Invoke(this);

            if (WorkerObserver != null)
                WorkerObserver.OnCompleted();
        }

        protected virtual void OnStopped()
        {
            Stopped?.Invoke(this);

            if (WorkerObserver != null)
                WorkerObserver.OnStopped();
        }
    }
}
