/*
 * Runs one arena fight and settles its result in the shared persistGO data. Start spawns the enemy
 * named there, reads its level (0 means a level-3 practice bout) and schedules a
 * CharacterEventsLevel routine that may teleport the enemy or start an attack, which WaitForSecs
 * then carries out. Update ends the fight when hpPlayer reaches 0 or the enemy's hits reach 0,
 * applies gameLost or gameWon once outside practice, and tears the arena down 5 seconds later;
 * meanwhile it drifts the idle enemy around the ring. The public methods come in on/off pairs that
 * disable and re-enable GokuFireBall around an effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class worldCtrl2 : MonoBehaviour
{
    public Transform player;
    public Transform enemy;
    public AudioSource AudioFireBeam;
    private Animator playerAnimator;
    public Animator enemyAnimator;
    public GameObject explosion;
    public GameObject playerFireBall;
    public GameObject enemyFireBall;
    private Vector3 playerTargetPosition;
    private Vector3 enemyTargetPosition;
    public float angle=0.0f;
    private float enemyHeight = 0.0f;
    private bool gameOver;
    private bool hpset;

    public GameObject persistObjectZ;
    public persistGO persistScript;
    private playerDataCtrl playerData;
    private bool practice;
    
    private GameObject powerUpGO;
    private bool poweringUp;
    public AudioSource AudioPowerUp;
    
    private GameObject fireRay;
    
    private GameObject scouterGO;

    public float ringRadius = 2.0f;


    private float returnRate = 0.03f;
    private float playerReturnRate = 0.01f;

    public float enemyLevel = 1.0f;
    /// <summary>
    /// Win reward: power grows by the larger of 300 and a tenth of the enemy's power level, so an
    /// enemy at 5000 gives +500 and one at 2000 gives +300. Levels 1-5 also add experience and
    /// count one more at dbCollected index level+1.
    /// </summary>
    void gameWon()
    {
        persistScript.powerLevel = persistScript.powerLevel + Mathf.Max(300.0f, playerData.powerLevel*0.1f);
        if (enemyLevel == 1.0f)
        {
            persistScript.expPlayer += 0.025f;
            persistScript.dbCollected[2] += 1;
        }
        if (enemyLevel == 2.0f)
        {
            persistScript.expPlayer += 0.05f;
            persistScript.dbCollected[3] += 1;
        }
        if (enemyLevel == 3.0f)
        {
            persistScript.expPlayer += 0.1f;
            persistScript.dbCollected[4] += 1;
        }
        if (enemyLevel == 4.0f)
        {
            persistScript.expPlayer += 0.1f;
            persistScript.dbCollected[5] += 1;
        }
        if (enemyLevel == 5.0f)
        {
            persistScript.expPlayer += 0.1f;
            persistScript.dbCollected[6] += 1;
        }

    }
    void gameLost()
    {
        // Loss penalty: 12% of the enemy's power level is subtracted, floored at 0, and the
        // lower-index counts are cut. For example, at level 2, counts of 7 and 5 at indices 2 and
        // 3 both become 2. Experience is divided by 2 to 4.
        persistScript.powerLevel = Mathf.Max(persistScript.powerLevel - playerData.powerLevel*0.12f, 0.0f);
        if (enemyLevel == 1.0f)
        {
            persistScript.dbCollected[2] = Mathf.Floor(persistScript.dbCollected[2]/2);
            persistScript.expPlayer = persistScript.expPlayer/3.0f;
        }
        if (enemyLevel == 2.0f)
        {
            persistScript.dbCollected[2] = Mathf.Floor(persistScript.dbCollected[2]/3);
            persistScript.dbCollected[3] = Mathf.Floor(persistScript.dbCollected[3]/2);
            persistScript.expPlayer = persistScript.expPlayer/2.0f;
        }
        if (enemyLevel == 3.0f)
        {
            persistScript.dbCollected[3] = Mathf.Floor(persistScript.dbCollected[3]/3);
            persistScript.dbCollected[4] = Mathf.Floor(persistScript.dbCollected[4]/2);
            persistScript.expPlayer = persistScript.expPlayer/3.0f;
        }
        if (enemyLevel == 4.0f)
        {
            persistScript.dbCollected[4] = Mathf.Floor(persistScript.dbCollected[4]/3);
            persistScript.dbCollected[5] = Mathf.Floor(persistScript.dbCollected[5]/2);
            persistScript.expPlayer = persistScript.expPlayer/4.0f;
        }
        if (enemyLevel == 5.0f)
        {
            persistScript.dbCollected[5] = Mathf.Floor(persistScript.dbCollected[5]/3);
            persistScript.dbCollected[6] = Mathf.Floor(persistScript.dbCollected[6]/2);
            persistScript.expPlayer = persistScript.expPlayer/4.0f;
        }

    }

    /// <summary>
    /// Higher levels tick more often (5 s, 3.5 s, then 2 s), and levels 3 to 5 share one routine.
    /// Any other level schedules nothing, so the enemy never attacks.
    /// </summary>
    void startEnemyCtrl()
    {
        if (enemyLevel == 1.0f)
        {
            InvokeRepeating ("CharacterEventsLevel1", 0.0f, 5.0f);
        }
        if (enemyLevel == 2.0f)
        {
            InvokeRepeating ("CharacterEventsLevel2", 0.0f, 3.5f);
        }
        if (enemyLevel == 3.0f)
        {
            InvokeRepeating ("CharacterEventsLevel3", 0.0f, 2.0f);
        }
        if (enemyLevel == 4.0f)
        {
            InvokeRepeating ("CharacterEventsLevel3", 0.0f, 2.0f);
        }
        if (enemyLevel == 5.0f)
        {
            InvokeRepeating ("CharacterEventsLevel3", 0.0f, 2.0f);
        }
    }

    /// <summary>
    /// eventIDs 0 and 1 act only while the enemy is still in state 7. eventID 2 restores the map
    /// view and destroys the arena.
    /// </summary>
    IEnumerator WaitForSecs (float secs, int eventID)
    {
        yield return new WaitForSeconds (secs);
        if (eventID == 0)
        {
            if(enemyAnimator.GetInteger("state") == 7)
            {
                GameObject Clone = Instantiate(enemyFireBall, enemy.position, Quaternion.identity) as GameObject;
                // The fireball is shrunk to a tenth of its size and is removed after 4 s whether
                // or not it hits.
                Clone.transform.localScale = new Vector3(1,1,1)*0.1f;

                Clone.GetComponent<Rigidbody>().AddForce((player.position- enemy.position)*50);
                Destroy(Clone, 4.0f);
            }
        }
        if (eventID ==1)
        {
            if(enemyAnimator.GetInteger("state") == 7)
            {
                enemyAnimator.SetInteger("state", -3);
            }
        }
        if (eventID ==2)
        {
            GameObject.Find("database").GetComponent<userData>().updateDataDBZ();
            GameObject.Find("MapParent").transform.localScale = new Vector3(1,1,1);
            GameObject.Find("Map").GetComponent<updatecoordinates>().setLocation();
            
            // In practice, hp is refilled to 1 before the arena goes away.
            if (practice)
            {
                persistScript.hpPlayer = 1.0f;
            }
            Destroy(GameObject.Find("FightArena"));
        }        
    }
    public void switchPositionEnemy(float sizeJmp)
    {
        // Playing the horn when teleporting
            GameObject.Find("enemyPlayer").GetComponent<AudioSource>().Play();
       
        // Flooring a value in [-0.5, 0.5] gives -1 when the random value is below 0.5 and 0
        // otherwise, so 1+2·sgnChange picks a direction of -1 or +1.
        float sgnChange = Mathf.Floor(UnityEngine.Random.value - 0.5f);
        
        // With sizeJmp 1 the jump is π/16 to π/16+π/12 (about 0.20 to 0.46 rad), plus a twentieth
        // of the old angle. Reaching sizeJmp·π/2.5 (about 1.26 rad) cancels the jump.
        angle = 0.05f*angle + (1.0f + 2.0f*sgnChange)*(Mathf.PI/16.0f + sizeJmp*UnityEngine.Random.value*Mathf.PI/12.0f);
        if (Mathf.Abs(angle) >= sizeJmp*Mathf.PI/2.5){
            angle = 0.0f; 
        } 
        
        // The position is projected onto the ring before rotating, which removes any drift off the
        // circle. It is then set directly, as a teleport rather than eased like Update's drift.
        Vector3 enemyPosOnRing =  new Vector3(enemy.localPosition.x, 0, enemy.localPosition.z).normalized*ringRadius;
        float n1 = enemyPosOnRing.x*Mathf.Cos(angle) - enemyPosOnRing.z*Mathf.Sin(angle);
        float n2 = enemyPosOnRing.x*Mathf.Sin(angle) + enemyPosOnRing.z*Mathf.Cos(angle);

        enemyTargetPosition = new Vector3(n1, 0, n2) + new Vector3(0, enemyHeight, 0);
        enemy.localPosition = enemyTargetPosition;

    }

    /// <summary>
    /// While the enemy is idle, each level routine walks the height randomly (setting it to -1 once
    /// h+0.25 leaves ±0.5), may teleport, and may attack. Level 1 only attacks, with even odds.
    /// </summary>
    void CharacterEventsLevel1 ()
    {
        // -3 is idle in the enemy controller
        int currentState = enemyAnimator.GetInteger("state");
        if(currentState == -3)
        {
            enemyHeight = 1.0f*enemyHeight + 1.0f*(UnityEngine.Random.value - 0.5f);
            if (Mathf.Abs(enemyHeight+0.25f)>0.5f)
            {
                enemyHeight = -1.0f;
            }
            if (UnityEngine.Random.value -0.5f>0)
            {
                enemyAnimator.SetInteger("state", 7);
                StartCoroutine(WaitForSecs (2.4f, 0));
                StartCoroutine(WaitForSecs (3.1f, 1));
            }
        }
    }
    /// <summary>
    /// Level 2 has a 70% chance to teleport and an 80% chance to attack, drawn separately, so both
    /// can happen in one tick.
    /// </summary>
    void CharacterEventsLevel2 ()
    {
        // -3 is idle in the enemy controller
        int currentState = enemyAnimator.GetInteger("state");
        if(currentState == -3)
        {
            enemyHeight = 1.0f*enemyHeight + 1.0f*(UnityEngine.Random.value - 0.5f);
            if (Mathf.Abs(enemyHeight+0.25f)>0.5f)
            {
                enemyHeight = -1.0f;
            }
            if (UnityEngine.Random.value -0.3f>0)
            {
                switchPositionEnemy(1.0f);
            }
            if (UnityEngine.Random.value -0.2f>0)
            {
                enemyAnimator.SetInteger("state", 7);
                StartCoroutine(WaitForSecs (2.4f, 0));
                StartCoroutine(WaitForSecs (3.1f, 1));
            }
        }
    }
    /// <summary>
    /// Level 3 is also used for levels 4, 5 and practice. It has smaller height steps (±0.25), a
    /// 40% teleport chance and a 90% attack chance.
    /// </summary>
    void CharacterEventsLevel3 ()
    {
        // -3 is idle in the enemy controller
        int currentState = enemyAnimator.GetInteger("state");
        if(currentState == -3)
        {
            enemyHeight = 1.0f*enemyHeight + 0.5f*(UnityEngine.Random.value - 0.5f);
            if (Mathf.Abs(enemyHeight+0.25f)>0.5f)
            {
                enemyHeight = -1.0f;
            }
            if (UnityEngine.Random.value -0.6f>0)
            {
                switchPositionEnemy(1.0f);
            }
            if (UnityEngine.Random.value -0.1f>0)
            {
                enemyAnimator.SetInteger("state", 7);
                StartCoroutine(WaitForSecs (2.4f, 0));
                StartCoroutine(WaitForSecs (3.1f, 1));
            }
        }
    }
    void Start() {

        // persistObject(Clone) must already exist, because everything below reads persistScript.
        persistObjectZ = GameObject.Find("persistObject(Clone)");
        persistScript = persistObjectZ.GetComponent<persistGO>();
        hpset = true;


        string enemyName = persistScript.enemyName;
        
        // The prefab and its panel image (the same name plus "Img") load from Resources. The
        // instance is renamed "enemyPlayer" because switchPositionEnemy finds it by that name.
        GameObject enemyRef = Instantiate(Resources.Load(enemyName), new Vector3(0,0,0), Quaternion.identity) as GameObject;
        enemyRef.name = "enemyPlayer";
        GameObject.Find("EnemyPanel").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(enemyName+ "Img");
        
        enemy = enemyRef.GetComponent<Transform>();

        // Parenting makes ring positions local to this object, and the enemy starts ringRadius
        // away on +Z.
        enemy.parent = transform;
        enemy.localPosition = new Vector3(0,0,ringRadius);

        enemyLevel = persistScript.enemyLevel;
        // Level 0 means practice: the fight runs at level 3 and skips gameWon and gameLost. hp is
        // raised to at least 0.1 so the fight does not end on the first frame.
        if(enemyLevel==0)
        {
            practice = true;
            enemyLevel = 3;
            if (persistScript.hpPlayer<0.1f){
                persistScript.hpPlayer = 0.1f;
            }
        }

        // playerData belongs to the enemy, so rewards and penalties scale with the opponent's
        // power level.
        playerData = enemyRef.GetComponent<playerDataCtrl>();
        enemyTargetPosition = enemy.position;
        playerAnimator = player.gameObject.GetComponent<Animator>();
        enemyAnimator = enemy.gameObject.GetComponent<Animator>();
        enemyAnimator.SetInteger("state", -3);
        playerAnimator.SetInteger("state", 1);

        startEnemyCtrl();


    }

    void Update() {
        if(!hpset){
            if(GameObject.Find("persistObject(Clone)") != null){
                persistObjectZ = GameObject.Find("persistObject(Clone)");
                persistScript = persistObjectZ.GetComponent<persistGO>();
                hpset = true;
            }
        }

        if(hpset && persistScript.hpPlayer <= 0.0f){
            // On the first frame of a loss, the arena teardown is scheduled and power-up stops,
            // and gameOver keeps the penalty from being applied twice. Later frames keep removing
            // the player fireball and holding the end states.
            if(!gameOver)
            {
                StartCoroutine(WaitForSecs (5f, 2) );
                powerOff();
                gameOver =  true;
                if(!practice)
                {
                    gameLost();
                }
            }

            else
            {
            Destroy(GameObject.Find("GokuFireBall"));
            playerAnimator.SetInteger("state", 5);
            enemyAnimator.SetInteger("state", -1);
            }


        }
        // hits at or below 0 counts as a win, and the player spins at 180°/s from then on.
        // winsCount is incremented even in practice; only gameWon is skipped.
        if(enemy.gameObject.GetComponent<OpponentRandomMovement>().hits<=0){
            player.Rotate(Vector3.up * Time.deltaTime*180); 
            if(!gameOver){
                StartCoroutine(WaitForSecs (5f, 2) );
                persistScript.winsCount[persistScript.enemyName] += 1;
                gameOver =  true;
                if(!practice)
                {
                     gameWon();
                }
            }
            else
            {
            Destroy(GameObject.Find("GokuFireBall"));
            playerAnimator.SetInteger("state", -1);
            enemyAnimator.SetInteger("state", -2);
            }
        }


        if(enemyAnimator.GetInteger("state") == -3)
        {
            // Idle drift: angle keeps 0.9 of itself plus noise of up to ±0.1, which stays within
            // about ±1 rad. The target is the current ring position rotated by angle, so the enemy
            // keeps creeping around the ring while easing 3% of the gap per frame.
            angle = angle*0.9f + 0.2f*(UnityEngine.Random.value - 0.5f);

            Vector3 enemyPosOnRing =  new Vector3(enemy.localPosition.x, 0, enemy.localPosition.z).normalized*ringRadius;
            float n1 = enemyPosOnRing.x*Mathf.Cos(angle) - enemyPosOnRing.z*Mathf.Sin(angle);
            float n2 = enemyPosOnRing.x*Mathf.Sin(angle) + enemyPosOnRing.z*Mathf.Cos(angle);

            enemyTargetPosition = new Vector3(n1, 0, n2) + new Vector3(0, enemyHeight, 0);
            enemy.localPosition += returnRate*(enemyTargetPosition - enemy.localPosition);
             
        }

        if(poweringUp && !gameOver)
        {
            // At 0.005 per frame, a full refill from 0 takes 200 frames.
            persistScript.hpPlayer += 0.005f;
            if(persistScript.hpPlayer >= 1.0f)
            {
                persistScript.hpPlayer = 1.0f;
            }

        }
        if(gameOver)
        {
            // Any active fire ray is removed on every frame after the fight ends.
            Destroy(fireRay);
        }

        }

        /// <summary>
        /// The capture is saved under a bare file name and moved 2 s later into the device camera
        /// folder.
        /// </summary>
        public void takeSnap(){
            string fileName = "GokuFight.png";
			string path1 = Application.persistentDataPath + "/" + fileName;
			Application.CaptureScreenshot(fileName);
            string path2 = "/storage/emulated/0/DCIM/Camera/";
			string path3 = path2 + fileName;
			// The capture is written at the end of the frame, so the move waits for it.
			StartCoroutine(moveSnap(path1, path3));
        }

        IEnumerator moveSnap(string path1, string path3)
        {
            yield return new WaitForSeconds(2f);
            // The third argument lets the move replace an earlier GokuFight.png already in the
            // camera folder.
            System.IO.File.Move(path1, path3, true);
        }

    /// <summary>
    /// While powering up, the fireball is disabled and Update refills hp. The effect is a child of
    /// the player so it follows them. powerOff undoes all of this, and it also runs on a loss.
    /// </summary>
    public void powerUp()
    {
        poweringUp = true;
       GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().disableBall();
 
        powerUpGO = Instantiate(Resources.Load("FireTornadoMobilesmaller"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
  
        powerUpGO.transform.parent = player;
        powerUpGO.transform.localPosition = new Vector3(0.02f, 0, 0);
        AudioPowerUp.Play();
     

    }
    public void powerOff()
    {
        poweringUp = false;
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().enableBall();
        Destroy(powerUpGO);
       AudioPowerUp.Stop();
    }
   public void startfireRay(){
               GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().disableBall();
 
        fireRay = Instantiate(Resources.Load("FireRaySmall"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
       
       // As a child of the player, the ray's local 270° yaw and 0.04 lift keep it aligned as the
       // player turns.
       fireRay.transform.parent = player;
       fireRay.transform.localEulerAngles = new Vector3(0, 270, 0);
       fireRay.transform.localPosition = new Vector3(0, 0.04f, 0);
       AudioFireBeam.Play();


    }

    /// <summary>
    /// Reverses startfireRay. Update also destroys the ray once the fight is over.
    /// </summary>
    public void stopfireRay()
    {
        AudioFireBeam.Stop();
        
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().enableBall();

        Destroy(fireRay);
    }

    /// <summary>
    /// Blocking holds player state 10, with the fireball disabled, until stopBlocking sets state 1
    /// again.
    /// </summary>
    public void startBlocking()
    {
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().disableBall();
        playerAnimator.SetInteger("state", 10);

    }
    public void stopBlocking()
    {
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().enableBall();
        playerAnimator.SetInteger("state", 1);

    }

    public void scouterUp()
    {
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().disableBall();
        // The scouter spawns at the origin without a parent, unlike the power-up and ray effects.
        scouterGO = Instantiate(Resources.Load("scouterFighter"), new Vector3(0,0,0), Quaternion.identity) as GameObject;

    }
    public void scouteroff()
    {
        GameObject.Find("GokuFireBall").GetComponent<fireBallCtrl>().enableBall();

        Destroy(scouterGO);
    }    
}
