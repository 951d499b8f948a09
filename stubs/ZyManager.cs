// Stand-in for the cross-promotion SDK's ZyManager, which is not rebuilt here: its window data is at
// hand, so isPopWindowDataLoaded() is true, and showFullCp() shows that window as a line on standard
// output.
using System;

public static class ZyManager
{
    public static bool isPopWindowDataLoaded() => true;

    public static void showFullCp() => Console.WriteLine("[cross-promotion] full-screen window shown");
}
