/*
 * Holds the quests set up in the inspector, each with a statement, a restriction flag and pairs of
 * target name and amount, and copies one quest into flat arrays on request. LevelManager calls
 * setQuest, then setsideicons, then the getters; setsideicons also writes each objective's name
 * and amount into the sidepopup labels. Both calls rebuild targets and Amount, so the getters
 * return the arrays from whichever ran last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMission : MonoBehaviour
{

    private sidepopup sidepop;
    [System.Serializable]
    public class Objective
    {
        public string name = "Target Info";
        public string target;           
        public int amount;
    }

    [System.Serializable]
    public class Levels
    {
        public string name = "Level";
        public string statement;
        public bool restrictTarget;
        public Objective[] objectives = new Objective[1];           //DEFINES HOW MANY ENEMIES TO KILL, HOW MANY QUEST COMPLETION ICONS TO SHOW ON SCREEN CORNER, ETC.
    }

    /// <summary>
    /// Indexed by quest id; a quest id at or past its length has no data.
    /// </summary>
    public Levels[] levels = new Levels[1];

    private void Start()
    {
        sidepop = FindObjectOfType(typeof(sidepopup)) as sidepopup;
    }

    private string[] targets;
    private int[] Amount;
    private string quest = "";
    private bool restriction;





    /// <summary>
    /// Past the end of levels it returns false and leaves the previous data in place; otherwise it
    /// copies the statement and restriction and fills both arrays in objective order.
    /// </summary>
    public bool setQuest(int questId)
    {
        if (questId < levels.Length)
        {
            quest = "";
            quest += levels[questId].statement;
            restriction = levels[questId].restrictTarget;
            targets = new string[levels[questId].objectives.Length];
            Amount = new int[levels[questId].objectives.Length];
            for (int i = 0; i < levels[questId].objectives.Length; i++)
            {
                targets[i] = levels[questId].objectives[i].target;
                Amount[i] = levels[questId].objectives[i].amount;
            }
            print("Amount levelmission" + Amount[0]);
            return true;
        }
        else
        {
            Debug.Log("No further quests are added !");
            return false;
        }
    }

    /// <summary>
    /// Label i shows objective i, so the sidepopup needs at least as many labels as the quest has
    /// objectives; the statement and restriction are not touched here.
    /// </summary>
    public void setsideicons(int questId)
    {
        sidepop = FindObjectOfType(typeof(sidepopup)) as sidepopup;
        Debug.Log("side missions");
        if (questId < levels.Length)
        {

            targets = new string[levels[questId].objectives.Length];
            Amount = new int[levels[questId].objectives.Length];
            for (int i = 0; i < levels[questId].objectives.Length; i++)
            {
                targets[i] = levels[questId].objectives[i].target;
                sidepop.targetnames[i].text = levels[questId].objectives[i].target;
                Amount[i] = levels[questId].objectives[i].amount;
                sidepop.targetamounts[i].text = levels[questId].objectives[i].amount.ToString();
            }
        }
    }

    public string[] getLevelTarget()
    {
        return targets;
    }
    public int[] getLevelTargetAmount()
    {
        return Amount;
    }


    public bool getRestrictionStatus()
    {

        return restriction;

    }
    public string getStatement()
    {

        return quest;
    }
}
