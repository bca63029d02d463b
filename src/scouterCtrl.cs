/*
 * Drives an AR detector view in which a looping timer lights one to three arrow images and, once a
 * target is loaded and the view enabled, plays a sound on each tick. Each frame, while enabled and
 * an object named "db2Catch" exists, Update caches that target and the camera, picks a sprite from
 * the persisted selection and marks the view loaded. Once loaded, the target's position is
 * projected onto the camera's right and up axes to flip the detector, scale the panel and fill a
 * lock meter while the target stays close. A full meter records the catch, destroys the AR objects
 * and switches back to the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class scouterCtrl : MonoBehaviour {

    GameObject dbz2CatchGO;
    Transform arCamera;

    /// <summary>
    /// Arrow count shown by the next timer tick; it cycles 1, 2, 3.
    /// </summary>
    int arrowLevel = 1;
    void addArrows() {
        for(int i = 1; i <= 3; i++) {
            if (i <= arrowLevel)
            {
                GameObject.Find("arrow" + i.ToString()).GetComponent<Image>().enabled = true;
            }
            else
            {
                GameObject.Find("arrow" + i.ToString()).GetComponent<Image>().enabled = false;
            }
            
        }
           
        // A tick that has just shown all three arrows moves arrowLevel from 3 to 4, which wraps to
        // 1, so the next tick shows one arrow.
        arrowLevel += 1;
        if (arrowLevel >= 4)
            arrowLevel = 1;

        // The tick sound needs both flags; clearing either one on a completed catch silences the
        // timer, though it keeps running.
        if (isLoaded)
        {
            if (isenabled)
            {
                AudioSource audio = GetComponent<AudioSource>();
                audio.Play();
                audio.Play(44100);
            }
        }
    }

    // Use this for initialization
    void Start () {
        // addArrows first runs one second after start, then every 1.5 seconds.
        InvokeRepeating("addArrows", 1.0f, 1.5f);
    }
    public bool isenabled = false;
    bool isLoaded = false;
    /// <summary>
    /// Lock meter fill, kept between 0 and 1 and shown as the scrollbar size.
    /// </summary>
    float lockLevel = 0;
    public Scrollbar scrollLevelLock;
    // Update is called once per frame
    void Update () {
        scrollLevelLock.size = lockLevel;

        // This check runs every frame while enabled, so the target, camera and sprite are looked
        // up again each frame.
        if (isenabled && GameObject.Find("db2Catch"))
        {
            dbz2CatchGO = GameObject.Find("db2Catch");
            arCamera = GameObject.Find("Camera").transform;
            isLoaded = true;

            persistGO data = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();
            // Selections other than these two leave the sprite unchanged.
            if (data.dbSelected == "dbZL1")
                dbzcatchImg.overrideSprite = Resources.Load<Sprite>("1Sball");

            if (data.dbSelected == "dbZL2")
                dbzcatchImg.overrideSprite = Resources.Load<Sprite>("2Sball");

        }
        if (isLoaded)
        {
            // The sign of the projection onto the camera's right axis gives the target's side; a
            // negative value mirrors the detector by flipping x and z.
            if(Vector3.Dot(arCamera.right, dbz2CatchGO.transform.localPosition) > 0)
            {
                GameObject.Find("dbzDetector").transform.localScale = new Vector3(1,1,1);
            }
            else
            {
                GameObject.Find("dbzDetector").transform.localScale = new Vector3(-1, 1, -1);
            }

            // Closeness is the sum of the absolute right and up projections: with 0.3 and -0.2 the
            // sum is 0.5, below 1, so the panel scales to 0.6.
            if (Mathf.Abs(Vector3.Dot(arCamera.right, dbz2CatchGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, dbz2CatchGO.transform.localPosition)) < 1)
            {
                GameObject.Find("dectectorPanel").transform.localScale = new Vector3(1, 1, 1)*(0.1f+Mathf.Abs(Vector3.Dot(arCamera.right, dbz2CatchGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, dbz2CatchGO.transform.localPosition)));
            }
            else
            {
                GameObject.Find("dectectorPanel").transform.localScale = new Vector3(1, 1, 1);
            }
            
            if (Mathf.Abs(Vector3.Dot(arCamera.right, dbz2CatchGO.transform.localPosition)) + Mathf.Abs(Vector3.Dot(arCamera.up, dbz2CatchGO.transform.localPosition)) < 0.2)
            {
                AudioSource audio = GetComponent<AudioSource>();
                // A sound already playing or waiting out its delay is left to run, not started again.
                if (!audio.isPlaying)
                {
                    audio.Play();
                    audio.Play(44100);
                }
                // The meter rises ten times faster than it decays, so about 100 frames inside 0.2
                // fill it from empty.
                lockLevel+= 0.01f;
            }
            else
            {
                lockLevel-= 0.001f;
            }

            // Clamping keeps the decay from driving the meter below zero.
            if (lockLevel <= 0)
                lockLevel = 0;


            // Clearing both flags stops the tracking block from running again until the view is
            // enabled and the target found anew.
            if (lockLevel >= 1)
            {
                lockLevel = 0;
                isenabled = false;
                isLoaded = false;

                //update data
                persistGO data = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();
                // Index 0 counts "dbZL1" and index 1 counts "dbZL2"; any other selection adds
                // nothing, and updateDataDBZ runs only after the count changes.
                if(data.dbSelected == "dbZL1")
                    data.dbCollected[0]+=1;

                if (data.dbSelected == "dbZL2")
                    data.dbCollected[1] += 1;

                GameObject.Find("database").GetComponent<userData>().updateDataDBZ();

                Destroy(dbz2CatchGO);
                Destroy(GameObject.Find("VUFORIACAMX"));
                // A zero scale hides the scouter view, and the map is restored at full scale.
                GameObject.Find("scouterParent").transform.localScale = new Vector3(1, 1, 1) * 0;
                GameObject.Find("MapParent").transform.localScale = new Vector3(1, 1, 1);
                GameObject.Find("Map").GetComponent<updatecoordinates>().setLocation();
            }
        }
    }

    public Image dbzcatchImg;
}
