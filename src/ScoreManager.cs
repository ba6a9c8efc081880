using UnityEngine;

/// <summary>
/// Holds whether the game ended with the mission done, which MenuGamePlay sets and reads.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public static bool gameOverWithSuccess;
}
