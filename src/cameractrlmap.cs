/*
 * Drives the map scene's camera and touch input around a player transform. Start picks a day or
 * night skybox by local hour, shows a loading screen and schedules connectivity checks. Update
 * fills the loading slider over five seconds and makes sure a shared persistObject(Clone) exists.
 * It orbits the camera on a one-finger drag and changes its height on a pinch. On a tap it
 * raycasts to open a panel, label a building or start an AR catch of a dragon ball. Public methods
 * take a screenshot and toggle the settings and tips panels.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;

public class cameractrlmap : MonoBehaviour
{
    public Transform player;
    public Transform compass;
    public userData userData;
    public RectTransform loadScreen;

    public OnlineMaps ol;

    private float targetY;
    /// <summary>
    /// Pinch zoom clamps the camera height between minCamHeight and this value.
    /// </summary>
    private float maxCamHeight = 1000;
    /// <summary>
    /// Start overwrites the inspector value with 50; it is also the height above the player that
    /// the camera looks at after every drag or pinch.
    /// </summary>
    public float minCamHeight = 100;
    /// <summary>
    /// Set in Start when the shared object already exists, or in Update when this component creates
    /// it; the dbZL tap reads it, so it must be set by then.
    /// </summary>
    private persistGO persistScript;
    
    private bool loadScreenShow = true;



    
    private Slider loadSlider;
    
    private bool loadedBuilding;
    private float fullTurn = Mathf.PI * 2;
    /// <summary>
    /// Holds the single building label this component shows; a new building tap destroys it before
    /// making another.
    /// </summary>
    private GameObject buttonGO;
    public GameObject ARCAMFAB;
    private GameObject ARcamera;

    public Material daySB;
    public Material nightSB;
    
    /// <summary>
    /// Called by InvokeRepeating from Start: offline shows the top message panel, online hides it
    /// and also hides the loading screen.
    /// </summary>
    void checkInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameObject.Find("TopMsgPanel").transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GameObject.Find("TopMsgPanel").transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("loadScreen").transform.localScale = new Vector3(0,0,0);

        }
    }

    void Update()
    {
        // Over the first five seconds the slider tracks elapsed time, e.g. 2.5 s gives a value of
        // 0.5.
        if (Time.timeSinceLevelLoad <= 5.0f)
        {
            loadSlider.value = Time.timeSinceLevelLoad / 5.0f;
           
        }

        // In the one-second window after the bar fills, offline shows the message panel and online
        // hides the loading screen; later changes come from checkInternet.
        if (Time.timeSinceLevelLoad > 5.0f && Time.timeSinceLevelLoad < 6.0f)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
         
                GameObject.Find("TopMsgPanel").transform.localScale = new Vector3(1,1,1);
                
                
              
            }
            else
            {
                GameObject.Find("loadScreen").transform.localScale = new Vector3(0, 0, 0);
            }
        }
       
       
        // From 0.3 s on this runs every frame; Instantiate names its copy persistObject(Clone), so
        // the next frame finds it and only one is created here, after which gameJustStarted is
        // cleared each frame.
        if (Time.timeSinceLevelLoad >= 0.3f)
        {

            

            if (GameObject.Find("persistObject(Clone)") == null)
            {
                

                GameObject go = Instantiate(Resources.Load("persistObject"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                this.persistScript = go.GetComponent<persistGO>();
               
            }
            else
            {
                GameObject.Find("persistObject(Clone)").GetComponent<persistGO>().gameJustStarted = false;
             
            }
        }
        Debug.Log("privinix".Substring(0, 3));

        if (Input.touchCount == 1)
        {


            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The horizontal drag in pixels times 0.1 is used as an angle in radians, so a 10
                // pixel drag turns one radian, about 57 degrees.
                float deltaX = Input.GetTouch(0).deltaPosition.x * 0.1f;

                // The camera's horizontal offset from the player is turned about the vertical axis
                // with a 2D rotation, which keeps its distance and height.
                Vector3 oldPos = this.transform.position - new Vector3(player.position.x, 0, player.position.z);
                Vector3 newCamPos = new Vector3(oldPos.x * Mathf.Cos(deltaX) - oldPos.z * Mathf.Sin(deltaX), 0, oldPos.x * Mathf.Sin(deltaX) + oldPos.z * Mathf.Cos(deltaX));
                // Radians are converted to degrees for the compass, which turns by the opposite
                // angle, so one radian turns it by about -57.3 degrees.
                compass.rotation = compass.rotation * Quaternion.Euler(new Vector3(0, 0, (-deltaX * 360) / fullTurn));
                Vector3 newPos = new Vector3(newCamPos.x + player.position.x, this.transform.position.y, newCamPos.z + player.position.z);

                this.transform.position = newPos;
                this.transform.LookAt(player.position + new Vector3(0, minCamHeight, 0));
            }




        }


        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move together, which raises the camera: closing by 10
            // pixels adds 50 to the height before the clamp.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            float newHeight = Mathf.Max(minCamHeight, deltaMagnitudeDiff * 5 + this.transform.position.y);
            newHeight = Mathf.Min(maxCamHeight, newHeight);


            this.transform.position = new Vector3(this.transform.position.x, newHeight, this.transform.position.z);
            this.transform.LookAt(player.position + new Vector3(0, minCamHeight, 0));

        }

        if (Input.touchCount > 0)
        {



            // Touch 0 with a tap count of 1 raycasts once, on the frame it is lifted.
            if (Input.GetTouch(0).tapCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // The ray goes from this camera through the lifted touch point; the checks below
                // act on the first collider hit.
                Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
                Debug.Log(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    GameObject recipient = hit.collider.gameObject;


                    // A dbZ hit loads the collectDBZ scene, but the checks below still run on this
                    // frame.
                    if (recipient.tag == "dbZ")
                    {
                        Application.LoadLevel("collectDBZ");
                    }

                    // A hit on an object with this name opens MainPanel through its animator and
                    // writes the hit name into its header text.
                    if (recipient.name == "mixamorig:Hips")
                    {

                        GameObject go = GameObject.Find("MainPanel");
                        go.GetComponent<Animator>().SetBool("open", true);
                        go.transform.Find("Header/Text").gameObject.GetComponent<Text>().text = recipient.name;
                    }
                    else if (recipient.GetComponent<OnlineMapsBuildingBuiltIn>())
                    {

                        // Only one label exists at a time: the previous one goes before a new one
                        // is made for the tapped building.
                        Destroy(buttonGO);

                        OnlineMapsBuildingMetaInfo[] meta = recipient.GetComponent<OnlineMapsBuildingBuiltIn>().metaInfo;


                        buttonGO = Instantiate(Resources.Load("buildingLabel"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                        buttonGO.transform.parent = recipient.transform;
                        // The label sits 50 units above the building's origin in its local space,
                        // is flipped on x and is turned toward the camera.
                        buttonGO.transform.localPosition = new Vector3(0, 50f, 0);
                        buttonGO.transform.localScale = new Vector3(-1, 1, 1);
                        buttonGO.transform.LookAt(this.transform);

                        // When several metadata entries are titled name, the last one sets the
                        // label text.
                        for (int i = 0; i < meta.Length; i++)
                        {
                            if (meta[i].title == "name")
                            {
                                buttonGO.transform.Find("Panel/Text").gameObject.GetComponent<Text>().text = meta[i].info;
                            }
                        }

                       

                        // When the label text is empty, both the label and the building are
                        // destroyed, so that building takes no further taps.
                        if (buttonGO.transform.Find("Panel/Text").gameObject.GetComponent<Text>().text == string.Empty)
                        {
                            Destroy(buttonGO);
                            Destroy(recipient);
                        }



                    }
                    else if (recipient.name != "prismLight" && recipient.name !="Cube")
                    {
                        // A dbZL hit starts a catch: an AR camera prefab is created and the map is
                        // hidden by zero scale.
                        if (recipient.tag == "dbZL")
                        {
                            

                            ARcamera = Instantiate(ARCAMFAB, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                            ARcamera.name = "VUFORIACAMX";


                            GameObject.Find("MapParent").transform.localScale = new Vector3(0, 0, 0);
                            // The first five characters of the hit object's name become the
                            // Resources path of the ball to load; a shorter name makes Substring
                            // throw, and persistScript must already be set.
                            persistScript.dbSelected = recipient.name.Substring(0, 5);
                            Destroy(recipient);
                           
                            Transform cam = GameObject.Find("Camera").transform;
                            GameObject db = Instantiate(Resources.Load(persistScript.dbSelected), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                            db.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                            db.name = "db2Catch";
                            GameObject.Find("scouterParent").transform.localScale = new Vector3(1, 1, 1);
                            db.transform.parent = GameObject.Find("scouterParent").transform;
                            // The Camera object's world directions are used as local coordinates
                            // under scouterParent: two forward, one down and 0 to 0.5 right, e.g.
                            // 0.25 right when Random.value is 0.5.
                            db.transform.localPosition = 2*cam.forward+0.5f*cam.right*UnityEngine.Random.value-1.0f*cam.up;

                            GameObject.Find("scoutPanel").GetComponent<scouterCtrl>().isenabled = true;

                            

                        }

                    }

                  





                }
            }

        }
    }

    void Start()
    {
        Debug.Log(DateTime.Now.Hour);

        // Hours before 8 or after 19 get the night skybox and lose the fog object, so 7 and 20 are
        // night while 8 and 19 are day.
        if(DateTime.Now.Hour < 8)
        {
            RenderSettings.skybox = nightSB;
            Destroy(GameObject.Find("fog"));

        }
        else if(DateTime.Now.Hour > 19)
        {
            RenderSettings.skybox = nightSB;
            Destroy(GameObject.Find("fog"));
        }
        else
        {
            RenderSettings.skybox = daySB;
        }
        // The first check runs at 9 s, then every 4 s, taking over from the five-to-six second
        // check in Update.
        InvokeRepeating("checkInternet", 9.0f, 4.0f);

        
        
        minCamHeight = 50;
        if (GameObject.Find("persistObject(Clone)") != null)
        {
            this.persistScript = GameObject.Find("persistObject(Clone)").GetComponent<persistGO>();
        }

        
        loadScreen.localScale = new Vector3(1, 1, 1) * 1.0f;
        Image img = loadScreen.GetComponent<Image>();


        loadSlider = GameObject.Find("loadingSlider").GetComponent<Slider>();
        loadSlider.value = 0.0f;

        int graphicsIndex = (int)(Mathf.Floor(UnityEngine.Random.value * 10));
        if (graphicsIndex >= 5)
        {
            graphicsIndex = 1;
        }
        else
        {
            graphicsIndex = 0;
        }

        graphicsIndex = 1;

        // overrideSprite changes the displayed sprite while leaving the Image's own sprite as it
        // is.
        img.overrideSprite = Resources.Load<Sprite>("sloading" + graphicsIndex.ToString());
    }

    IEnumerator WaitForSecs(string myDefaultLocation, string myScreenshotLocation)
    {


        // The two-second wait gives the capture time to be written; if the file is still absent,
        // File.Move throws and the coroutine ends.
        yield return new WaitForSeconds(2f);

        File.Move(myDefaultLocation, myScreenshotLocation, true);

       
      
    }

    public void takeSnap()
    {
      

            string name = string.Empty;


            int nameLength = UnityEngine.Random.Range(2, 4);




            for (int i = 0; i < nameLength; i++)
            {
                name += "abcdefghijklmnopqrstuvwxyz"[UnityEngine.Random.Range(0, "abcdefghijklmnopqrstuvwxyz".Length)];
            }



            string fname = "GokuMapzuzu.png";
            // Built from the same file name as the capture below, so this is the file WaitForSecs
            // moves.
            string myDefaultLocation = Application.persistentDataPath + "/" + fname;

            fname = "GokuMappppplalalla.png";

            // The destination folder is a fixed external storage path, created below if it does
            // not exist.
            string saveloc = "/storage/emulated/0/GokuGo";
            string myScreenshotLocation = saveloc + "/" + fname;

            if (!System.IO.Directory.Exists(saveloc))
            {
                System.IO.Directory.CreateDirectory(saveloc);
            }

      
        // A phone writes a capture under persistentDataPath, so WaitForSecs then moves it to a
        // fixed name in the external folder, and each shot replaces the previous one.
        Application.CaptureScreenshot("GokuMapzuzu.png");
        StartCoroutine(WaitForSecs(myDefaultLocation, myScreenshotLocation));
    }


    private bool settingPanelShow = false;
    /// <summary>
    /// Toggles the settings panel by scale; closing it also hides the tips panel.
    /// </summary>
    public void settingsClick()
    {
        
        if (!settingPanelShow)
        {
            settingPanelShow = true;
            GameObject.Find("settingsPanel").transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            settingPanelShow = false;
            GameObject.Find("settingsPanel").transform.localScale = new Vector3(1, 1, 1) * 0;

            GameObject.Find("tipsPanel").transform.localScale = new Vector3(1, 1, 1)*0;
        }
    }


    /// <summary>
    /// The tips panel is hidden again only when settingsClick closes the settings panel.
    /// </summary>
    public void showTips()
    {
       
            GameObject.Find("tipsPanel").transform.localScale = new Vector3(1, 1, 1) ;

    }

}
