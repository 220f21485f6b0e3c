/*
 * A button that, after the base click handling, asks Media to open the application given by id and
 * bundle.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Platform;

namespace Telretor.Application.Entities
{
	public class Application : Button
	{
		[Header ("Application settings")]
		public string bundle;
		public string id;

		protected override void OnPointerClick ()
		{
			base.OnPointerClick ();

			Media.OpenApplication (id, bundle);
		}
	}
}
