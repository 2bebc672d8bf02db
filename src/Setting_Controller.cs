/*
 * Binds the settings menu controls to GameController's static tmp_ values. Each control is
 * overwritten from the shared value every frame, so what it shows always follows the static field.
 * The input fields skip the update while focused so that typing is not replaced mid-edit.
 * CrossAirPreview mirrors the in-game crosshair: it picks the same sprite for types 0 to 3, hides
 * at type 4, and uses the same size formula.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossAirPreview : MonoBehaviour {
	public Sprite crosshair;
	public Sprite crosshair_1;
	public Sprite crosshair_2;
	public Sprite crosshair_3;
	public float crosshair_width;
	public float crosshair_height;
	Vector3 tmp_scale;

	void Update () {
		if(GameController.tmp_cross_type == 0){
			transform.GetComponent<Image>().sprite = crosshair;
		}
		if(GameController.tmp_cross_type == 1){
			transform.GetComponent<Image>().sprite = crosshair_1;
		}
		if(GameController.tmp_cross_type == 2){
			transform.GetComponent<Image>().sprite = crosshair_2;
		}
		if(GameController.tmp_cross_type == 3){
			transform.GetComponent<Image>().sprite = crosshair_3;
		}
		if(GameController.tmp_cross_type == 4){
			transform.GetComponent<Image>().enabled = false;
		}else{
			transform.GetComponent<Image>().enabled = true;
		}
		// Uses the same formula as CroshAir, so the preview matches the in-game size. For example,
		// a size of 0.5 on a 1080-pixel-high screen gives 36 pixels.
		crosshair_height = Screen.height / (50 - 40 * GameController.tmp_cross_size);
		crosshair_width = Screen.height / (50 - 40 * GameController.tmp_cross_size);
		RectTransform rt = transform as RectTransform;
		Vector2 tmp_size = rt.sizeDelta; 
		tmp_size.x = crosshair_height;
		tmp_size.y = crosshair_width;
		rt.sizeDelta = tmp_size;
		
		// Adds 1 - lossyScale to localScale to pull the world scale toward 1. Under a parent scale
		// of 1, a local scale of 0.5 becomes 1 at once. Under a parent scale of 0.5, a local scale
		// of 1 becomes 1.5, then 1.75, approaching 2 over successive frames.
		tmp_scale = Vector3.one - rt.lossyScale;
		
		rt.localScale += tmp_scale;
	}
}


public class CrossSize_Controller : MonoBehaviour {
	InputField txt;
	void Start () {
		txt = gameObject.GetComponent<InputField>();   
	}
	
	void Update () {
		// Skipping the update while the field has focus lets the user type.
		if(!txt.isFocused){
			txt.text = GameController.tmp_cross_size.ToString();
		}
	}
}

public class CrossType_Controller : MonoBehaviour {
	Dropdown txt;
	void Start () {
		txt = gameObject.GetComponent<Dropdown>();   
	}
	
	void Update () {
		// The dropdown index is the crosshair type itself, from 0 to 4.
		txt.value = GameController.tmp_cross_type;
	}
}

public class DifficultyField_cotroller : MonoBehaviour {
	Dropdown txt;
	void Start () {
		txt = gameObject.GetComponent<Dropdown>();   
	}
	
	void Update () {
		txt.value = GameController.difficulty;
	}
}

public class GameField_Controller : MonoBehaviour {
	InputField txt;
	void Start () {
		txt = gameObject.GetComponent<InputField>();   
	}

	void Update () {
		if(!txt.isFocused){
			txt.text = GameController.tmp_gamevolume.ToString();
		}
	}
}

public class GameSens_controller : MonoBehaviour {
	Dropdown txt;
	void Start () {
		txt = gameObject.GetComponent<Dropdown>();   
	}
	
	void Update () {
		txt.value = GameController.tmp_game_sens;
	}
}

public class LevelSelect_controller : MonoBehaviour {
	Dropdown txt;
	void Start () {
		txt = gameObject.GetComponent<Dropdown>();   
	}
	
	void Update () {
		// Shows old_level, which GameController resets to 0 whenever the mode changes.
		txt.value = GameController.old_level;
	}
}

public class MusicField_Controller1 : MonoBehaviour {
	 InputField txt;
	 void Start () {
	 txt = gameObject.GetComponent<InputField>();   
	}
	
	 void Update () {
	 	if(!txt.isFocused){
	 		txt.text = GameController.tmp_musvolume.ToString();
	 	}
	 }
}
