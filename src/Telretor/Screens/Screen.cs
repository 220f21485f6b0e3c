using System;

namespace Telretor.Screens
{
	/// <summary>
	/// Show creates the screen, Hide ends in Destroy. A screen whose CustomShow / CustomHide is
	/// false fades in on Show and fades out before it is hidden.
	/// </summary>
	public class Screen : Node
	{
		public void Show ()
		{
			Create ();
			if (!CustomShow ()) {
				SetFade (0);
				Sequence (Fade (0.2, 1));
			}
			OnShow ();
		}

		public void Hide (Action done = null)
		{
			Action hide = () => {
				Destroy ();
				OnHide ();
				done?.Invoke ();
			};
			if (CustomHide ()) {
				hide ();
			} else {
				Sequence (Fade (0.2, 0), Finish (hide));
			}
		}

		public virtual bool CustomShow ()
		{
			return false;
		}

		public virtual bool CustomHide ()
		{
			return false;
		}

		public virtual void OnShow ()
		{
		}

		public virtual void OnHide ()
		{
		}
	}
}
