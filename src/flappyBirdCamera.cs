/*
 * Reloads the scene named "test" as soon as the first touch reports a tap count of four.
 */
using UnityEngine;

public class flappyBirdCamera : MonoBehaviour {
	
	public Transform worldContainer;
	
	private float distance=20;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).tapCount == 4) {
				
				Application.LoadLevel ("test");
			}
		}
		
	}
	
	void OnGUI(){
	}
}
