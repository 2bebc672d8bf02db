/*
 * Target that ping-pongs in local space between its starting position and a point distance units
 * along one of its own axes, taking legTime seconds for each leg. Init must run before Activate:
 * it records the start, computes the far point and the leg time, and sizes the target by
 * difficulty. Activate restarts the cycle from the start point, heading outward. Hit plays the
 * destroy effect and hides the target.
 */
using UnityEngine;

public class SimpleTarget : MonoBehaviour {

    public Vector3 destinationPoint;
    public MovingAxis moveAxis;
    public float distance;

    private float legTime;
    private float timer;

    private bool isForward;
    private Vector3 basePos;
    private Vector3 finPos;


    public void Init(float factor){
        // basePos is captured here, so Init must run while the target is at its rest position.
        // Activate moves it back there each time.
        basePos = transform.localPosition;
        
        switch(moveAxis){
            case MovingAxis.x:
                finPos = basePos + transform.right * distance;                      
                break;
            case MovingAxis.y:
                finPos = basePos + transform.up * distance; 
                break;
            case MovingAxis.z:
                finPos = basePos + transform.forward * distance; 
                break;
        }

        SetSpeed(factor);

        // Difficulties 0, 1 and 2 give scales of 170, 140 and 110. Difficulty 3 reads
        // customParams[2] instead.
        if(GameManager.getInstance.difficulty != 3){
            transform.localScale = new Vector3(170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty);
        }else{
            transform.localScale = new Vector3(GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
        }
        
    }

    /// <summary>
    /// Reads basePos and finPos from Init. It can be called again later to retime the motion
    /// without moving the endpoints.
    /// </summary>
    public void SetSpeed(float factor){
        // Seconds per leg: a distance of 4 and a factor of 2 give 2 seconds.
        legTime = Vector3.Distance(basePos, finPos)/ factor;
    }

    public void Activate(){
        transform.localPosition = basePos;

        timer = Time.time;

        isForward = true;


        gameObject.SetActive(true);
    }

    public void Hit(){
        GameManager.getInstance.DestroyTarget(this.transform, 1f);
        gameObject.SetActive(false);
    }

    void Update () {
        // When a leg's time runs out, the direction flips and the timer restarts, so the target
        // turns around at each end.
        if(Time.time > timer + legTime){
            isForward = !isForward;
            timer = Time.time;
        }

        if(isForward){
            transform.localPosition = Vector3.Lerp(basePos, finPos, (Time.time - timer) / legTime);
        }else{
            transform.localPosition = Vector3.Lerp(finPos, basePos, (Time.time - timer) / legTime);
        }
    }
}
