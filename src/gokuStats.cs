/*
 * Shows a Goku stats panel. The panel scales to one, and two models, GokuKO and GokuSSKO, are
 * parented to the main camera at fixed local offsets and turned toward it. Name, level, bars and
 * three fixed tip texts are then filled, partly from the shared persistObject(Clone). collapseMe
 * scales the panel to zero and destroys both models.
 */
using UnityEngine;
using UnityEngine.UI;

public class gokuStats : MonoBehaviour
{
    
    public GameObject gokuKid;
    public GameObject gokuSS;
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
        Destroy(gokuKid);
        Destroy(gokuSS);

    }


    public void createGokuInterface(string enemyName)
    {
       

        Transform MCAM = GameObject.Find("MainCamera").transform;

        // Earlier models are destroyed first, so repeated calls keep one of each.
        Destroy(gokuKid);
        Destroy(gokuSS);
        transform.localScale = new Vector3(1, 1, 1);

        gokuKid = Instantiate(Resources.Load("GokuKO"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        gokuKid.name = "GokuKOstats";
        gokuKid.transform.parent = MCAM;
        gokuKid.transform.localPosition = new Vector3(0, 0, 0.9f);
        gokuKid.transform.localScale = new Vector3(2, 2, 2);
        gokuKid.transform.LookAt(MCAM);

        gokuSS = Instantiate(Resources.Load("GokuSSKO"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        gokuSS.name = "GokuSSKOstats";
        gokuSS.transform.parent = MCAM;
        gokuSS.transform.localPosition = new Vector3(0.1f, 0.11f, 1.2f);
        gokuSS.transform.localScale = new Vector3(2, 2, 2)*1.25f;
        gokuSS.transform.LookAt(MCAM);





        // Needs persistObject(Clone) in the scene; without it this line throws and none of the
        // texts below are filled.
        persistGO persistScript = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();

        GameObject.Find("gokuStatsName").GetComponent<Text>().text = "Goku (" + persistScript.username + ")";
        GameObject.Find("gokuStatsLevelText").GetComponent<Text>().text = "Power Level " + persistScript.powerLevel.ToString();
        // Scrollbar.size is clamped to 0..1, so hpPlayer and expPlayer act as fractions, e.g. 0.4
        // shows a bar 40 percent full.
        GameObject.Find("gokuStatsHPBar").GetComponent<Scrollbar>().size = persistScript.hpPlayer;
        GameObject.Find("gokuStatsKamBar").GetComponent<Scrollbar>().size = persistScript.expPlayer;


        GameObject.Find("gokuspecialPowerText").GetComponent<Text>().text = "Collect all 7 Dragon Balls to summon the Eternal Shenron Dragon";
        GameObject.Find("gokuwinnerRewardText").GetComponent<Text>().text = "Challenge Opponents to increase Power Level";
        GameObject.Find("gokulooserPenaltyText").GetComponent<Text>().text = "Meet Bulma to heal Goku's Health";

    }
}
