// Stand-in for the Umeng Analytics SDK (namespace Umeng, class Analytics), which is not rebuilt
// here: each call writes one line on standard output.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause() => Console.WriteLine("[Umeng Analytics] onPause");

        public static void onResume() => Console.WriteLine("[Umeng Analytics] onResume");

        public static void onKillProcess() => Console.WriteLine("[Umeng Analytics] onKillProcess");
    }
}
