/*
 * Shows an ad on every second request, using a toggling counter, and otherwise runs the caller's
 * callback at once. When an ad is shown, the callback is stored and run once, after either ad type
 * reports hidden, failed or fetch failed.
 */
using System;
public class AdsManager
{
	private int adTick = -1;

	private Action _currentCallback;

	public bool shouldShowAd
	{
		get
		{
			// Starting from -1, the first read gives 0 (show) and the next gives 1 (skip), so they
			// alternate; every read advances the counter.
			this.adTick = (this.adTick + 1) % 2;
			return this.adTick == 0;
		}
	}

	public AdsManager()
	{
		HZInterstitialAd.setDisplayListener(delegate(string adState, string adTag)
		{
			if (adState.Equals("hide"))
			{
				this.Callback();
			}
			if (adState.Equals("failed"))
			{
				this.Callback();
			}
			if (adState.Equals("fetched_failed"))
			{
				this.Callback();
			}
		});
		HZVideoAd.setDisplayListener(delegate(string adState, string adTag)
		{
			if (adState.Equals("hide"))
			{
				this.Callback();
			}
			if (adState.Equals("failed"))
			{
				this.Callback();
			}
			if (adState.Equals("fetched_failed"))
			{
				this.Callback();
			}
		});
	}

	public void ShowAds(Action callback)
	{
		if (this.shouldShowAd)
		{
			// Stored so the display listener can resume the caller later. A second show before any
			// event replaces a callback that has not run.
			this._currentCallback = callback;
			if (HZVideoAd.isAvailable("default"))
			{
				HZVideoAd.show("default");
				return;
			}
			HZInterstitialAd.show("default");
		}
		else
		{
			callback();
		}
	}

	private void Callback()
	{
		if (this._currentCallback != null)
		{
			this._currentCallback();
			// Cleared so that a later event for the same ad does not run the caller again.
			this._currentCallback = null;
		}
	}
}
