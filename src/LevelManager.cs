/*
 * Runs one quest of a mission level. On Start it reads the quest index stored in PlayerPrefs and
 * asks the LevelMission component for that quest's targets, kill amounts and statement. It then
 * moves the player to the matching spawn point and brings that quest's enemy group into play.
 * Kills reported through targetKilled count down the Amount slots, while escapedTarget, outOfAmmo
 * and the countdown in Update lead to missionFailed. When isSuccess is true while startLevel is
 * set, Update starts an interstitial coroutine and missionSuccess, which ends in OnSuccess saving
 * the score and advancing the quest. The remaining public methods are UI handlers for pause,
 * settings, info, restart and scene loading.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/*---This script controls all the Quest Specific Actions of the special missions of the game---*/

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Index of the running quest, set by setLevelID; Update uses it to pick which AdN coroutine to
    /// start, and getLevelID returns it.
    /// </summary>
    [HideInInspector]
    public int levelID;
    public int tempLevelID;
    public Transform player;
    /// <summary>
    /// Update adds one for each zero entry in Amount and then sets it back to 0 in the same frame.
    /// </summary>
    [HideInInspector]
    public int counter = 0;
    public GameObject TargetPanel;
    /// <summary>
    /// Slots for the visible target icons; showTargets puts the n-th matching icon at entry n, so
    /// there must be at least as many entries as targets that match a child of TargetPanel.
    /// </summary>
    public Transform[] targetPanelPositions;
    /// <summary>
    /// One enemy group per quest index; setLevelProperties enables the group at questId, and Start
    /// then hides every parent.
    /// </summary>
    public GameObject[] zoneEnemies;
    /// <summary>
    /// Indexed by quest like zoneEnemies, so it needs an entry for every quest index that is
    /// loaded.
    /// </summary>
    public Transform[] playerPositions;                 //ARRAY TO HOLD PLAYER'S SPAWN POSITIONS
    private int panelPlace;
    public GameObject cfpp;
    public Transform[] animals;

    [HideInInspector]
    public bool startLevel = true;
    /// <summary>
    /// Remaining kill count per target slot, parallel to target; setLevelID replaces it with the
    /// array LevelMission returns, so targetKilled decrements that same array object.
    /// </summary>
    [HideInInspector]
    public int[] Amount = new int[12];
    /// <summary>
    /// Target name per slot, compared with killed or escaped names and with the names of
    /// TargetPanel's children.
    /// </summary>
    private string[] target = new string[9];
    /// <summary>
    /// When true, a kill that no slot counts fails the mission.
    /// </summary>
    private bool restriction;
    /// <summary>
    /// escapedTarget, outOfAmmo and targetKilled check this before starting missionFailed, so each
    /// of them starts it once; GameOver sets it without checking.
    /// </summary>
    private bool levelFail;
    public bool tutorial;
    public GameObject cutsceneCam, mainCam, map, targetPanel, mainCanvas;
    /// <summary>
    /// Quest index read from the PlayerPrefs key "Quest"; questProgression increments it and writes
    /// it back.
    /// </summary>
    private int questId;

    [Header("GUI FUNCTIONS VARIABLES")]
    public Canvas canvas;
    public Image panel;
    public Image pausePopUp;
    public Image SettingsPopUp;
    public Image InfoPopUp;
    public Image successPopUp;
    public Image rateUsPopUp;
    public Image failPopUp;
	public GameObject fpsPlayer;
    public GameObject ScorePanel;
    public GameObject questInfoPanel;


    public Image failWithSkipPopUp;


    /// <summary>
    /// Tracks whether the target panel was last animated open, so openCloseTargetPanel alternates
    /// the two animations.
    /// </summary>
    private bool open;
    private bool paused;
    private bool ChangeSettings;
    private bool infoPause;
    /// <summary>
    /// Stays false until panelOnStart has finished its six-second open and close sequence, so
    /// openCloseTargetPanel ignores taps until then.
    /// </summary>
    private bool allowInteraction;
    private AmmoText ammoText;
    private AudioClip buttonSound;
    /// <summary>
    /// First child of ScorePanel, found in initialSettings; Update writes into its Text every
    /// frame, so initialSettings must run before the first Update.
    /// </summary>
    private GameObject Score;

    public Text timerLabel;
    public float delayForPopUps = 1.0f;
    /// <summary>
    /// Seconds remaining; Update counts it down and shows it through formatTime. Quest 20 replaces
    /// it with 50000 in Start.
    /// </summary>
    public float timeLeft = 200;
    /// <summary>
    /// Cleared when the countdown reaches zero and by missionSuccess and missionFailed, which
    /// freezes the shown time.
    /// </summary>
    private bool allowTimer = true;

    public static int cutScene;
    public GameObject[] cutSceneElements;

    /// <summary>
    /// Delay in seconds before the mission statement popup opens.
    /// </summary>
    private float sec = 1.0f;

    public GameObject healthShadow, healthtext, crosshair;
    [HideInInspector]
    public bool IsCutSceneRunning;

    //Counters
    private static int SkipCounter = 0;

    /// <summary>
    /// Quest index as it was at Start, before any questProgression; Restart writes it back to
    /// "Quest" so the same quest loads again.
    /// </summary>
    private int saveQuestId;
    /// <summary>
    /// Read by Update; when true while startLevel is set, it starts the success sequence and is
    /// cleared there.
    /// </summary>
    public bool isSuccess;

    
    void Start()
    {
        // showGUI and initialSettings use inspector references, and initialSettings must cache
        // Score before Update reads it.
        showGUI();
        Screen.orientation = ScreenOrientation.Landscape;
        questId = PlayerPrefs.GetInt("Quest");
        print(questId);
        saveQuestId = questId;
        panelAnimOnStart();
        cfpp.SetActive(false);
        initialSettings ();
        mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
        // A stored "Tutorial" value of 0, which is also what an unset key returns, turns the
        // tutorial on.
        if (PlayerPrefs.GetInt ("Tutorial") == 0) {
            tutorial = true;
        } else {
            tutorial = false;
        }

        if (tutorial) {
            GetComponent<Tutorials> ().tutorialOk();
            print ("in tutorial :" + tutorial);
        }
        else{
            questId = PlayerPrefs.GetInt ("Quest");
            print( "Else Tutuorial");
        }

        // Loads targets and places the player for questId; this has to come before the loop below.
        setLevelID(questId);

        // By now setLevelID has enabled the quest's group and separateChildEnemies has detached
        // its children, so hiding every parent here leaves those detached enemies active while the
        // other groups stay off.
        foreach (GameObject enemy in zoneEnemies) {
            enemy.SetActive(false);
        }
        print("Amount " + Amount.Length);
        print("questId" + questId);

        // Quest 20 gets a countdown of 50000 seconds instead of the inspector value.
        if (questId == 20) {
            timeLeft = 50000;
        }

    }

		/// <summary>
		/// Each AdN waits 1.5 seconds, then shows one interstitial placement. Update picks them in
		/// turn by levelID, so levelID 7 uses Ad3.
		/// </summary>
		IEnumerator Ad1()
		{
			yield return new WaitForSeconds (1.5f);
			ConsoliAds.Instance.ShowInterstitial(6);}

		IEnumerator Ad2()
		{
		print("Add1");
			yield return new WaitForSeconds (1.5f);
		ConsoliAds.Instance.ShowInterstitial(7);
		}

		IEnumerator Ad3()
		{
			yield return new WaitForSeconds (1.5f);
			ConsoliAds.Instance.ShowInterstitial(8);}

		IEnumerator Ad4()
		{
			yield return new WaitForSeconds (1.5f);
			ConsoliAds.Instance.ShowInterstitial(9);}

		IEnumerator Ad5()
		{
		
			yield return new WaitForSeconds (1.5f);
			ConsoliAds.Instance.ShowInterstitial(10);}

    void Update()
    {
         // Escape opens the pause popup only when no cutscene is running and the popup is not
         // already open; InputControl.paused is set before the popup opens.
         if (Input.GetKeyDown(KeyCode.Escape) && !IsCutSceneRunning && !pausePopUp.gameObject.activeSelf)                                                 //ON PRESSING THE ESCAPE KEY THE GAME WILL BE PAUSED
        {
			fpsPlayer.GetComponent<InputControl>().paused = true;
            OnPause();
			print("Pause");
        }
        // The L key sets counter to the slot count and sets startLevel again.
        if (Input.GetKeyDown(KeyCode.L))
        {

            counter = Amount.Length;
            startLevel = true;

        }
       

        // Refreshes the score display every frame from the stored TotalScores.
        Score.GetComponent<Text>().text = PlayerPrefs.GetInt("TotalScores").ToString();

        if (startLevel)
        {
            // Counts the slots already down to zero; counter is reset at the end of this block, so
            // the count starts over each frame.
            for (int i = 0; i < Amount.Length; i++)
            {
                if (Amount[i] == 0)
                {
                    counter++;
                }
            }

            // Each levelID from 0 to 19 has its own branch, and the ad used repeats every five
            // levels, so levelID 14 uses Ad5 and 15 uses Ad1. Every branch clears startLevel and
            // isSuccess, so the sequence starts once; a levelID outside 0 to 19 matches no branch.
            if (isSuccess && levelID == 0)
            {
                startLevel = false;
                isSuccess = false;

                StartCoroutine(Ad1());
                StartCoroutine(missionSuccess());
                print("lvl successssss");
            }

					if (isSuccess && levelID == 1)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad2());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 2)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad3());
						StartCoroutine(missionSuccess());
					}
				
					if (isSuccess && levelID == 3)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad4());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 4)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad5());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 5)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad1());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 6)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad2());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 7)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad3());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 8)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad4());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 9)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad5());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 10)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad1());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 11)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad2());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 12)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad3());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 13)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad4());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 14)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad5());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 15)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad1());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 16)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad2());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 17)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad3());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 18)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad4());
						StartCoroutine(missionSuccess());
					}

					if (isSuccess && levelID == 19)
					{
						startLevel = false;
						isSuccess = false;
					
					StartCoroutine(Ad5());
						StartCoroutine(missionSuccess());
					}


            counter = 0;
        }




        if (allowTimer)
        {

            // Counts down in frame time. On crossing zero the value is clamped to 0 and timing
            // stops, so GameOver is reached once from here.
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                timeLeft = 0;
                allowTimer = false;
                print("HEllo");
                GameOver();
            }
        }
        // The label is updated every frame, even after the timer stops, and then shows the frozen
        // value.
        timerLabel.text = formatTime((int)timeLeft);


    }

    /// <summary>
    /// Turns whole seconds into MM:SS, with hours dropped by the % 3600. Example: 3725 gives 3725 %
    /// 3600 = 125, then 125 / 60 = 2 minutes and 3725 % 60 = 5 seconds, so "02:05".
    /// </summary>
    private static string formatTime(int secs)
    {
        int minutes = secs % 3600 / 60;
        secs %= 60;
        return string.Format("{0:D2}:{1:D2}", minutes, secs);
    }

    public void questSuccessfull()
    {

        StartCoroutine(QuestSuccessRoutine());

    }
    IEnumerator QuestSuccessRoutine()
    {
        yield return new WaitForSeconds(1);


    }

    public void questProgression()
    {
        print("from questProgression()");
        
		// The quest is marked in CLProgress and advanced only below 19, so questId never goes past
		// 19; at 19 the same index is saved again.
		if (questId < 19)
        {
			GetComponent<CLProgress>().updateLevel("Quest", questId);
            questId++;
        }

		PlayerPrefs.SetInt("Quest", questId);
    }

    public void NextLevelLoad()
    {
        // LoadScene does not switch scenes at once, so resetEnemies still runs on this scene's
        // objects, using the questId already advanced by questProgression.
        SceneManager.LoadScene("CrazyLevelScene");
        resetEnemies(questId);
    }

    public IEnumerator missionSuccess()
    {
        // The timer stops at once; after 1 second the HUD hides, and 3 seconds later the success
        // sound plays and OnSuccess opens a popup, 4 seconds in all.
        allowTimer = false;
        yield return new WaitForSeconds(1f);
        hideGUI();
        yield return new WaitForSeconds(3f);
        GetComponent<AudioSource>().PlayOneShot(GetComponent<SoundContainer>().successSound, 1f);
        OnSuccess();
    }

    public void GameOver()
    {
        StartCoroutine(missionFailed());
        levelFail = true;
    }

    IEnumerator missionFailed()
    {
        // The cfpp object is hidden and the timer stopped before the delay, so both are done
        // when the fail popup opens.
        cfpp.SetActive(false);
        allowTimer = false;
        yield return new WaitForSeconds(1f);
        // After the one-second delay the fail sound plays and OnFailed chooses which fail popup to
        // show.
        GetComponent<AudioSource>().PlayOneShot(GetComponent<SoundContainer>().failSound, 1f);
        OnFailed();
    }

    private void setLevelProperties(int questId)
    {
        print("setLevelProperties");
        // wait() only delays inside its own coroutine; the lines below run at once.
        StartCoroutine(wait());
        // playerPositions and zoneEnemies must both have an entry at questId; the player is moved
        // only if one is assigned.
        if (player)
        {
            player.transform.position = playerPositions[questId].position;
            print("player Spawn pos: " + playerPositions[questId].gameObject.name);
            player.transform.rotation = playerPositions[questId].rotation;
        }

        zoneEnemies[questId].SetActive(true);
        // Unparents the group's enemies so they stay active when Start hides every zoneEnemies
        // parent.
        separateChildEnemies(zoneEnemies[questId]);

        // The mission statement popup opens after sec seconds, 1 by default.
        StartCoroutine(waitForCutScene(sec));


    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
    }

    public void setLevelID(int levelID)
    {

        this.levelID = levelID;
        // setQuest returns false when levelID is past the configured levels. The side icons and
        // player placement below run anyway, but no targets are loaded.
        bool status = GetComponent<LevelMission>().setQuest(levelID);
        GetComponent<LevelMission>().setsideicons(levelID);
        setLevelProperties(this.levelID);
        if (status)
        {
            startLevel = true;
            target = GetComponent<LevelMission>().getLevelTarget();
            print("Target " + target[0]);
            // This is the array held by LevelMission, last rebuilt by setsideicons.
            Amount = GetComponent<LevelMission>().getLevelTargetAmount();
            print("Amount " + Amount[0]);
            restriction = GetComponent<LevelMission>().getRestrictionStatus();
            showTargets();
        }

    }

    

    IEnumerator waitForCutScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        showLevelInfo(GetComponent<LevelMission>().getStatement());
    }

    /// <summary>
    /// For each target name, every TargetPanel child with that exact name is shown, moved to the
    /// next free slot and given its amount. Example: targets A and B that both match children put A
    /// at slot 0 and B at slot 1. panelPlace is reset at the end for the next call.
    /// </summary>
    private void showTargets()
    {

        for (int i = 0; i < target.Length; i++)
        {
            for (int j = 0; j < TargetPanel.transform.childCount; j++)
            {
                GameObject child = TargetPanel.transform.GetChild(j).gameObject;
                if (target[i] == child.name)
                {
                    child.SetActive(true);
                    child.transform.localPosition = targetPanelPositions[panelPlace].transform.localPosition;
                    child.GetComponentInChildren<Text>().text = Amount[i].ToString();
                    panelPlace++;
                }
            }
        }

        panelPlace = 0;
    }

    public void escapedTarget(string targetName)
    {
        if (levelFail)
            return;
        for (int i = 0; i < target.Length; i++)
        {
            // Only names that equal one of the targets fail the mission; other escapes are
            // ignored.
            if (targetName == target[i])
            {
                StartCoroutine(missionFailed());
                levelFail = true;
                break;
            }
        }
    }

    /// <summary>
    /// Fails the mission unless it has already failed.
    /// </summary>
    public void outOfAmmo()
    {
        if (levelFail)
            return;
        StartCoroutine(missionFailed());
        levelFail = true;
    }

    public void targetKilled(string targetName)
    {
        print(targetName + "DIEEE");
        // Whitespace is removed before comparing, so a reported name of "Red Deer" matches the
        // target "RedDeer".
        targetName = Regex.Replace(targetName, @"\s", string.Empty);
        print("Target " + target[0]);
        print("Amount " + Amount[0]);
        if (Amount.Length > 1)
            print("Amount at index 2 " + Amount[1]);
        print("amount length" + Amount.Length);
        print("Targetlength" + target.Length);
        print("Target NAme: " + targetName);

        bool counted = false;
        // Every slot with this name and an amount above zero loses one, so duplicate target names
        // each count the same kill; slots already at 0 are skipped. A slot that reaches 0, for
        // example going from 1 to 0, turns its sidepopup count green. sidepopup.targetamounts is
        // indexed like target.
        for (int i = 0; i < target.Length; i++)
        {
            if (targetName.Equals(target[i]) && Amount[i] > 0)
            {
                counted = true;
                Amount[i] = Amount[i] - 1;
                int amount = Amount[i];
                print("amounttt   :" + amount);
                if (amount <= 0)
                {
                    GetComponent<sidepopup>().targetamounts[i].color = Color.green;
                }

                GetComponent<sidepopup>().targetamounts[i].text = amount.ToString();
            }
        }

		// A restricted level fails once, when no slot counted the kill.
		if (restriction && !counted && !levelFail)
		{
			StartCoroutine (missionFailed());
			levelFail = true;
			print("Mission Failed");
		}

    }

    private void separateChildEnemies(GameObject enemies)
    {
        // Unparents every child of the group; after this, turning the group off or on no longer
        // affects those enemies.
        enemies.transform.DetachChildren();

    }

    public int getLevelID()
    {
        return levelID;
    }

    public void openNextLevel()
    {
        questProgression();
        NextLevelLoad();
    }

    /// <summary>
    /// Hides every enemy group parent; enemies already detached from their parent are not affected.
    /// </summary>
    public void disableEnemies()
    {
        foreach (GameObject enemy in zoneEnemies)
        {
            enemy.SetActive(false);

        }
    }

    void activatingEnemies(int quest)
    {
        zoneEnemies[quest].SetActive(true);
    }


    /// <summary>
    /// Hides every group, then shows only the one at questId.
    /// </summary>
    public void resetEnemies(int questId)
    {
        disableEnemies();
        activatingEnemies(questId);
    }


    public void startNext()
    {
        questProgression();
    }

    private void initialSettings()
    {

        // Every popup starts hidden; each one is opened later by its own handler.
        pausePopUp.gameObject.SetActive(false);
        successPopUp.gameObject.SetActive(false);
        failPopUp.gameObject.SetActive(false);
        InfoPopUp.gameObject.SetActive(false);
        questInfoPanel.gameObject.SetActive(false);
        rateUsPopUp.gameObject.SetActive(false);
        failWithSkipPopUp.gameObject.SetActive(false);
        SettingsPopUp.gameObject.SetActive(false);

        buttonSound = GetComponent<SoundContainer>().buttonSound;

        // The score text is expected to be the first child of ScorePanel.
        Score = ScorePanel.transform.GetChild(0).gameObject;

    }

    //open and close the target panel

    public void openCloseTargetPanel()
    {
        // Taps are ignored until panelOnStart has finished.
        if (!allowInteraction)
            return;
        if (!open)
        {
            // Each tap plays the opposite animation of the last one and flips open.
            panel.GetComponent<Animation>().CrossFade("openTargetPanel");
            open = true;
        }

        else
        {
            panel.GetComponent<Animation>().CrossFade("closeTargetPanel");
            open = false;
        }

    }

    public void hideGUI()
    {
        // hideGUI and showGUI switch the same HUD objects and the main canvas; popups call hideGUI
        // before showing and showGUI when they close.
        crosshair.SetActive(false);
        healthtext.SetActive(false);
        healthShadow.SetActive(false);
        cfpp.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
    }

    public void showGUI()
    {
        crosshair.SetActive(true);
        healthtext.SetActive(true);
        healthShadow.SetActive(true);
        cfpp.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }


    //Play Button Sound
    void playButtonSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonSound, 1f);
    }



    //Here we open and close the target panel on start of the level
    IEnumerator panelOnStart()
    {
        // Opens the panel, closes it after 3 seconds, and allows manual toggling after 3 more
        // seconds.
        panel.GetComponent<Animation>().CrossFade("openTargetPanel");
        yield return new WaitForSeconds(3f);
        panel.GetComponent<Animation>().CrossFade("closeTargetPanel");
        yield return new WaitForSeconds(3f);
        allowInteraction = true;
    }


    public void PauseMenu()
    {
        // Shows interstitial placement 3, hides the HUD, then opens the pause popup through
        // OnPause.
        ConsoliAds.Instance.ShowInterstitial(3);
		playButtonSound();
        hideGUI();
		fpsPlayer.GetComponent<InputControl>().paused = true;
		OnPause();
    }

    public void Settings()
    {
        playButtonSound();
        fpsPlayer.GetComponent<InputControl>().ChangeSettings = true;
    }

    public void Home()
    {   
        
        // Shows interstitial placement 5 before loading the main menu.
        ConsoliAds.Instance.ShowInterstitial(5);
        playButtonSound();
        SceneManager.LoadScene("MainMenu");
    }

    public void skipLevel()
    {
        questProgression();
        NextLevelLoad();
    }

    public void RateUs()
    {
        // Opens the store page for the package name defined in Constants through the market URL
        // scheme.
        Application.OpenURL("market://details?id=" + Constants.PACKAGE_NAME);
        rateUsPopUp.gameObject.SetActive(false);
    }

    public void Restart()
    {
        // Writes back the quest index from Start, so a success that already advanced "Quest" is
        // undone, then reloads through the Loading scene.
        ConsoliAds.Instance.ShowInterstitial(4);
        playButtonSound();
        PlayerPrefs.SetInt("Quest", saveQuestId);
        SceneManager.LoadScene("Loading");
    }

    public void Resume()
    {
        // Closes the pause popup and shows the HUD again.
        playButtonSound();
        showGUI();
        pausePopUp.gameObject.SetActive(false);
		fpsPlayer.GetComponent<InputControl>().paused = true;
    }


    public void zoom()
    {
        fpsPlayer.GetComponent<InputControl>().zoom = true;
    }

    public void OnPause()
    {
        playButtonSound();
        // The button sound plays on every call, but the popup opens only when it is closed and no
        // cutscene is running.
        if (!pausePopUp.IsActive() && !IsCutSceneRunning)
        {
            print("PAUSED");
            pausePopUp.gameObject.SetActive(true);
            paused = true;
        }
    }


    public void OnChangeSettings()
    {
        playButtonSound();
        // Toggles the settings popup, hiding the HUD while it is open and showing it again when it
        // closes.
        if (!ChangeSettings)
        {
            print("PAUSED");
            SettingsPopUp.gameObject.SetActive(true);
            ChangeSettings = true;
            hideGUI();
        }
        else
        {
            
            print("PLAY");
            SettingsPopUp.gameObject.SetActive(false);
            ChangeSettings = false;
            showGUI();
        }

    }

    public void SettingsOk()
    {
        playButtonSound();
        fpsPlayer.GetComponent<InputControl>().ChangeSettings = true;
        // Saves the sensitivity and volume held by SoundAndSensitivityManager to PlayerPrefs.
        PlayerPrefs.SetFloat("MouseSensitivity", GetComponent<SoundAndSensitivityManager>().Sensitivity);
        PlayerPrefs.SetFloat ("VolumeLevel", GetComponent<SoundAndSensitivityManager> ().Volume);
    }

    public void OnSuccess()
    {
        //Reward Experiences according to levels completed
        int totalScores = PlayerPrefs.GetInt("TotalScores");
        // The score earned is read from experiencebase and added to the running total.
        int earnedScores = GetComponent<experiencebase>().obtained_score;
        print("experience added   :" + earnedScores);
        totalScores = totalScores + earnedScores;

        PlayerPrefs.SetInt("TotalScores", totalScores);
       
        // Advances the quest before any popup is shown, so Restart has to restore saveQuestId to
        // replay this quest.
        questProgression();

        // A stored "Level" of 2 or 8 shows the rate-us popup instead of the success popup; player
        // input is stopped either way.
        if (PlayerPrefs.GetInt ("Level") == 2 || PlayerPrefs.GetInt("Level") == 8) {
			rateUsPopUp.gameObject.SetActive (true);
		} 
		else {
			successPopUp.gameObject.SetActive (true);
		}

        hideGUI ();
        fpsPlayer.GetComponent<InputControl>().stopped = true;
    }



    public void OnFailed ()
    {
        // SkipCounter is static, so it keeps its value across scene reloads. The first failure
        // shows the plain popup and the second shows the skip popup and resets the count, so the
        // two alternate.
        SkipCounter++;
        hideGUI ();
        fpsPlayer.GetComponent<InputControl>().stopped = true;
        if (SkipCounter >= 2)
        {
            failWithSkipPopUp.gameObject.SetActive(true);
            SkipCounter = 0;
        }
        else
        {
            failPopUp.gameObject.SetActive(true);
        }
    }

    public void nextLevel()
    {
        
        
        // Calls NextLevelLoad on the LevelManager of this same GameObject.
        GetComponent<LevelManager>().NextLevelLoad();
    }

    public void panelAnimOnStart()
    {
        StartCoroutine(panelOnStart());
    }


    public void showLevelInfo(string mission)
    {
        InfoPopUp.gameObject.SetActive(true);
        // Writes the statement into the first Text found under InfoPopUp.
        InfoPopUp.GetComponentInChildren<Text>().text = mission;
    }


    public void StartOk()
    {

        // Shows interstitial placement 12, closes the info popup, restores the HUD and clears
        // IsCutSceneRunning so Escape can pause again.
        ConsoliAds.Instance.ShowInterstitial(12);
        showGUI();
        InfoPopUp.gameObject.SetActive(false);
        IsCutSceneRunning = false;
    }


    // Stats Panel

    public void  InfoPanel()
    {
        playButtonSound();
        hideGUI();
        fpsPlayer.GetComponent<InputControl>().infoPause = true;   
    }

    public  void OpenInfoPanel()
    {
        playButtonSound();

        // Toggles the quest info panel, refilling its text from LevelMission's current statement
        // each time it opens.
        if (!infoPause)
        {
            print("PAUSED");
            questInfoPanel.gameObject.SetActive(true);
            questInfoPanel.GetComponentInChildren<Text>().text = GetComponent<LevelMission>().getStatement();
            infoPause = true;
        }
        else
        {
            print("PLAY");
            questInfoPanel.gameObject.SetActive(false);
            infoPause = false;
        }
    }

    public void close(GameObject panel)
    {
        playButtonSound();
        showGUI();
        // Shows the HUD again and sets InputControl.infoPause.
        fpsPlayer.GetComponent<InputControl>().infoPause = true;   
    }
}
