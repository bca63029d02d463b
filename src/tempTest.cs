using UnityEngine;

public class tempTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        string randomText = (Random.value*100000).ToString();
        // Min keeps short values working, e.g. 0 logs "0goku.png".
        Debug.Log(randomText.Substring(0, Mathf.Min(3, randomText.Length)) + "goku.png");
	}
}
