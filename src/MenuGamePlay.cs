/*
 * Runs the in-level UI and flow. On start it resets the static mission flags, hides the HUD behind
 * a welcome panel and, after five seconds and a fade, types out the scene's instruction text.
 * Update polls static flags set by other scripts (isGameOver, MissionCompleted, LockHasOpened,
 * ScoreManager.gameOverWithSuccess) each frame, shows or hides panels to match, and removes
 * SoldierTrigger in some scenes once health reaches 100. Pause toggles Time.timeScale. Every scene
 * change goes through levelChange, which restores time scale, requests an interstitial ad, fades
 * out and loads by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuGamePlay : MonoBehaviour
{

	public GameObject PauseBtn, ResumeMenu, gameOverPanel,instructionsMenu;
	public GameObject WelcomeMenu;

	/// <summary>
	/// True only between a pause click and the next one, matching Time.timeScale 0.
	/// </summary>
	public bool paused;
	private float fadeTime;
	/// <summary>
	/// Filled once in Start by SelectMessage; AutoTyping types it and the resume menu shows it.
	/// </summary>
	string InstructionsMessage=string.Empty;
	public GameObject Player, AdsController;
    public GameObject customControls;
	private int instructionsMessageIndex;
    public Text InstructionsText;
    public static bool GameHasJustStarted;
    public GameObject minimap;
    private int currentScene;
    private string instructionsPath = "Instructions";
    public GameObject healthBar;
    public Sprite[] LoadingScreenImages;
    /// <summary>
    /// Static so trigger scripts such as CameraViewObjectsDetector can end the game; reset in Start
    /// because static values survive scene loads.
    /// </summary>
    public static bool isGameOver;

    public GameObject PanelLock;
    /// <summary>
    /// Read every Update and reset in Start for the same reason as isGameOver.
    /// </summary>
    public static bool MissionCompleted,LockHasOpened;
    /// <summary>
    /// isGameOver stays true once set, so this guard keeps the video ad from being requested every
    /// frame.
    /// </summary>
    private bool unityShown;
    /// <summary>
    /// True while the lock panel is open, so resuming from pause leaves controls and minimap
    /// hidden.
    /// </summary>
    private bool openingTheLock;
	private bool fadeDone;

	// Use this for initialization
	void Start () {
       
        LockHasOpened = false;
        MissionCompleted = false;
        isGameOver = false;
        // The build index picks the instruction text and the next scene in WinPanelContinue and
        // GoToNextLevel.
        currentScene = SceneManager.GetActiveScene().buildIndex;
        InstructionsMessage =SelectMessage(currentScene);

		paused = false;
		healthBar.SetActive (false);
        minimap.SetActive(false);
		ResumeMenu.SetActive(false);
		customControls.SetActive(false);
		PauseBtn.SetActive(false);
		WelcomeMenu.SetActive(true);
		instructionsMenu.SetActive(false);
		// Named coroutine; starts the five-second welcome delay before the instructions appear.
		StartCoroutine("InstructionsMenu");






	}

	public void Update ()
	{
        

        // Forces landscape-left every frame, overriding any other orientation.
        if(Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        if(isGameOver)
        {
            if(!unityShown)
            {
                // Requires an active object named UnityAds, since GameObject.Find returns null
                // otherwise.
                GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");
                unityShown = true;
            }
            minimap.SetActive(false);
            PauseBtn.SetActive(false);
            gameOverPanel.SetActive(true);
            customControls.SetActive(false);
			healthBar.SetActive (false);

        }
        if(ScoreManager.gameOverWithSuccess==true)
        {
            healthBar.SetActive(false);
        }
        // Fill is hit points scaled by 100, so full health is 100; skipped while paused or after
        // game over.
        if (healthBar.activeInHierarchy && !isGameOver && !paused) {
			healthBar.transform.FindChild("bar").GetComponent<Image>().fillAmount=Player.GetComponent<FPSPlayer>().hitPoints/100;
		}
        // Refreshed every frame while the pause menu is visible.
        if(ResumeMenu.activeInHierarchy) {

            ResumeMenu.transform.FindChild("GameInstructions").GetComponent<Text>().text = InstructionsMessage;
        }
        // The health-bar check above already ran this frame, so the bar hides on the next frame
        // after success.
        if (MissionCompleted==true)
        {
            ScoreManager.gameOverWithSuccess = true;
        }
		// Food levels (build indices 3 and 14): reaching 100 hit points removes the object named
		// SoldierTrigger.
		if (currentScene == 3 || currentScene == 14) {
            if (Player.GetComponent<FPSPlayer>().hitPoints>=100)
            {
                Destroy(GameObject.Find("SoldierTrigger"));
            }
			
		}

        // Lock level (index 4): once LockHasOpened, undoes InstantiatePanelLock by restoring the
        // player, controls and minimap; this repeats every frame while the flag stays set.
        if(LockHasOpened==true && currentScene==4)
        {
            Destroy(GameObject.Find("SoldierTrigger"));
            Player.transform.root.gameObject.SetActive(true);
            // Checked for null because the panel is deactivated here and GameObject.Find skips
            // inactive objects on later frames.
            if (GameObject.Find("LHPanelLockMedium") != null && GameObject.Find("LHPanelLockMedium").activeInHierarchy == true)
            {

                GameObject.Find("LHPanelLockMedium").SetActive(false);
            }
            customControls.SetActive(true);
            minimap.SetActive(true);
            openingTheLock = false;
        }
        Debug.Log("Mission Completed? :" + MissionCompleted);
        // Same health rule as above for build indices 6 and 7.
        if(currentScene==6 || currentScene==7)
        {
            if(Player.GetComponent<FPSPlayer>().hitPoints>=100)
            {
                Destroy(GameObject.Find("SoldierTrigger"));
            }
        }

	}

	
	

	/// <summary>
	/// Build index 0 is the main menu.
	/// </summary>
	public void LoadMainMenu()
	{
        StartCoroutine(levelChange(0));

	}

	

	/// <summary>
	/// Reveals the HUD hidden in Start and hides the instructions panel.
	/// </summary>
	public void WelcomePanelContinueClick()
	{
		healthBar.SetActive (true);
        customControls.SetActive(true);
        instructionsMenu.SetActive(false);
        PauseBtn.SetActive(true);
        minimap.SetActive(true);
        GameHasJustStarted = false;

    }

    /// <summary>
    /// Saves hit points under Health, then loads the next index; 15 is the last level and returns
    /// to 0, otherwise, e.g., 7 loads 8.
    /// </summary>
    public void WinPanelContinue()
    {


        PlayerPrefs.SetFloat("Health", Player.GetComponent<FPSPlayer>().hitPoints);
        if (currentScene == 15)
        {
            StartCoroutine(levelChange(0));
        }
        else
        {
			StartCoroutine(levelChange(currentScene + 1));
        }

    }

    /// <summary>
    /// timeScale 0 also stalls WaitForSeconds coroutines such as AutoTyping until resume.
    /// </summary>
    public void OnClickPause ()
    {
		Debug.Log ("Entered Paused!");
        if (paused==false) {

			Time.timeScale = 0;
            customControls.SetActive(false);
            healthBar.SetActive(false);
            minimap.SetActive(false);

            paused = true;


        }

        else if (paused==true) {
            Time.timeScale = 1;
            healthBar.SetActive (true);
           // While the lock panel is up, controls and minimap stay hidden on resume.
           if(openingTheLock==false)
            {
                customControls.SetActive(true);
                minimap.SetActive(true);
            }
            paused = false;

        }
    }


    /// <summary>
    /// Maps build index to instruction text; any index outside 1 to 15 gets the default. It also
    /// assigns InstructionsMessage as a side effect.
    /// </summary>
    private string SelectMessage(int i)
    {
        

        switch(i)
        {
            case 1: InstructionsMessage = "\n  * A maintenance guy just left a wrench when he was leaving after fixing your bed. Find the wrench near your cell, you can crouch to pick it up. use that wrench to unlock the door. hit the door with the wrench 2 3 times to unlock it.";
                break;
            case 2: InstructionsMessage = "\n  * As you got out of the cell, clear your way and move forward. sometimes corridors are heavily guarded. kill any guard that tries to kill you. ";
                break;
            case 3: InstructionsMessage = "\n  * Just entered a food supplies area! get your health to 100% by finding any food item to eat! ";
                break;
            case 4: InstructionsMessage = "\n  * Lasers! use crouch to go beneath the laser, lasers will give you an electric shock and you will die instantly. Avoid to get in to the CCTV camera view. Destroy the CCTV camera Unlock the gate and escape the prison";
                break;
            case 5: InstructionsMessage = "\n  *  Got out from the prison cell, now get out of the jail building! kill anyone who tries to kill you ";
                break;
            case 6: InstructionsMessage = "\n  * You got some more items to eat! find the apples to restore your health. get your health to 100% to proceed";
                break;
            case 7: InstructionsMessage = "\n  *  Move forward! leave this area. you can either jump in to the water or find a way to reach your destination";
                break;
            case 8: InstructionsMessage = "\n  *  Its better to hide while moving forward. if a guard see you, he will alert the others!!";
                break;
            case 9: InstructionsMessage = "\n  *  You can always check the map for guidance, there are several animals that can hunt you down. when you get attacked, kill the animals!!";
                break;
            case 10: InstructionsMessage = "\n  *  Move forward to clear your way. again: Dont come to enemies sight!";
                break;
            case 11: InstructionsMessage = "\n  *  Find a destination mark in the map! reach the destination to signal the escape!!";
                break;
            case 12: InstructionsMessage = "\n  *  Lions, wolves or anyone! Kill any resistance that comes in your way, there might be wolves around here. keep your eyes open!!";
                break;
            case 13: InstructionsMessage = "\n  *  Look for the map for any markers to your destination";
                break;
            case 14: InstructionsMessage = "\n  *  Get your health regerated by eating some apples!!";
                break;
            case 15: InstructionsMessage = "\n  *  There is a chopper waiting for you. find it and earn your escape from the island! ";
                break;
            default: InstructionsMessage = "\n * Kill all the enemies";
                break;

        }

       

        return InstructionsMessage;

    }


   /// <summary>
   /// BeginFade's return value is used as the wait length, so the swap happens after the fade-out;
   /// the fade back in is not awaited before typing starts.
   /// </summary>
   private IEnumerator InstructionsMenu()
    {
        yield return new WaitForSeconds(5f);
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(-1);
       
        StartCoroutine("AutoTyping");
    }


    /// <summary>
    /// Resets timeScale first because this can run while paused, and at timeScale 0 the
    /// WaitForSeconds below would not finish.
    /// </summary>
    private IEnumerator levelChange(int levelIndex)
    {
        Time.timeScale = 1;
        AlternateAdCall.CallInterstitialAd("LevelSelection");
        fadeTime = GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds (fadeTime);
        SceneManager.LoadScene(levelIndex);

     }

    /// <summary>
    /// Appends one character every 0.05 s and replays the sound per letter, so 200 characters take
    /// about 10 seconds; existing text stays in front.
    /// </summary>
    private IEnumerator AutoTyping()
    {
        instructionsMenu.SetActive(true);
        WelcomeMenu.SetActive(false);
        foreach (char letter in InstructionsMessage)
        {

			InstructionsText.text += letter;
            InstructionsText.GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(0.05f);
        }
        InstructionsText.GetComponent<AudioSource>().Stop();
        

        

        
    }

    /// <summary>
    /// Writes a Level key for the next index, which SceneLoader's level select checks with HasKey;
    /// the stored value is not read there.
    /// </summary>
    public void GoToNextLevel() {
        PlayerPrefs.SetString("Level" + (currentScene + 1), "1");
        StartCoroutine( levelChange(currentScene + 1));
    }
    /// <summary>
    /// Five seconds of scaled time, then the same unlock-and-load path.
    /// </summary>
    private IEnumerator AutoNextLevel()
    {
        yield return new WaitForSeconds(5f);
        GoToNextLevel();
    }

    /// <summary>
    /// Hides the player's root object and HUD while the lock is worked; Update restores them once
    /// LockHasOpened is set in level 4.
    /// </summary>
    public void InstantiatePanelLock()
    {
        
        Player.transform.root.gameObject.SetActive(false);
        customControls.SetActive(false);
        minimap.SetActive(false);
        Debug.Log("Panel is locked true? "+PanelLock.activeInHierarchy);
        openingTheLock = true;
    }
	/// <summary>
	/// Starts AutoTyping again, which appends the message after any text already shown.
	/// </summary>
	public void Fading ()
	{
		
		StartCoroutine("AutoTyping");
	}


    
}
