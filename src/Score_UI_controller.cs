/*
 * Small display components, each copying one static value into its Text or CanvasGroup on every
 * Update. Score_Controller sets the statics from OnGUI, and the statics keep their values until
 * overwritten. Every instance of a class therefore shows the same value. Numeric fields are
 * converted with ToString, and string fields are assigned as they are. The Text or CanvasGroup is
 * fetched in Start, so each component must sit on an object that has one.
 */
using UnityEngine;
using UnityEngine.UI;

public class classic_level_text : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Set only while mode 5 is active, as "LEVEL: " followed by train_level + 1.
	/// </summary>
	public static string draw_text;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text;
	}
}

public class classic_lives_text : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Set in mode 5 to the remaining classic lives.
	/// </summary>
	public static string draw_text;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text;
	}
}


public class Info_Hits : MonoBehaviour {
	Text txt;
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Info_Miss : MonoBehaviour {
	Text txt;
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Info_Time : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Whole seconds left in the round, rounded up by Score_Controller.
	/// </summary>
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

/// <summary>
/// Panels faded by static alphas and result fields copied from static values each frame.
/// </summary>
public class start_time_control : MonoBehaviour {
	CanvasGroup group;
	/// <summary>
	/// Set to 1 to show the "press R" prompt or the countdown, and to 0 once the countdown ends.
	/// </summary>
	public static float alpha = 0;

	void Start () {
		group = gameObject.GetComponent<CanvasGroup>();	
	}

	void Update () {
		group.alpha = alpha;
	}
}

public class Score_UI_control : MonoBehaviour {
	CanvasGroup group;
	/// <summary>
	/// Set to 1 only after a round ends with no countdown running. Otherwise it is 0.
	/// </summary>
	public static float alpha = 0;

	void Start () {
		group = gameObject.GetComponent<CanvasGroup>();	
	}

	void Update () {
		group.alpha = alpha;
	}
}

public class start_time_text : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Holds either the "press R" prompt or the "START IN n SEC" countdown text.
	/// </summary>
	public static string draw_text;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text;
	}
}

public class Score_Shots : MonoBehaviour {
	Text txt;
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_Hits : MonoBehaviour {
	Text txt;
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_Misses : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Shots minus hits, taken as the round ended.
	/// </summary>
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_Accuracy : MonoBehaviour {
	Text txt;
	/// <summary>
	/// A float holding a whole-number percentage, from the integer division in Score_Controller.
	/// </summary>
	public static float draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_Avg_To_Hit : MonoBehaviour {
	Text txt;
	/// <summary>
	/// Average seconds per hit, printed with full float precision.
	/// </summary>
	public static float draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_Score : MonoBehaviour {
	Text txt;
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}

public class Score_BestScore : MonoBehaviour {
	Text txt;
	/// <summary>
	/// The stored best for the current save_name, updated when a new record is set.
	/// </summary>
	public static int draw_text = 0;

	void Start () {
		txt = gameObject.GetComponent<Text>();	
	}

	void Update () {
		txt.text = draw_text.ToString();
	}
}
