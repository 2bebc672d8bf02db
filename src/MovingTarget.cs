/*
 * Target that slides in a straight line along its own x, y or z axis at the speed given to
 * Activate. Activate sizes it by difficulty, moves it back to the spawn point saved in Awake and
 * starts the motion. Deactivate parks it at that point with zero speed, and Hit plays the destroy
 * effect and hides it.
 */
using UnityEngine;

public class MovingTarget : MonoBehaviour {

    public MovingAxis axis;
    private float speed;
    private Vector3 startPoint;

    void Awake(){
        startPoint = transform.position;
    }

    public void Activate(float inSpeed){
        if(GameManager.getInstance.difficulty != 3){
            // Preset difficulties 0, 1 and 2 give uniform scales of 170, 140 and 110. Difficulty 3
            // reads customParams[1] instead.
            transform.localScale = new Vector3(170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty);
        }else{
            transform.localScale = new Vector3(GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1]);
        }
        

        transform.position = startPoint;
        gameObject.SetActive(true);

        speed = inSpeed;
    }

    public void Deactivate(){
        transform.position = startPoint;
        speed = 0f;
    }

    public void Hit(){
        GameManager.getInstance.DestroyTarget(this.transform, 1f);
        gameObject.SetActive(false);
    }

    void Update () {
        switch(axis){
            case MovingAxis.x:
                // Speed is in units per second along the object's own axis, scaled by frame time.
                // At zero speed the target stays where it is.
                transform.position += transform.right * speed * Time.deltaTime;
                break;
            case MovingAxis.y:
                transform.position += transform.up * speed * Time.deltaTime;
                break;
            case MovingAxis.z:
                transform.position += transform.forward * speed * Time.deltaTime;
                break;
        }
    }
}
