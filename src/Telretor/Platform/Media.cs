namespace Telretor.Platform
{
	public static class Media
	{
		public static void OpenReview ()
		{
			UnityEngine.Application.OpenURL (Settings.GetStoreLink ());
		}

		public static void OpenPublisherFacebook ()
		{
			UnityEngine.Application.OpenURL ("https://www.facebook.com/example.publisher");
		}

		/// <summary>The store page is found by bundle; id numbers the app only on stores that use numbers.</summary>
		public static void OpenApplication (string id, string bundle)
		{
			UnityEngine.Application.OpenURL (Settings.GetStoreLink (bundle));
		}
	}
}
