/*
 * Target spawned by a mode under a parent object, with its uniform scale animated in Update from
 * the timestamp that Activate records. Activate must run first: it sets the parent, rotation,
 * position and timing, and decides whether the target shrinks away afterwards. A hit passes the
 * scale factor on to GameManager's destroy effect and hides the target.
 */
using UnityEngine;

/// <summary>
/// Grows from scaleMin to scaleMax over scaleTime seconds, then optionally shrinks back; finishing
/// the shrink costs a life.
/// </summary>
public class ScalingTarget : MonoBehaviour{

    public float scaleMin;
    public float scaleMax;
    public GameObject targetMode;
    private float destroyTargetScaleFactor = 1f;

    private float scaleTime;
    private float timer;
    private bool scalingUp;

    private bool deactiveAfterScale;

    public void Activate(float scaleTime, Vector3 pos, Transform parent, bool deactivate, int _destroyTargetScaleFactor = 1){
        transform.parent = parent;
        transform.localEulerAngles = Vector3.zero;
        pos.x = 0.3f;
        // Local x is forced to 0.3 whatever pos holds, so only the y and z of pos place the
        // target.
        transform.localPosition = pos;
        transform.localScale = new Vector3(scaleMin, scaleMin, scaleMin);

        deactiveAfterScale = deactivate;
        this.scaleTime = scaleTime;
        timer = Time.time;
        scalingUp = true;
        gameObject.SetActive(true);

        destroyTargetScaleFactor = _destroyTargetScaleFactor;
    }

    public void Hit(){
        GameManager.getInstance.DestroyTarget(this.transform, destroyTargetScaleFactor);
        gameObject.SetActive(false);
    }

    void Update(){
        // With deactivate off, scalingUp stays true and the clamped Lerp holds the target at
        // scaleMax until it is hit.
        if(Time.time > timer + scaleTime && scalingUp && deactiveAfterScale){
            scalingUp = false;
            timer = Time.time;
        }else if(Time.time > timer + scaleTime && !scalingUp){
            // DecreaseLifes goes through SendMessage, so any component on targetMode with a method
            // of that name receives it.
            if(targetMode!=null)
                targetMode.SendMessage("DecreaseLifes");

            gameObject.SetActive(false);
        }

        if(scalingUp){
            transform.localScale = Vector3.Lerp(new Vector3(scaleMin, scaleMin, scaleMin), new Vector3(scaleMax, scaleMax, scaleMax), (Time.time - timer) / scaleTime);
        }else{
            transform.localScale = Vector3.Lerp(new Vector3(scaleMax, scaleMax, scaleMax), new Vector3(scaleMin, scaleMin, scaleMin), (Time.time - timer) / scaleTime);
        }   
    }
}
