// Stand-in for the Firebase core SDK (namespace Firebase): FirebaseApp, DependencyStatus, FirebaseException, and
// Firebase.Extensions.TaskExtension.ContinueWithOnMainThread: the game calls it on the loop, so its continuation is
// given the loop's scheduler (TaskScheduler.Current there) and runs on the loop's thread, Unity's main thread.
// Also holds Later, the helper every Firebase stand-in answers through: the work runs, and the task completes,
// in an action given to UnityEngine.Engine.Post (start of the next frame, on the loop's thread), so the game's
// ContinueWith runs on a later frame. An exception thrown by the work faults the task.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseException : Exception
    {
        internal FirebaseException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
    }

    public sealed class FirebaseApp : IDisposable
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Later.Answer(() => DependencyStatus.Available);
        public void Dispose() { }
    }

    internal static class Later
    {
        internal static Task<T> Answer<T>(Func<T> work)
        {
            var source = new TaskCompletionSource<T>();
            Engine.Post(() =>
            {
                T result;
                try { result = work(); }
                catch (Exception e) { source.SetException(e); return; }
                source.SetResult(result);
            });
            return source.Task;
        }

        internal static Task Do(Action work) => Answer<object>(() => { work(); return null; });
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) =>
            task.ContinueWith(continuation, TaskScheduler.Current);

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) =>
            task.ContinueWith(continuation, TaskScheduler.Current);
    }
}
