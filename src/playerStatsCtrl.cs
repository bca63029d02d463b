/*
 * Shows an opponent's stats panel and starts fights. createData loads the opponent prefab named by
 * the given string from Resources and places it before the main camera. It records the opponent in
 * the shared persistGO and fills win counts and texts from the prefab's playerDataCtrl.
 * challengeOpponent uses that recorded name and level, so it must follow createData.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerStatsCtrl : MonoBehaviour
{
    public GameObject palyer4StatsGO;
    public string enemyNameStats;
    public GameObject fightGO;
    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

    }

  

    public void collapseMe()
    {
        transform.localScale = new Vector3(1, 1, 1) * 0.0f;
        Destroy(palyer4StatsGO);

    }


    public void createData(string enemyName)
    {
       

        Transform MCAM = GameObject.Find("MainCamera").transform ;

        Destroy(palyer4StatsGO);
        transform.localScale = new Vector3(1, 1, 1);

        enemyNameStats = enemyName;
        persistGO persistScript = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();
        // The name stored here is the key challengeOpponent counts against later.
        persistScript.enemyName = enemyName;
        
        

        palyer4StatsGO = Instantiate(Resources.Load(enemyName) , new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        playerDataCtrl playerDataCtrlScript = palyer4StatsGO.GetComponent<playerDataCtrl>();
        // float.Parse throws if the prefab's level text is not a number.
        persistScript.enemyLevel = float.Parse(playerDataCtrlScript.level);

        palyer4StatsGO.name = "statsPlayer";
        palyer4StatsGO.transform.parent = MCAM;
        palyer4StatsGO.transform.localPosition = new Vector3(0, 0.05f + playerDataCtrlScript.yaxisMove, 0.9f);
        palyer4StatsGO.transform.localScale = new Vector3(2, 2, 2) * playerDataCtrlScript.scaleFactor;
        palyer4StatsGO.transform.LookAt(MCAM);


        // Both dictionaries need an entry for this opponent, or the lookup throws; e.g. 3 wins of
        // 5 challenges reads 3/5 Wins.
        GameObject.Find("playerStatsWinsText").GetComponent<Text>().text = persistScript.winsCount[persistScript.enemyName] + "/" + persistScript.challengesCount[persistScript.enemyName] + "  Wins";

        int denominator = persistScript.challengesCount[persistScript.enemyName];

        // A zero or negative challenge count divides by 1 instead, avoiding division by zero.
        if(denominator <= 0)
        {
            denominator = 1;
        }
        // The float cast keeps the fraction, so 3 wins of 5 gives a bar size of 0.6 rather than 0.
        GameObject.Find("playerStatsWinsBar").GetComponent<Scrollbar>().size = (float)persistScript.winsCount[persistScript.enemyName] / denominator ;
        GameObject.Find("StatsPlayerName").GetComponent<Text>().text = playerDataCtrlScript.fullName;
        GameObject.Find("playerStatsLevelText").GetComponent<Text>().text = playerDataCtrlScript.level;
        GameObject.Find("specialPowerText").GetComponent<Text>().text = playerDataCtrlScript.specialStrengths;
        GameObject.Find("winnerRewardText").GetComponent<Text>().text = playerDataCtrlScript.winBalls;
        GameObject.Find("looserPenaltyText").GetComponent<Text>().text = playerDataCtrlScript.loseBalls;
    }

    public void challengeOpponent()
    {
        persistGO persistScript = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();

        persistScript.challengesCount[persistScript.enemyName] = persistScript.challengesCount[persistScript.enemyName] +1 ;
      

        // Challenging a level 1 opponent takes one from the first dragon ball count, never going
        // below zero.
        if (persistScript.enemyLevel == 1)
        {
            persistScript.dbCollected[0] = Mathf.Max((persistScript.dbCollected[0]-1),0);
        }
        

        // The fight arena is created first; then the stats panel and model are removed and the map
        // is hidden.
        GameObject go = Instantiate(fightGO, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        go.name = "FightArena";
        collapseMe();
        GameObject.Find("MapParent").transform.localScale = new Vector3(0, 0, 0);
    }
}
