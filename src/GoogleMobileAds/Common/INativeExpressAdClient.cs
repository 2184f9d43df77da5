/*
 * Contract for a platform native express ad view client. A view is created for an ad unit, either
 * at an anchored AdPosition or at x and y coordinates. It is then loaded from an AdRequest and
 * shown, hidden or destroyed. Events report load success or failure, opening, closing and leaving
 * the app.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    public interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(
                string adUnitId, AdSize adSize, AdPosition position);

        void CreateNativeExpressAdView(
                string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();
        void HideNativeExpressAdView();
        void DestroyNativeExpressAdView();
    }
}
