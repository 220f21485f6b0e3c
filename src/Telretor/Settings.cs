namespace Telretor
{
	public static class Settings
	{
		public static float GetDesignResolutionWidth ()
		{
			return 1080;
		}

		public static float GetDesignResolutionHeight ()
		{
			return 1920;
		}

		/// <summary>The store page of an application, by default this game's.</summary>
		public static string GetStoreLink (string bundle = "com.example.game")
		{
			return "https://play.google.com/store/apps/details?id=" + bundle;
		}
	}
}
