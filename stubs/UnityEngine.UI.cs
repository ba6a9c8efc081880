// Stand-in for Unity's UI package (UnityEngine.UI): the text, image and button components that the
// scripts and the host use. Nothing is drawn; the host's `show` command prints their values.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Action onClick { get; set; }

		// A tap on a button that is not interactable or not active does nothing.
		internal void Click ()
		{
			if (interactable && gameObject.activeInHierarchy) {
				onClick?.Invoke ();
			}
		}
	}
}
