/*
 * Runs the score and setup side of a level. On Start it reads the level number from the
 * LevelManager on the same GameObject, hides the objects listed for the saved quest, picks a
 * target score, and for levels 10 to 19 shows one terrain area. The public increase methods spawn
 * UI popups on the canvas and add to obtained_score. Only increasescore compares that total with
 * totl_score and flags LevelManager.isSuccess. IsScoreSystem, set during Start, decides both which
 * panels are shown and whether reaching the target counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class experiencebase : MonoBehaviour
{
    [Header("pref")]
    public GameObject[] starpref;
    /// <summary>
    /// UI images spawned onto the canvas as bonus popups: the star one by increasescore_bonus, the
    /// gun one by increa_gun_sescore_bonus.
    /// </summary>
    public Image star_can_pref, gun_can_pref;
    [Header("sounds")]
	public AudioClip woodensound_small ;
	public AudioClip glass_break ;
    public AudioClip foodsound_small;
    [Header("terrain objects")]
    public GameObject FruitShop, GeneralStore,Kitchen,Hall,DomeJungle,Parking;
    /// <summary>
    /// total_test shows the target and obtained_text the running score; total_test is hidden when
    /// the level has no score target.
    /// </summary>
    public Text total_test, obtained_text;
    /// <summary>
    /// HideInInspector only covers obtained_score, the next declaration, so totl_score below is
    /// still set in the inspector.
    /// </summary>
    [HideInInspector]
    public int obtained_score ;
    /// <summary>
    /// Overwritten in Start for levels 0 to 20; for any other level id the inspector value stays
    /// and no text is updated.
    /// </summary>
    public int totl_score ;
    /// <summary>
    /// Popup text prefab for increasescore, shown as a plus sign followed by the points.
    /// </summary>
    public Text Text_pref;
    public GameObject canvas;
    /// <summary>
    /// Set true once Start assigns a target for levels 0 to 19; it stays false for level 20 and
    /// unknown ids, which turns off success-by-score and hides the score panel.
    /// </summary>
    bool IsScoreSystem=false;
    public GameObject TargetPanel, scorepanel, TimePanel;
    /// <summary>
    /// Indexed by the saved Quest value, not by levelID, so it needs one entry for every quest
    /// value that can be stored.
    /// </summary>
    public DisableLevelObjects[] disableLvlObj;
    // set he totsls score as desired for each level 
    void Start()
    {
        int lvl = GetComponent<LevelManager>().levelID;
        Debug.Log("level id " + lvl);
        // Runs before any score setup, so an exception here, such as a Quest value past the end of
        // disableLvlObj, leaves the texts and panels untouched.
        DisableObjectWithLevel();
        // Levels 10 to 19 set a target, zero the score and show a single terrain area; several
        // levels share an area, e.g. 13 and 16 both use Hall, with targets 1200 and 1500.
        if (GetComponent<LevelManager>().levelID == 10)
        {
            obtained_score = 0;
             totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(true);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 11)
        {
            obtained_score = 0;
            totl_score = 700;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(true);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 12)
        {
            obtained_score = 0;
            totl_score = 1000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(true);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 13)
        {
            obtained_score = 0;
            totl_score = 1200;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(true);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 14)
        {
            obtained_score = 0;
            totl_score = 800;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(true);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID ==15)
        {
            obtained_score = 0;
            totl_score = 800;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(true);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 16)
        {
            obtained_score = 0;
            totl_score = 1500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(true);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 17)
        {
            obtained_score = 0;
            totl_score = 2000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(true);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(false);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 18)
        {
            obtained_score = 0;
            totl_score = 1000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(true);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 19)
        {
            obtained_score = 0;
            totl_score = 800;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            FruitShop.SetActive(false);
            GeneralStore.SetActive(false);
            Kitchen.SetActive(false);
            Hall.SetActive(false);
            DomeJungle.SetActive(false);
            Parking.SetActive(true);
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 20)
        {
            obtained_score = 0;
            // Level 20 gets a target so large it acts as no limit and hides the score, time and
            // target panels; IsScoreSystem stays false, so reaching the target never signals
            // success.
            totl_score = 500000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            scorepanel.SetActive(false);
            TimePanel.SetActive(false);
            TargetPanel.SetActive(false);
        }
       
        // A separate if chain, not an else of the one above, covering levels 0 to 9: only the
        // target and texts change, and terrain objects keep their scene state.
        if (GetComponent<LevelManager>().levelID == 0)
        {
            obtained_score = 0;
            totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
             
           IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 1)
        {
            obtained_score = 0;
            totl_score = 1500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
           
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 2)
        {
            obtained_score = 0;
            totl_score = 1000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 3)
        {
            obtained_score = 0;
            totl_score = 1000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 4)
        {
            obtained_score = 0;
            totl_score = 700;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 5)
        {
            obtained_score = 0;
            totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 6)
        {
            obtained_score = 0;
            totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 7)
        {
            obtained_score = 0;
            totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 8)
        {
            obtained_score = 0;
            totl_score = 500;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
            
            IsScoreSystem = true;
        }
        else if (GetComponent<LevelManager>().levelID == 9)
        {
            obtained_score = 0;
            totl_score = 2000;
            total_test.text = totl_score.ToString();
            obtained_text.text = obtained_score.ToString();
          
            IsScoreSystem = true;
        }

       



        // With a target, the target panel is hidden and the score panel stays. Without one (level
        // 20 or unknown ids), the total text and score panel are hidden instead, which for level
        // 20 repeats the scorepanel hide.
        if (IsScoreSystem)
        {
            TargetPanel.SetActive(false);
          

        }
        else
        {
            total_test.gameObject.SetActive(false);
            scorepanel.SetActive(false);
        }
        





    }

    /// <summary>
    /// Adds points and shows a popup. Because SetParent is called with worldPositionStays false,
    /// the spawn point (0,0,0) becomes the local position, so the popup appears at the canvas
    /// origin. Example: with target 500, score 480 and sc 30, the total becomes 510, which is at
    /// least 500, so isSuccess becomes true. It is never set back to false here.
    /// </summary>
    public void increasescore(int sc)
    {
        Text mytext = Instantiate(Text_pref, new Vector3(0,0,0), Quaternion.Euler(0, 0, 0));
        mytext.text = "+"+sc.ToString();
        mytext.transform.SetParent(canvas.transform, false);
        obtained_score = obtained_score + sc;
        obtained_text.text = obtained_score.ToString();
        if (obtained_score >= totl_score && IsScoreSystem)
        {
            GetComponent<LevelManager>().isSuccess = true;

        }
    }

    /// <summary>
    /// Adds bonus points with a star popup but does not compare against totl_score, so a bonus that
    /// crosses the target only counts when a later increasescore call runs the check.
    /// </summary>
    public void increasescore_bonus(int sc)
    {
        Image star_can = Instantiate(star_can_pref, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
       star_can.transform.SetParent(canvas.transform, false);
        obtained_score = obtained_score + sc;
        obtained_text.text = obtained_score.ToString();

        
    }

    /// <summary>
    /// Spawns one of the first three star prefabs at pos in world space, plus a gun popup on the
    /// canvas; the score itself is not changed.
    /// </summary>
    public void increa_gun_sescore_bonus(Transform pos)
    {
        // Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2.
        int star_selector = Random.Range(0, 3);
        Debug.Log(star_selector);
        Instantiate(starpref[star_selector], pos.transform.position, Quaternion.Euler(0, 0, 0));
        Image gun_can = Instantiate(gun_can_pref, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        gun_can.transform.SetParent(canvas.transform, false);


    }

    /// <summary>
    /// The three sound helpers call PlayOneShot on the AudioSource of this GameObject, so clips can
    /// overlap without cutting each other off.
    /// </summary>
    public void playglasssound()
    {
        GetComponent<AudioSource>().PlayOneShot(glass_break);
    }
    public void playwoodsound()
    {
        GetComponent<AudioSource>().PlayOneShot(woodensound_small);
    }
    public void playfoodsound()
    {
        GetComponent<AudioSource>().PlayOneShot(foodsound_small);
    }

    /// <summary>
    /// The coroutine from LevelManager runs on this component, so it stops if this GameObject is
    /// disabled or destroyed.
    /// </summary>
    public void shortsuccess()
    {
        StartCoroutine(GetComponent<LevelManager>().missionSuccess());
    }

    /// <summary>
    /// Serializable so each level's list of objects appears as a nested array in the inspector.
    /// </summary>
    [System.Serializable]
    public class DisableLevelObjects
    {
        public GameObject[] disableObj;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when Quest has never been saved, so the first entry is used in
    /// that case; each listed object is deactivated, and a null entry would throw.
    /// </summary>
    public void DisableObjectWithLevel()
    {
        foreach (var obj in disableLvlObj[PlayerPrefs.GetInt("Quest")].disableObj)
            obj.SetActive(false);
    }
}
