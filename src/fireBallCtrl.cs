/*
 * Charges a ball with touch input and throws it, showing the charge on two scrollbars, a trail and
 * two glows. On each enabled frame, dragging the first touch raises power and vertical charge
 * toward 1. Holding still drains both, and having no touch drains power. Lifting the finger throws
 * the ball along the camera and may tell worldCtrl2 to move enemies. A floor on power comes from a
 * persistGO object found by name. The ball resets when it strays beyond maxDist, while disableBall
 * parks it and enableBall returns it to the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class fireBallCtrl : MonoBehaviour {
	public Transform camera;
	private Rigidbody rb;
	public float power;
	public Scrollbar scrollbar;
	public Scrollbar Vscrollbar;
	public float powerIncrement=0.01f;
	public TrailRenderer trailRender;
	private float verVelocity;
	public ParticleSystem redGlow;
	public ParticleSystem blueGlow;
	public Vector3 startingPostion;
	private float MinPower;
	GameObject persistObjectZ;
	persistGO persistScript;
	bool hpset=false;
	float maxDist =5;
	bool ballenabled = true;
	public worldCtrl2 worldCtrl2;
	bool justenabled=false;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();
		// Captured in local space; both resets and enableBall return the ball here.
		startingPostion = transform.localPosition;
	
	}
	public void disableBall(){
		ballenabled = false;
		// Parked 100 units below its parent; Update does nothing while ballenabled is false.
		transform.localPosition = new Vector3 (0, -100, 0);
		rb.useGravity = false;
		rb.velocity = new Vector3 (0, 0, 0);
		power = 0;
		verVelocity = 0;
	}
	public void enableBall(){
		ballenabled=true;
		// Blocks a throw from a touch ending in the first enabled Update, and is cleared at the
		// end of that Update.
		justenabled = true;
		transform.localPosition = startingPostion;

	}
	
	// Update is called once per frame
	void Update () {
		if (ballenabled) {

			if (!hpset) 
			{
				// Searched every frame until found, after which hpset stops the search.
				if (GameObject.Find("persistObject(Clone)")!=null){
					persistObjectZ = GameObject.Find("persistObject(Clone)");
					persistScript = persistObjectZ.GetComponent<persistGO>();
					hpset = true;} 

			}
			if (hpset) {
				MinPower = persistScript.expPlayer;
			}
			// Lifts power to at least MinPower; later steps in the same frame can still lower it.
			if (MinPower >= power) {
				power = MinPower;
			}

			// With a start of (0,0,0), a ball at (3,4,1) is about 5.1 away, which is over 5, so it
			// is reset.
			if ((transform.localPosition - startingPostion).magnitude > maxDist) {
				transform.localPosition = startingPostion;
				rb.useGravity = false;
				rb.velocity = new Vector3 (0, 0, 0);
				power = 0;
				verVelocity = 0;

			}
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						power = power + powerIncrement;
						// Scales with vertical finger movement in pixels, so dragging down lowers
						// it; only the upper bound is capped here.
						verVelocity += 0.01f * Input.GetTouch(0).deltaPosition.y;
						if (power >= 1) {
							power = 1;
						}
						if (verVelocity >= 1) 
						{verVelocity = 1;}
					}
				}
			
			if (Input.touchCount == 0) {
				power = power - powerIncrement;
				if (power <= 0) {
					power = 0;}
			}

				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Stationary) {
						power = power - powerIncrement / 2;
						verVelocity = verVelocity - powerIncrement / 2;
						if (power <= 0) {
							power = 0;
						}
						if (verVelocity <= 0) {
							verVelocity = 0;
						}
					}
				}
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Ended && !justenabled) {
						// With power 0.5 and verVelocity 1, forward speed is 1+2.5=3.5 and upward
						// speed is 1+0.5=1.5.
						rb.velocity = camera.forward*(1 + 5 * power) + camera.up*(1 + verVelocity*0.5f);
							rb.useGravity = true;
							// Each check draws its own random value: level 2 switches on about 70%
							// of throws, and levels 3 to 5 on about 90%.
							if (Random.value >=0.3 && worldCtrl2.enemyLevel==2){worldCtrl2.switchPositionEnemy(1);}
						
						if (Random.value >=0.1 && worldCtrl2.enemyLevel==3){worldCtrl2.switchPositionEnemy(2);}
						if (Random.value >=0.1 && worldCtrl2.enemyLevel==4){worldCtrl2.switchPositionEnemy(2);}
						if (Random.value >=0.1 && worldCtrl2.enemyLevel==5){worldCtrl2.switchPositionEnemy(2);}
					}
				}
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {

						verVelocity = 0;
					}
				}

			scrollbar.size = power;
			Vscrollbar.size = verVelocity;
			trailRender.startWidth = power;

			redGlow.startSize = power;
			// The glows cross-fade, so power 0.8 gives a red size of 0.8 and a blue size of 0.2.
			blueGlow.startSize = 1-power;
			justenabled=false;
			}
	}
}
