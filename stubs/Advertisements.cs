// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready, and
// showing one calls back at once as if it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string _placementId)
		{
			return true;
		}

		public static void Show(string _placementId, ShowOptions _options)
		{
			_options.resultCallback(ShowResult.Finished);
		}
	}
}
