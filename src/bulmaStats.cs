/*
 * Shows a Bulma stats panel by scaling it to one and places a BulmaKO model in front of the main
 * camera, facing it. Collapsing scales the panel to zero and destroys the model.
 */
using UnityEngine;
using UnityEngine.UI;

public class bulmaStats : MonoBehaviour
{
    
    public GameObject bulmaKO;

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
        Destroy(bulmaKO);

    }


    public void createBulmaInterface()
    {
       

        Transform MCAM = GameObject.Find("MainCamera").transform;

        // The previous model is destroyed first, so repeated calls leave only one.
        Destroy(bulmaKO);
        transform.localScale = new Vector3(1, 1, 1);


        bulmaKO = Instantiate(Resources.Load("BulmaKO"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        bulmaKO.name = "BulmaKOstats";
        bulmaKO.transform.parent = MCAM;
        bulmaKO.transform.localPosition = new Vector3(0, 0.18f, 0.9f);
        bulmaKO.transform.localScale = new Vector3(2, 2, 2) * (0.45f);
        bulmaKO.transform.LookAt(MCAM);

    }
}
