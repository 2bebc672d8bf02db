using UnityEngine;

/// <summary>
/// Holds the weapons by index: 0 sniper rifle, 1 lightning gun, 2 usual gun. Only the current one
/// is active.
/// </summary>
public class WeaponsManager : MonoBehaviour {
	public GameObject[] weapons;
	public GameObject[] models;

	[HideInInspector]
	public int currentWeapon;

	private static WeaponsManager _instance;

	public static WeaponsManager getInstance {
		get {
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Each mode passes the weapons it allows; current selects one of them.
	/// </summary>
	public void Initialize(int[] available, int current) {
		Activate(available[current]);
	}

	public void Activate(int index) {
		currentWeapon = index;

		for(int i = 0; i < weapons.Length; i++)
			weapons[i].SetActive(i == index);

		weapons[0].GetComponent<SniperRifle>().SetActive(index == 0);
		weapons[1].GetComponent<LightningGun>().SetActive(index == 1);
		weapons[2].GetComponent<UsualGun>().SetActive(index == 2);

		SetVisibility();
	}

	public void Deactivate() {
		for(int i = 0; i < weapons.Length; i++)
			weapons[i].SetActive(false);
	}

	public void SetVisibility() {
		for(int i = 0; i < models.Length; i++)
			models[i].SetActive(OptionsManager.getInstnce.weaponVisibility);
	}
}
