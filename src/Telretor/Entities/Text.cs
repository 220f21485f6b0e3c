/*
 * Shows a value's ToString in the UI Text on this object.
 */
namespace Telretor.Entities
{
	public class Text : Node
	{
		public void SetData (object value)
		{
			GetComponent<UnityEngine.UI.Text> ().text = value.ToString ();
		}
	}
}
