// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): setup always finds its dependencies,
// and analytics calls are printed, one line each, instead of being sent.
using System;
using System.Globalization;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavilableDisabled, UnavailableInvalid, UnavailableMissing, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    // A task that has already completed: its continuation runs at once, on the caller's thread.
    public class DependencyTask
    {
        public DependencyStatus Result { get; }
        internal DependencyTask(DependencyStatus result) { Result = result; }
        public void ContinueWith(Action<DependencyTask> continuation) => continuation(this);
    }

    public static class FirebaseApp
    {
        public static DependencyTask CheckAndFixDependenciesAsync() => new DependencyTask(DependencyStatus.Available);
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
