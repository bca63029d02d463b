/*
 * Runs a duel on a ring. Start places the player and enemy on opposite sides and calls
 * CharacterEvents every 2 seconds, which may start an enemy attack that delayed coroutines finish.
 * Update ends the fight once either side passes 3 hits, drifts both fighters while the enemy is
 * idle, and starts the player's attack (Space) or jump (A). The Animator integer "state" links all
 * of this, and each coroutine acts only if the state it expects still holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class worldCtrl : MonoBehaviour
{
    public Transform player;
    public Transform enemy;
    private Animator playerAnimator;
    public Animator enemyAnimator;
    public GameObject explosion;
    public GameObject playerFireBall;
    public GameObject enemyFireBall;
    private Vector3 playerTargetPosition;
    private Vector3 enemyTargetPosition;
    public float angle=0.0f;
    private float enemyHeight = 0.0f;

    public float ringRadius = 15.0f;

    private float returnRate = 0.01f;
    private float playerReturnRate = 0.01f;
 
    /// <summary>
    /// eventID 0 fires the fireball and 1 returns the enemy to idle. Both re-check state 7, so an
    /// attack that was interrupted during the wait does nothing.
    /// </summary>
    IEnumerator WaitForSecs (float secs, int eventID)
    {
        yield return new WaitForSeconds (secs);
        if (eventID == 0)
        {
            if(enemyAnimator.GetInteger("state") == 7)
            {
                GameObject Clone = Instantiate(enemyFireBall, enemy.position, Quaternion.identity) as GameObject;
                // The force scales with the gap: at 30 units apart (ringRadius 15) it is 1500.
                Clone.GetComponent<Rigidbody>().AddForce((player.position- enemy.position)*50);
            }
        }
        if (eventID ==1)
        {
            if(enemyAnimator.GetInteger("state") == 7)
            {
                enemyAnimator.SetInteger("state", -3);
            }
        }
    }
    void CharacterEvents ()
    {
        // -3 is idle in the enemy controller
        int currentState = enemyAnimator.GetInteger("state");
        if(currentState == -3)
        {
            // Height random walk: each step adds up to ±10, and leaving ±10 snaps it back to 0.
            // Update uses the result as the Y of the enemy's target.
            enemyHeight = 1.0f*enemyHeight + 20.0f*(UnityEngine.Random.value - 0.5f);
            if (Mathf.Abs(enemyHeight)>10)
            {
                enemyHeight = 0;
            }
            // Roughly a one-in-two chance to attack on each tick.
            if (UnityEngine.Random.value -0.5f>0)
            {
                enemyAnimator.SetInteger("state", 7);
                StartCoroutine(WaitForSecs (2.4f, 0));
                StartCoroutine(WaitForSecs (3.1f, 1));
            
            }
        }
    }

    void Start() {
        player.position = new Vector3(0,0,ringRadius);
        enemy.position = new Vector3(0,0,-ringRadius);
        playerTargetPosition = player.position;
        enemyTargetPosition = enemy.position;
        playerAnimator = player.gameObject.GetComponent<Animator>();
        enemyAnimator = enemy.gameObject.GetComponent<Animator>();
        enemyAnimator.SetInteger("state", -3);
        playerAnimator.SetInteger("state", 1);

        InvokeRepeating ("CharacterEvents", 0.0f, 2.0f);

    }

    // Update is called once per frame
    void Update() {
         if(player.gameObject.GetComponent<CharacterController>().hits>3){
            playerAnimator.SetInteger("state", 5);
            enemyAnimator.SetInteger("state", -1);

        }
        if(enemy.gameObject.GetComponent<OpponentRandomMovement>().hits>3){
            playerAnimator.SetInteger("state", -1);
            enemyAnimator.SetInteger("state", -2);
        }

        if(enemyAnimator.GetInteger("state") == -3)
        {
            // angle keeps a tenth of itself plus noise of up to ±0.05, so it stays within about
            // ±0.056 rad. The next lines rotate the player target about the vertical axis by that
            // amount.
            angle = angle*0.1f + 0.1f*(UnityEngine.Random.value - 0.5f);
            float n1 = playerTargetPosition.x*Mathf.Cos(angle) - playerTargetPosition.z*Mathf.Sin(angle);
            float n2 = playerTargetPosition.x*Mathf.Sin(angle) + playerTargetPosition.z*Mathf.Cos(angle);
            playerTargetPosition = new Vector3(n1, 0, n2);
            // Mirroring through the centre keeps the enemy opposite the player, raised by
            // enemyHeight.
            enemyTargetPosition = -playerTargetPosition + new Vector3(0, enemyHeight, 0);


            // With ringRadius 15 the threshold is 24. When the fighters are closer than that, the
            // player eases at 0.01 of the gap per frame instead of 0.0001.
            if((player.position - enemy.position).magnitude < 2*ringRadius*0.8f){
                playerReturnRate = 1.0f;
            }
            else
            {
                playerReturnRate = 0.01f;
            }
                

             player.position += playerReturnRate*returnRate*(playerTargetPosition - player.position);
             enemy.position += returnRate*(enemyTargetPosition - enemy.position);
             
        }
       if (Input.GetKeyDown(KeyCode.Space))
            {
            fireGoku();
            }
        if (Input.GetKeyDown(KeyCode.A))
            {
            GokuJump();
            }

        // The jump step is 0.1·d/(1+0.1·|d|²): a gap of 1 closes by about 9% per frame, but a gap
        // of 10 closes by only about 0.9%.
        if(playerAnimator.GetInteger("state")==8){
            player.position += 0.1f*(playerTargetPosition - player.position)/(1.0f + 0.1f * Mathf.Pow((playerTargetPosition - player.position).magnitude,2));
        }

        }
    public void fireGoku()
    {
        if(playerAnimator.GetInteger("state") == 1)
        {
            playerAnimator.SetInteger("state", 7);
            StartCoroutine(WaitForSecsGoku (2.4f, 0));
            StartCoroutine(WaitForSecsGoku (3.1f, 1));
        }
 
    }
    public void GokuJump()
    {
        // Jumping out of state 7 means the pending attack coroutines find state 8, so they do
        // nothing.
        if(playerAnimator.GetInteger("state") == 1 || playerAnimator.GetInteger("state") == 7)
        {
            playerAnimator.SetInteger("state", 8);
            // 0.5 rad swings the player target about 29° around the ring, and Update's decay then
            // shrinks angle again.
            angle = 0.5f;
            float n1 = playerTargetPosition.x*Mathf.Cos(angle) - playerTargetPosition.z*Mathf.Sin(angle);
            float n2 = playerTargetPosition.x*Mathf.Sin(angle) + playerTargetPosition.z*Mathf.Cos(angle);
            playerTargetPosition = new Vector3(n1, 0, n2);
            StartCoroutine(WaitForSecsGoku (2.0f, 2));
        }
    }

    /// <summary>
    /// Player counterpart of WaitForSecs. eventID 2 ends the jump, but only if the player is still
    /// in state 8.
    /// </summary>
    IEnumerator WaitForSecsGoku (float secs, int eventID)
    {
        yield return new WaitForSeconds (secs);
        if (eventID == 0)
        {
            if(playerAnimator.GetInteger("state") == 7)
            {
                GameObject Clone = Instantiate(playerFireBall, player.position, Quaternion.identity) as GameObject;
                Clone.GetComponent<Rigidbody>().AddForce((enemy.position- player.position)*50);
            }
        }
        if (eventID ==1)
        {
            if(playerAnimator.GetInteger("state") == 7)
            {
                playerAnimator.SetInteger("state", 1);
            }
        }
        if (eventID ==2)
        {
            if(playerAnimator.GetInteger("state") == 8)
            {
                playerAnimator.SetInteger("state", 1);
            }
        }
    }
}
