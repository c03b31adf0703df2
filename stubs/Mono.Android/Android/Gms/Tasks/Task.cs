// Stand-in of Android.Gms.Tasks.Task and its listeners: a result that completes once; listeners
// added before or after completion hear it, posted to the main thread.
using System.Collections.Generic;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    public class Task : Java.Lang.Object
    {
        readonly List<System.Action> waiting = new List<System.Action>();

        public bool IsComplete { get; private set; }

        public bool IsSuccessful { get; private set; }

        public Java.Lang.Object Result { get; private set; }

        public Java.Lang.Exception Exception { get; private set; }

        internal static Task FromResult(Java.Lang.Object result)
        {
            var task = new Task();
            task.Complete(result, null);
            return task;
        }

        internal void Complete(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            List<System.Action> run;
            lock (waiting)
            {
                if (IsComplete)
                    return;
                Result = result;
                Exception = exception;
                IsSuccessful = exception == null;
                IsComplete = true;
                run = new List<System.Action>(waiting);
                waiting.Clear();
            }
            foreach (var action in run)
                StandIn.Phone.Post(action);
        }

        Task When(System.Action action)
        {
            lock (waiting)
            {
                if (!IsComplete)
                {
                    waiting.Add(action);
                    return this;
                }
            }
            StandIn.Phone.Post(action);
            return this;
        }

        public Task AddOnSuccessListener(IOnSuccessListener listener) => When(() => { if (IsSuccessful) listener.OnSuccess(Result); });

        public Task AddOnFailureListener(IOnFailureListener listener) => When(() => { if (!IsSuccessful) listener.OnFailure(Exception); });

        public Task AddOnCompleteListener(IOnCompleteListener listener) => When(() => listener.OnComplete(this));
    }
}
