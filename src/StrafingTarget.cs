/*
 * Target sized once in Start by difficulty. A hit is reported to GameManager.HitTarget, and the
 * target is neither hidden nor destroyed here.
 */
using UnityEngine;

public class StrafingTarget : MonoBehaviour {

    private void Start(){
        if(GameManager.getInstance.difficulty != 3){
            // Difficulties 0, 1 and 2 give scales of 130, 110 and 90. Difficulty 3 reads
            // customParams[2] instead.
            transform.localScale = new Vector3(130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty);
        }else{
            transform.localScale = new Vector3(GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
        }
    }

    public void Hit(){
        GameManager.getInstance.HitTarget(transform);
    }
}
