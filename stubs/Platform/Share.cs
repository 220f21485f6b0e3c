// Stand-in for the share sheet (Telretor.Platform.Share): none can be had here, so it prints the
// picture's path and the message.
using System;

namespace Telretor.Platform
{
	public static class Share
	{
		public static void Picture (string path, string text) => Console.WriteLine ("share " + path + " " + text);
	}
}
