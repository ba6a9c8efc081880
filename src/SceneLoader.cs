/*
 * Runs the main menu. On start it requests an interstitial ad and shows a loading panel for 15
 * seconds, then fades to the menu. Level select and back swap panels behind a fade, and level
 * select enables a button for each Level key stored in PlayerPrefs. Loading a level fades out and
 * loads the scene by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public GameObject MenuUI, levelSelectUI, backButton;
    private float fadeTime;
    public GameObject AdsController,LoadingPanel;

    // Use this for initialization
    void Start()
    {
        
        AlternateAdCall.CallInterstitialAd("MainMenu");
        backButton.SetActive(false);
        
        
			StartCoroutine ("LoadingScreen");

		
    }

    private IEnumerator LoadingScreen()
    {
        LoadingPanel.SetActive(true);
        // Fixed 15 seconds of scaled time, not tied to any loading progress.
        yield return new WaitForSeconds(15f);
        StartCoroutine("waitChartboost");
    }

    public void LoadLevel(int i)
    {
        AlternateAdCall.CallInterstitialAd("LevelSelection");
        StartCoroutine(levelChange(i));

    }

    public void LevelSelect()
    {
        StartCoroutine("LevelSelectCoRoutine");
    }

    private IEnumerator LevelSelectCoRoutine()
    {

        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        MenuUI.SetActive(false);
        backButton.SetActive(true);
        levelSelectUI.SetActive(true);
        // Level1 is written every time, so the first button is unlocked on a first run.
        PlayerPrefs.SetString("Level1", "1");
        Debug.Log("coming? :" + PlayerPrefs.GetString("Level2"));
        // Key Level i maps to child i - 1 of the first child, e.g. Level1 to button 0 and Level14
        // to button 13; the loop ends at 14, so a Level15 key is not checked here.
        for (int i = 0; i < 15; i++)
        {
            if (PlayerPrefs.HasKey("Level" + i))
            {
                levelSelectUI.transform.GetChild(0).GetChild(i - 1).GetComponent<Button>().interactable = true;
                // Child 1 of each button is hidden once it is unlocked.
                levelSelectUI.transform.GetChild(0).GetChild(i - 1).GetChild(1).gameObject.SetActive(false);
            }

        }
        // The fade-in is started but not awaited; the coroutine ends here.
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(-1);
    }

    public void backButtonClick()
    {
        StartCoroutine("BackbuttonClickCoroutine");

    }

    private IEnumerator BackbuttonClickCoroutine()
    {
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        MenuUI.SetActive(true);
        backButton.SetActive(false);
        levelSelectUI.SetActive(false);
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(-1);
    }

    private IEnumerator levelChange(int levelIndex)
    {

        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        SceneManager.LoadScene(levelIndex);
        
    }

    public void Update()
    {

        // Greys the label of each of Level1 to Level7 that is still not interactable, repeated
        // every frame while level select shows.
        if(levelSelectUI.activeInHierarchy)
        {
			for (int i = 1; i < 8; i++) {
				if (!GameObject.Find ("Level" + i).GetComponent<Button> ().interactable) {
					GameObject.Find ("Level" + i).GetComponentInChildren<Text> ().color = Color.gray;
				}
			}
        }

    }

    /// <summary>
    /// Opens the app's store page through the market scheme.
    /// </summary>
    public void RateUs() {

        Application.OpenURL("market://details?id=" + "com.example.escapegame");
    }

    public void MoreApps()
    {

        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }

    /// <summary>
    /// Ends the loading screen: fade out, swap the loading panel for the menu, then fade back in.
    /// </summary>
    private IEnumerator waitChartboost ()
	{
		fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		
		LoadingPanel.SetActive(false);
		MenuUI.SetActive(true);
		levelSelectUI.SetActive(false);
		fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(-1);
	}

}
