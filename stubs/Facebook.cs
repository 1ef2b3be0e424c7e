// Plain stand-in for the Facebook SDK's sign-in and analytics service (Facebook.Unity.FB): nothing
// is sent; each call is printed.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("fb init");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("fb activate");
        }

        public static void LogAppEvent(string logEvent)
        {
            Console.WriteLine("event " + logEvent);
        }
    }
}
