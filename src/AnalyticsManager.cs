using UnityEngine;
using UnityEngine.Events;
using System.Collections;

using Firebase.Analytics;
using Firebase.Extensions;

public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance = null;
    /// <summary>
    /// Becomes true only after Firebase setup completes; every LogEvent overload checks it.
    /// </summary>
    public static bool isInitialized;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            StartCoroutine(InitializeAnalytics());
        }
        else
            Destroy(gameObject);
    }

    // Use this for initialization
    public void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private IEnumerator InitializeAnalytics()
    {
        Initialization();
        yield return 0;
    }


    /// <summary>
    /// Before setup completes, the event is dropped rather than queued, and another setup attempt
    /// starts.
    /// </summary>
    public static void LogEvent(string parameterOne)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(parameterOne);
        }
        else
            Initialization();
    }


    public static void LogEvent(string parameterOne, string parameterTwo, double value)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(parameterOne, parameterTwo, value);
        }
        else
            Initialization();
    }

    public static void LogEvent(string parameterOne, string parameterTwo, int value)
    {
        if (isInitialized)
        {
            FirebaseAnalytics.LogEvent(parameterOne, parameterTwo, value);
        }
        else
            Initialization();
    }


    private static void Initialization()
    {
        // isInitialized changes inside this continuation, some time after the caller has returned.
        // It runs on the main thread, as the engine calls in InitializeFirebase need.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                // Set a flag here indicating that Firebase is ready to use by your
                // application.
                InitializeFirebase();
            }
            else
            {

                // isInitialized stays false, so each later LogEvent starts the check again.
                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    private static void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        // set the analytics properties

        FirebaseAnalytics.SetUserProperty(
              FirebaseAnalytics.UserPropertySignUpMethod,
              "Google");



        // Set the user ID.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);


        // Set last, so events are sent only after collection is enabled and the user ID is set.
        isInitialized = true;
    }
}
