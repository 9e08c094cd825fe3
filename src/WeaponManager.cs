/*
 * Runs the weapon selection screen, where count is the index of the weapon on show and every
 * method uses it. NextWeapon, PreviousWeapon and ViewSelectedWeapon move count, UpdateStats
 * redraws the model and stat bars, and updateLockStatus reloads unlock flags from PlayerPrefs.
 * Buying checks and spends TotalScores, while a watched ad unlocks the weapon for free. play
 * stores the chosen index and switches to the mode canvas, where LevelMode or FreeMode load the
 * Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WeaponManager : MonoBehaviour {

	public Weapon[] weapons;
	/// <summary>
	/// Weapon i uses WeaponKeys[i] as its PlayerPrefs unlock key, so the Inspector order of weapons
	/// must match this list.
	/// </summary>
	public readonly string[] WeaponKeys= {"Pickup_m4", "Shotgun", "Ak47","MP5"}; 

	public GameObject FireRateImg, RangeImg, MagazineImg;
	public Text NameTxt;
	public Button playBtn, buyBtn;
	public GameObject BuyfailedPanel, BuySuccessPanel, lockPanel, ScorePanel;
	public Text priceTxt;
	public Image nameImage;
	public Sprite UnlockImg;
	public Sprite lockImg;
	public GameObject VideoNotAvailablePanel;
	public AudioClip ClickSound;
	public Canvas mainCanvas;
	public Canvas modeCanvas;

	int count;

	void Start () {
		// The first key is set to owned on every start, so that weapon is always playable.
		PlayerPrefs.SetInt ("Pickup_m4", 1);
		updateLockStatus ();
		UpdateStats ();
		RefreshScore ();
	}

	public void updateLockStatus () {
		for (int i = 0; i < weapons.Length; i++) { 
			// GetInt returns 0 for a missing key, so a weapon that was never bought or unlocked
			// reads as false. The buy and play buttons follow the weapon at count.
			weapons [i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt (WeaponKeys [i]));
			if (weapons [count].Unlocked) {
				buyBtn.interactable = false;
				buyBtn.gameObject.GetComponent<Image> ().sprite = UnlockImg;
				playBtn.interactable = true;
			} else {
				playBtn.interactable = false;
				buyBtn.interactable = true;
				buyBtn.gameObject.GetComponent<Image> ().sprite = lockImg;
			}
		}
	}

	void Update() {
		if (Input.GetKey (KeyCode.Escape)) {
			SceneManager.LoadScene ("MainMenu");
		}
	}
	public void NextWeapon()
	{
		PlayButtonClickSound();
		HideAllModels();

		// Wraps forward: with four weapons, count 3 becomes 4, which resets to 0.
		if (count<weapons.Length) {
			count++;
			if (count == weapons.Length) {
				count = 0;
			}
			UpdateStats ();
			if (weapons [count].Unlocked) {
				buyBtn.gameObject.SetActive (false);
				playBtn.gameObject.SetActive (true);
				lockPanel.SetActive (false);
			} else {
				lockPanel.SetActive (true);
				playBtn.gameObject.SetActive (false);
				buyBtn.gameObject.SetActive (true);
			}
		}
	}
	public void PreviousWeapon()
	{
		PlayButtonClickSound();

		HideAllModels ();
		if (count>=0) {
			count--;
			// Wraps backward: count 0 becomes -1, which jumps to the last index (3 with four
			// weapons).
			if (count == -1) {
				count = weapons.Length - 1;
			}
			UpdateStats ();

			if (weapons [count].Unlocked) {
				buyBtn.gameObject.SetActive (false);
				playBtn.gameObject.SetActive (true);
				lockPanel.SetActive (false);
			} else {
				lockPanel.SetActive (true);
				playBtn.gameObject.SetActive (false);
				buyBtn.gameObject.SetActive (true);
			}
		}
	}

	//weapon stat
	private void UpdateStats () {
		HideAllModels ();
		weapons [count].Model.SetActive (true);
		// The shown model is tinted grey after HideAllModels has reset every model to white.
		weapons [count].Model.GetComponent<Image> ().color = Color.grey; 
		NameTxt.text = weapons [count].name;

		float MaxFirerate=0;
		// The maximum is taken over all weapons and stored in a float, so the division is
		// fractional. For example, a fire rate of 6 against a maximum of 10 fills 0.6 of the bar
		// and reads 6/10.
		MaxFirerate = weapons.Max (x => x.firerate);
		FireRateImg.GetComponent<Image> ().fillAmount=weapons [count].firerate / MaxFirerate;
		FireRateImg.transform.GetChild(0).GetComponent<Text> ().text=weapons [count].firerate +"/"+MaxFirerate;

		float MaxRange=0;
		MaxRange = weapons.Max (x => x.range);
		RangeImg.GetComponent<Image> ().fillAmount=weapons [count].range / MaxRange;
		RangeImg.transform.GetChild(0).GetComponent<Text> ().text=weapons [count].range + "/" + MaxRange;

		float MaxMSize=0;
		MaxMSize = weapons.Max (x => x.MagazineSize);
		MagazineImg.GetComponent<Image> ().fillAmount=weapons [count].MagazineSize / MaxMSize;
		MagazineImg.transform.GetChild(0).GetComponent<Text> ().text=weapons [count].MagazineSize + "/" + MaxMSize;
		priceTxt.text = weapons [count].price.ToString ();
		nameImage.sprite = weapons [count].nameSprite;
	}

	private void HideAllModels () {
		foreach (Weapon wpn in weapons) {
			wpn.Model.SetActive (false);
			wpn.Model.GetComponent<Image> ().color = Color.white; 
		}
	}

	private void PlayButtonClickSound () {
		GetComponent<AudioSource> ().PlayOneShot (ClickSound);
	}

	public void BuyWeapon () {
		PlayButtonClickSound ();
		// TotalScores reads 0 if it was never saved. The model stays hidden while a result panel
		// is open, and CancelPanel, OkFalsi or Buy show it again.
		int score = PlayerPrefs.GetInt("TotalScores");
		weapons [count].Model.SetActive (false);
		if (score < weapons [count].price) {
			BuyfailedPanel.SetActive (true);
		} else if(score>=weapons [count].price){
			BuySuccessPanel.SetActive (true);
		}else {
			print ("I dont know what is happening at the Shop/BuyWeapon");
		}

	}
	public void CancelPanel (GameObject panelContainingCancelButton) {
		PlayButtonClickSound ();
		panelContainingCancelButton.SetActive (false);
		weapons [count].Model.SetActive (true);
	}
	public void OkFalsi (GameObject panelContainingCancelButton) {
		PlayButtonClickSound ();
		panelContainingCancelButton.SetActive (false);
		weapons [count].Model.SetActive (true);
	}
	public void Buy (GameObject panel) {
		// Spends the price: with 500 points, a 300-point weapon leaves 200. BuyWeapon opens the
		// success panel only when the score covers the price.
		int score = PlayerPrefs.GetInt ("TotalScores") - weapons [count].price;
		PlayerPrefs.SetInt ("TotalScores", score);
		PlayerPrefs.SetInt (WeaponKeys [count], 1);
		updateLockStatus ();
		RefreshScore ();
		panel.SetActive (false);
		weapons [count].Model.SetActive (true);
	}


	public void play () {
		// The index is stored under SelectedWeapon, and no scene loads here; only the canvases
		// swap.
		PlayerPrefs.SetInt ("SelectedWeapon", count);
		PlayButtonClickSound ();
		print("Play");
		mainCanvas.gameObject.SetActive (false);
		modeCanvas.gameObject.SetActive (true);
	}

	IEnumerator delayPlay () {
		yield return new WaitForSeconds (0.5f);
		print ("delayPlay");
	}

	public void RefreshScore () {
		ScorePanel.GetComponentInChildren<Text> ().text = PlayerPrefs.GetInt ("TotalScores").ToString();
	}


	/// <summary>
	/// NewWatchVideo calls this after a finished rewarded ad; it unlocks the current weapon without
	/// changing TotalScores.
	/// </summary>
	public void unlockWeaponByWatchingAdd () {
		PlayerPrefs.SetInt (WeaponKeys [count], 1);
		updateLockStatus ();
		RefreshScore ();
		weapons [count].Model.SetActive (true);
	}



	/// <summary>
	/// No range check is done, so index must lie between 0 and weapons.Length-1.
	/// </summary>
	public void ViewSelectedWeapon (int index) {
		count = index;
		UpdateStats ();
		updateLockStatus ();
	}

	public GameObject modeMessage_panel;
	//Change the Scene: CrazyLevelScene and LoadingScene
	public void LevelMode () {
		PlayerPrefs.SetString ("Scene", "CrazyLevelScene");
		SceneManager.LoadScene ("Loading");
	}

	public void FreeMode() {
		
		print ("Free Mode");
		int quest = PlayerPrefs.GetInt ("SavedQuest");
		// Free mode needs a SavedQuest of 10 or more; otherwise modeMessage_panel opens, and
		// MessageOk closes it.
		if (quest > 9) {
			PlayerPrefs.SetInt ("Quest", 20);
			PlayerPrefs.SetString ("Scene", "MainScene");
			SceneManager.LoadScene ("Loading");
		} else {
			modeMessage_panel.SetActive (true);
		}
	}

	public void MessageOk() {
		modeMessage_panel.SetActive (false);
	}


	/// <summary>
	/// Inspector data for one weapon; UpdateStats scales each stat against the largest value across
	/// all weapons.
	/// </summary>
	[Serializable]
	public class Weapon {
		[Tooltip(" M4, AK-47, ShotGun(Remington 870), MP5, SVD")]
		public string name;
		public int firerate;
		public int range;
		public int MagazineSize;
		public GameObject Model;
		public int price;
		public Sprite nameSprite;
		/// <summary>
		/// updateLockStatus overwrites this from PlayerPrefs, and true enables the play button.
		/// </summary>
		[Tooltip("false=Unlocked, true= Lock")]
		public bool Unlocked;
	}
}
