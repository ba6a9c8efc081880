// Stand-in for the first-person player package's FPSPlayer: only the hit points that the scripts read.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	// Starts at the health that MenuGamePlay.WinPanelContinue carried from the last level, else full.
	public float hitPoints = PlayerPrefs.GetFloat ("Health", 100f);
}
