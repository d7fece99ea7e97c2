// Stand-in for the Firebase SDK (Firebase, Firebase.Extensions, Firebase.Analytics): setup always finds
// its dependencies, and analytics calls are printed, one line each, instead of being sent.
using System;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavilableDisabled, UnavailableInvalid, UnavailableMissing, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        // A finished task's continuation runs at once when the caller is on the main thread; else it
        // is handed to the main thread's next frame.
        public static void ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            if (task.IsCompleted && EngineLoop.OnMainThread) continuation(task);
            else task.ContinueWith(done => EngineLoop.Post(() => continuation(done)));
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        static void Print(string line) => Console.WriteLine("analytics: " + line);
        public static void LogEvent(string name) => Print(name);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Print($"{name} {parameterName} = {parameterValue}");
        public static void LogEvent(string name, string parameterName, double parameterValue) =>
            Print($"{name} {parameterName} = {parameterValue.ToString(CultureInfo.InvariantCulture)}");
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Print("collection enabled " + enabled);
        public static void SetUserProperty(string name, string property) => Print($"user property {name} = {property}");
        public static void SetUserId(string userId) => Print("user id " + userId);
    }
}
