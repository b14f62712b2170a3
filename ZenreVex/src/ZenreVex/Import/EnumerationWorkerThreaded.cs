/*
 * Spreads the enumeration over several tasks that share one enumerator, and reports Stopped or
 * Completed once the last task ends. Start returns after launching the tasks without waiting for
 * them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorkerThreaded<T> : EnumerationWorker<T>
    {
        private readonly int threadsCount;
        private List<Task> tasks = new List<Task>();

        protected EnumerationWorkerThreaded(IEnumerator<T> enumerator, int threadsCount) : base(enumerator)
        {
            this.threadsCount = threadsCount;
        }

        public override void Start()
        {
            if (WorkerObserver != null)
                WorkerObserver.OnPreviewStarted();

            if (IsStopping)
                throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

            // Holding the tasks lock while launching keeps a fast task's continuation from
            // emptying the list before the other tasks are added. With threadsCount zero no task
            // starts, and no end is ever reported.
            lock (tasks)
            {
                for (int i = 0; i < threadsCount; i++)
                {
                    // Launches are staggered by 100 ms, so four threads delay the return of Start
                    // by about 400 ms.
                    Thread.Sleep(100);
                    Task task = Task.Factory.StartNew(WorkerThread);
                    tasks.Add(task);
                    // The continuation runs whether the task finished or faulted, so an exception
                    // in Handle still counts as that task ending.
                    task.ContinueWith(OnTaskCompleted);
                }
            }

            OnStarted();
        }

        public void WorkerThread()
        {
            while (!StopRequested)
            {
                T item;
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;
                    item = Enumerator.Current;
                }

                Handle(item);

                OnItemHandled(item);
            }
        }

        public void OnTaskCompleted(Task task)
        {
            bool finished;
            lock (tasks)
            {
                tasks.Remove(task);
                // Only the task that empties the list raises the end notification.
                finished = tasks.Count == 0;
            }

            if (finished)
            {
                if (StopRequested)
                {
                    StopRequested = false;
                    OnStopped();
                    IsStopping = false;
                }
                else
                    OnCompleted();
            }
        }
    }
}
