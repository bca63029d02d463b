/*
 * Shows an AR detector that points toward an object named "enemyPlayer", with the target and
 * camera found once in Start, so both must already exist then. A timer cycles one to three arrow
 * images and plays a sound on every tick. Each frame, the target's projections onto the camera's
 * right and up axes flip the detector, scale the panel and replay the sound when the target is
 * close. Nothing here fills a lock meter or ends the view.
 */
using UnityEngine;
using UnityEngine.UI;
public class scouterCtrl2 : MonoBehaviour {

    GameObject enemyGO;
    Transform arCamera;
    public bool isenabled;
    bool isLoaded;
    float lockLevel;
    public Scrollbar scrollLevelLock;
    public Image dbzcatchImg;

    int arrowLevel = 1;
    void addArrows()
    {
        for (int i = 1; i <= 3; i++)
        {
            if (i <= arrowLevel)
            {
                GameObject.Find("2arrow" + i.ToString()).GetComponent<Image>().enabled = true;
            }
            else
            {
                GameObject.Find("2arrow" + i.ToString()).GetComponent<Image>().enabled = false;
            }

        }

        arrowLevel += 1;
        if (arrowLevel >= 4)
            arrowLevel = 1;

        // Unlike the tick in scouterCtrl, this sound has no flag check and plays on every tick.
        AudioSource audio = GetComponent<AudioSource>();
        audio.Play();
        audio.Play(44100);
        
    }

    // Use this for initialization
    void Start () {
        InvokeRepeating("addArrows", 1.0f, 1.5f);

        enemyGO = GameObject.Find("enemyPlayer");
        arCamera = GameObject.Find("Camera").transform;
        persistGO data = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();
        // The sprite name is the persisted enemyName with "Img" appended.
        dbzcatchImg.overrideSprite = Resources.Load<Sprite>(data.enemyName+"Img");
    }
	
	// Update is called once per frame
	void Update () {
        // A positive projection onto the camera's right axis keeps the normal scale; otherwise x
        // and z are flipped to mirror the detector.
        if (Vector3.Dot(arCamera.right, enemyGO.transform.localPosition) > 0)
        {
            GameObject.Find("dbzDetector2").transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GameObject.Find("dbzDetector2").transform.localScale = new Vector3(-1, 1, -1);
        }

        if (Mathf.Abs(Vector3.Dot(arCamera.right, enemyGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, enemyGO.transform.localPosition)) < 1)
        {
            // With projections of 0.2 and 0.1 the sum is 0.3, so the panel scales to 0.4; sums of
            // 1 or more keep it at full size.
            GameObject.Find("dectectorPanel2").transform.localScale = new Vector3(1, 1, 1) * (0.1f + Mathf.Abs(Vector3.Dot(arCamera.right, enemyGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, enemyGO.transform.localPosition)));
        }
        else
        {
            GameObject.Find("dectectorPanel2").transform.localScale = new Vector3(1, 1, 1);
        }

        // Close means a sum below 0.45, which is wider than the 0.2 lock zone in scouterCtrl, and
        // here it only triggers the sound.
        if (Mathf.Abs(Vector3.Dot(arCamera.right, enemyGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, enemyGO.transform.localPosition)) < 0.45f)
        {
            AudioSource audio = GetComponent<AudioSource>();
            // A sound already playing or waiting out its delay is left to run, not started again.
            if (!audio.isPlaying)
            {
                audio.Play();
                audio.Play(44100);
            }
        }
    }
}
