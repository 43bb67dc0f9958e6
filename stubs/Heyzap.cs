// Stand-in for the Heyzap ads SDK: one blank rewarded ad, no network.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds : MonoBehaviour
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisher_id, int options)
		{
			HZIncentivizedAd.Fetch();
		}

		public static void ShowMediationTestSuite()
		{
			Debug.Log("Heyzap: mediation test suite (no ad networks on this machine)");
		}
	}

	public class HZIncentivizedAd : MonoBehaviour
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener = null;
		static bool available = false;

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			HZIncentivizedAd.listener = listener;
		}

		public static void Fetch()
		{
			available = true;
			Tell("available");
		}

		/// <summary>
		/// Raises show, complete and hide inside this call; the SDK raises them as the ad plays and
		/// closes.
		/// </summary>
		public static void Show()
		{
			if (!available)
				return;
			available = false;
			Tell("show");
			Tell("incentivized_result_complete");
			Tell("hide");
		}

		public static bool IsAvailable()
		{
			return available;
		}

		static void Tell(string state)
		{
			if (listener != null)
				listener(state, "");
		}
	}
}
