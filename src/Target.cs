/*
 * Sniper-mode target. Each time it is enabled it picks one of its behaviours at random and plays
 * that behaviour's waypoints in a coroutine, moving in x and y relative to the position saved in
 * Awake. Each waypoint is a pair of animation curves sampled over about one second of frame time,
 * followed by a pause. When the last waypoint finishes or the target is hit, it disables itself,
 * and OnDisable tells SniperMode the next target can come.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// pause is the wait in seconds after the curves finish. posX and posY give offsets from the base
/// position, sampled at times 0 to 1.
/// </summary>
[Serializable]
public class TargetWaypoint{
    public float pause;
    public AnimationCurve posX;
    public AnimationCurve posY;
}

[Serializable]
public class TargetBehaviour{
    public string name;
    public TargetWaypoint[] waypoints;
}

public class Target : MonoBehaviour {

    public SniperMode sniperMode;
    public TargetBehaviour[] behaviours;

    private int behIndex;
    private int wpIndex;

    private float pauseTimer;
    private float curveTimer;

    private Vector3 basePos;


    void Awake(){
        InitTarget();
    }

    public void InitTarget(){
        basePos = transform.position;
    }

    /// <summary>
    /// Each enable starts a new random behaviour; ActivateRandom on an inactive object leaves the
    /// start to this call.
    /// </summary>
    void OnEnable(){
        ActivateRandom();
    }

    public void ActivateRandom(){

        // The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
        // come up.
        behIndex = UnityEngine.Random.Range(0, behaviours.Length);

        // Enabling an inactive object fires OnEnable, which calls this method again and starts the
        // coroutine there. The early return stops it starting twice.
        if(!gameObject.activeSelf){
            gameObject.SetActive(true);
            return;
        }
        StartCoroutine(RunBehaviour());

        wpIndex = 0;
    }

    public void Deactivate(){
        StopCoroutine(RunBehaviour());
        gameObject.SetActive(false);
    }

    public void Hit(){
        GameManager.getInstance.DestroyTarget(this.transform, 1f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fires on every disable, so a hit and the normal end of a behaviour both notify SniperMode
    /// from here.
    /// </summary>
    void OnDisable(){
        sniperMode.NextTargetReady();
    }

    IEnumerator RunBehaviour(){
        wpIndex = 0;        
        while(wpIndex < behaviours[behIndex].waypoints.Length){    
            pauseTimer = behaviours[behIndex].waypoints[wpIndex].pause;
            curveTimer = 0f;

            // curveTimer advances by frame time, so each waypoint's curves play over about one
            // second at any frame rate. z is left unchanged.
            while(curveTimer <= 1){
                transform.localPosition = new Vector3(
                    behaviours[behIndex].waypoints[wpIndex].posX.Evaluate(curveTimer) + basePos.x,
                    behaviours[behIndex].waypoints[wpIndex].posY.Evaluate(curveTimer) + basePos.y,
                    transform.localPosition.z
                );

                curveTimer += Time.deltaTime;
                yield return 0;
            }

            while(pauseTimer > 0){
                pauseTimer -= Time.deltaTime;
                yield return 0;
            }
            yield return 0;
            wpIndex++;
        }
        // Disabling here fires OnDisable, the same notification path that a hit uses.
        gameObject.SetActive(false);
        yield break;
    }

    
}
