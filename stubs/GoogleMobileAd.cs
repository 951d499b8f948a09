// Stand-in for the ad SDK (GoogleMobileAd, GoogleMobileAdBanner): a plain stand-in for an ad
// network, which is not rebuilt here. After Init, LoadInterstitialAd makes one interstitial ready and
// raises OnInterstitialLoaded; ShowInterstitialAd shows it (a line on standard output), raises
// OnInterstitialOpened then OnInterstitialClosed, and it is no longer ready. A banner that it
// creates is shown, with a height in pixels from its size, until hidden.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    static bool initialized;

    public static readonly GoogleMobileAdController controller = new GoogleMobileAdController();

    public static bool IsInterstitialReady { get; private set; }

    public static void Init() => initialized = true;

    /// <summary>The stand-in's own: a test starts the SDK afresh, not initialised and with no
    /// listeners.</summary>
    public static void Reset()
    {
        initialized = IsInterstitialReady = false;
        controller.OnInterstitialLoaded = controller.OnInterstitialOpened = controller.OnInterstitialClosed = null;
    }

    public static void SetBannersUnitID(string android, string ios, string wp8) { }

    public static void SetInterstisialsUnitID(string android, string ios, string wp8) { }

    public static void AddTestDevice(string deviceId) { }

    public static void LoadInterstitialAd()
    {
        if (initialized && !IsInterstitialReady)
        {
            IsInterstitialReady = true;
            controller.OnInterstitialLoaded?.Invoke();
        }
    }

    public static void ShowInterstitialAd()
    {
        if (IsInterstitialReady)
        {
            IsInterstitialReady = false;
            Console.WriteLine("[ad] interstitial shown");
            controller.OnInterstitialOpened?.Invoke();
            controller.OnInterstitialClosed?.Invoke();
        }
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) => new GoogleMobileAdBanner(size);
}

public class GoogleMobileAdController
{
    public Action OnInterstitialLoaded;
    public Action OnInterstitialOpened;
    public Action OnInterstitialClosed;
}

/// <summary>Banner sizes, each valued by its height in density-independent pixels.</summary>
public enum GADBannerSize { BANNER = 50 }

public class GoogleMobileAdBanner
{
    public GoogleMobileAdBanner(GADBannerSize size)
    {
        // 360 density-independent pixels span the screen's width.
        height = (int)size * Screen.width / 360;
    }

    public int height { get; }

    public bool IsOnScreen { get; private set; } = true;

    public void Show() => IsOnScreen = true;

    public void Hide() => IsOnScreen = false;
}
