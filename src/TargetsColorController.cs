using UnityEngine;

/// <summary>
/// Has empty Start and Update methods, so it has no effect.
/// </summary>
public class TargetsColorController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
