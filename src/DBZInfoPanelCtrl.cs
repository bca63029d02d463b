/*
 * Shows and hides a panel of seven dragon ball images by scaling its RectTransform between one and
 * zero. On opening, it copies the first seven dbCollected counts from the shared
 * persistObject(Clone) into the images' fill amounts. Start caches the RectTransform, so both open
 * and close rely on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DBZInfoPanelCtrl : MonoBehaviour
{
    RectTransform recTransform;
   


    public Image dbz1;
    public Image dbz2;
    public Image dbz3;
    public Image dbz4;
    public Image dbz5;
    public Image dbz6;
    public Image dbz7;

    public GameObject persistObjectZ;


    // Use this for initialization
    void Start()
    {
        recTransform = GetComponent<RectTransform>();
    }

    public void OpenDBZInfo()
    {
        recTransform.localScale = new Vector3(1, 1, 1);

        

        // Without the shared object, the panel still opens, and each image keeps whatever fill it
        // had before.
        if (GameObject.Find("persistObject(Clone)") != null)
        {
            persistObjectZ = GameObject.Find("persistObject(Clone)");
            persistGO persistGOScript = persistObjectZ.GetComponent<persistGO>();
            // The fill is the count out of 7, so 7 or more fills the image.
            dbz1.fillAmount = persistGOScript.dbCollected[0] / 7;
            dbz2.fillAmount = persistGOScript.dbCollected[1] / 7;
            dbz3.fillAmount = persistGOScript.dbCollected[2] / 7;
            dbz4.fillAmount = persistGOScript.dbCollected[3] / 7;
            dbz5.fillAmount = persistGOScript.dbCollected[4] / 7;
            dbz6.fillAmount = persistGOScript.dbCollected[5] / 7;
            dbz7.fillAmount = persistGOScript.dbCollected[6] / 7;
        }
    }

    public void CloseDBZInfo()
    {
        recTransform.localScale = new Vector3(0, 0, 0);
    }




    // Update is called once per frame
    void Update()
    {

    }
}
