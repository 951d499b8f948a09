/*
 * Checks ADManger's interstitial, cross-promotion window and banner height, and UmengManager's
 * reports, by reading what they write to the console. Output swaps Console.Out for a StringWriter
 * while the action runs and restores the original in finally, so a failing action does not leave
 * later output captured.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    static string Output(Action action)
    {
        TextWriter original = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }

    /// <summary>
    /// Splitting on '\n' leaves any '\r' at the end of a line, which the Contains check does not
    /// mind.
    /// </summary>
    static int Lines(string output, string text) => output.Split('\n').Count(l => l.Contains(text));

    [Fact]
    public void InitLoadsAnInterstitialThatShowInterstitialShowsAndReloads()
    {
        ADManger.inter.Init();
        Assert.True(GoogleMobileAd.IsInterstitialReady);
        // One show writes one interstitial line and no cross-promotion line, and another
        // interstitial is ready afterwards.
        string output = Output(ADManger.ShowInterstitial);
        Assert.Equal(1, Lines(output, "[ad] interstitial shown"));
        Assert.Equal(0, Lines(output, "[cross-promotion]"));
        Assert.True(GoogleMobileAd.IsInterstitialReady);
    }

    [Fact]
    public void WithoutNetworkInitAndShowInterstitialDoNothing()
    {
        // With no network, Init loads nothing and ShowInterstitial writes neither an ad line nor a
        // cross-promotion line.
        Application.internetReachability = NetworkReachability.NotReachable;
        ADManger.inter.Init();
        Assert.False(GoogleMobileAd.IsInterstitialReady);
        string output = Output(ADManger.ShowInterstitial);
        Assert.False(GoogleMobileAd.IsInterstitialReady);
        Assert.Equal(0, Lines(output, "[ad]") + Lines(output, "[cross-promotion]"));
    }

    [Fact]
    public void WithoutAnInterstitialTheCrossPromotionWindowShowsAtMostThreeTimes()
    {
        // Without Init no interstitial is loaded, so five shows fall back to the cross-promotion
        // window, which must appear only three times.
        string output = Output(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                ADManger.ShowInterstitial();
            }
        });
        Assert.Equal(3, Lines(output, "[cross-promotion] full-screen window shown"));
        Assert.Equal(0, Lines(output, "[ad]"));
    }

    [Fact]
    public void BannerHeightIsScaledTo1920AndIsZeroWhileHidden()
    {
        // The height is 0 until OnLevelWasLoaded, 300 once shown, 0 after Hide and 300 again after
        // Show, while the screen is 960 high.
        Screen.height = 960;
        Assert.Equal(0, ADManger.ADHight);
        Host.Raise("OnLevelWasLoaded", 0);
        Assert.Equal(300, ADManger.ADHight);
        ADManger.Hide();
        Assert.Equal(0, ADManger.ADHight);
        ADManger.Show();
        Assert.Equal(300, ADManger.ADHight);
    }

    [Fact]
    public void UmengReportsPauseResumeAndQuit()
    {
        new GameObject("Umeng").AddComponent<UmengManager>();
        string output = Output(() =>
        {
            Host.Raise("OnApplicationPause", true);
            Host.Raise("OnApplicationPause", false);
            Host.Raise("OnApplicationQuit");
        });
        // Line ends are replaced with | so the expected text does not depend on
        // Environment.NewLine.
        Assert.Equal("[Umeng Analytics] onPause|[Umeng Analytics] onResume|[Umeng Analytics] onKillProcess|", output.Replace(Environment.NewLine, "|"));
    }
}
