// Stand-in for the ControlFreak2 touch controls package: the virtual sticks and held keys that the
// host's `stick`, `hold` and `release` commands set.
using UnityEngine;

namespace ControlFreak2
{
	public class TouchController : MonoBehaviour
	{
		internal readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public float GetAxis (string name) => axes.TryGetValue (name, out float value) ? value : 0f;
	}

	public static class CF2Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		public static bool GetKey (KeyCode key) => held.Contains (key);
	}
}
