/*
 * Runs a worker on the calling thread. It takes items from an enumerator one at a time, handles
 * each and reports it to an observer. The loop ends when the items run out (Completed) or when a
 * stop is requested (Stopped).
 */
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorker<T> : Worker
    {
        public abstract void Handle(T item);

        private IEnumerationWorkerObserver<T> enumerationWorkerObserver;
        public IEnumerationWorkerObserver<T> EnumerationWorkerObserver
        {
            get => enumerationWorkerObserver;
            // Setting this observer also sets the base WorkerObserver, so base notifications reach
            // the same object.
            set
            {
                enumerationWorkerObserver = value;
                WorkerObserver = value;
            }
        }

        private IEnumerator<T> enumerator;
        public IEnumerator<T> Enumerator { get => enumerator; set => enumerator = value; }

        public EnumerationWorker(IEnumerator<T> enumerator)
        {
            Enumerator = enumerator;
        }

        public override void Start()
        {
            lock (LockObject)
            {
                // A start during a stop is ignored here, whereas the base Start throws.
                if (IsStopping)
                    return;
                if (EnumerationWorkerObserver != null)
                    EnumerationWorkerObserver.OnPreviewStarted();

                base.Start();
            }

            while (!StopRequested)
            {

                T item;
                // The enumerator is locked because several workers may share it, and MoveNext and
                // Current must be read together.
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;
                    item = Enumerator.Current;
                }

                Handle(item);

                OnItemHandled(item);
            }

            if (StopRequested)
            {
                // IsStopping is cleared only after OnStopped, so a Start called from a Stopped
                // handler is still ignored.
                StopRequested = false;
                OnStopped();
                IsStopping = false;
            }
            else
                OnCompleted();
        }

        protected void OnItemHandled(T item)
        {
            if (EnumerationWorkerObserver != null)
                EnumerationWorkerObserver.OnItemHandled(item);
        }
    }
}
