using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen black overlay on the "Fade" object. BeginFade moves its alpha towards opaque
/// for 1 and towards clear for -1.
/// </summary>
public class Fading : MonoBehaviour
{
	public float fadeSpeed = 0.8f;
	private int fadeDir = -1;
	private Image fadeImage;

	void Start ()
	{
		fadeImage = GetComponent<Image> ();
	}

	void Update ()
	{
		Color c = fadeImage.color;
		c.a = Mathf.Clamp01 (c.a + fadeDir * fadeSpeed * Time.deltaTime);
		fadeImage.color = c;
	}

	/// <summary>
	/// Returns the seconds a whole fade takes, so a caller that waits that long gets the fully
	/// faded frame.
	/// </summary>
	public float BeginFade (int direction)
	{
		fadeDir = direction;
		return 1f / fadeSpeed;
	}
}
