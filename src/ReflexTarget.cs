/*
 * Reflex-mode target. On a hit it plays the destroy effect, hides itself and tells its ReflexMode,
 * if one is assigned.
 */
using UnityEngine;

public class ReflexTarget : MonoBehaviour {
    public ReflexMode mode;

    void Start () {
		
	}

    public void Hit(){
        GameManager.getInstance.DestroyTarget(this.transform, 1f);
        gameObject.SetActive(false);

        //notify reflex mode about hitting
        if(mode != null){
            mode.TargetHitted();
        }
    }
}
