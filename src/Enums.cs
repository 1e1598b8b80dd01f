/*
 * Declares the enums for ad networks, banner sizes and positions, analytics providers, store
 * platforms, combat and animation modes, item effects and match states. Every member is given an
 * explicit integer value.
 */
using System;

public enum AdNetworkTypeBanner
{
    ADMOBBANNER = 28,
    APPLOVINBANNER = 42
}

public enum AdmobBannerSize
{
    Banner = 1,
    MediumRectangle = 2,
    IABBanner = 3,
    Leaderboard = 4,
    SmartBanner = 5
}

public enum Analytics
{
    NoAnalytics = 0,
    Google = 16,
    Flurry = 17
}

public enum AnimationType
{
    Humanoid = 0,
    Generic = 1
}

public enum AttackType
{
    Unarmed = 0,
    MeleeWeapon = 1
}

public enum CAAnalytics
{
    FireBaseAnalytics = 1,
    GoogleAnalytics = 2,
    FlurryAnalytics = 3
}

public enum ConsoliAdsShowAdMechanism
{
    RoundRobin = 1,
    Priority = 2
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [Obsolete]
    TABLET_BANNER = 4,
    SMART_BANNER = 5
}

public enum ItemEffect
{
    Pulsing = 0,
    Fade = 1,
    None = 2
}

internal enum MatchState
{
    /// <summary>
    /// HasSymbolAndMatch (3) is the bitwise OR of HasSymbol (1) and HasMatch (2), so a value built
    /// by combining those two equals it.
    /// </summary>
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3
}

public enum MeleeType
{
    OnlyDefense = 0,
    OnlyAttack = 1,
    AttackAndDefense = 2
}

public enum NativeAds
{
    ADMOBNATIVEAD = 27
}

public enum Platform
{
    Google = 41,
    Apple = 42,
    Amazon = 43
}
