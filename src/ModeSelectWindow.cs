using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mode window of the main menu: shows the chosen mode, takes the difficulty, the custom parameters
/// and the map, and starts the round.
/// </summary>
public class ModeSelectWindow : MonoBehaviour {
	public List<ModePreview> previews;
	public Image preview;
	public Text description;
	public Dropdown maps;

	[Header("Custom difficulty")]
	public GameObject customSection;
	// Row 0 is the round length in seconds; the rows after it are the mode's own parameters.
	public List<CustomParamUI> customParams;

	private GameMode mode;
	private int difficulty;
	private string map;

	/// <summary>
	/// Selects the mode and its first map.
	/// </summary>
	public void ShowGameMode(int value) {
		mode = (GameMode)value;

		ModePreview modePreview = previews.Find(t => t.mode == mode);
		preview.sprite = modePreview.image;
		description.text = modePreview.description;

		map = GameManager.getInstance.modeMaps.Find(t => t.mode == mode).scene_names[0];
		SetMapsDropdown();
	}

	public void SetLowDifficulty() {
		SetDifficulty(0);
	}

	public void SetMediumDifficulty() {
		SetDifficulty(1);
	}

	public void SetHighDifficulty() {
		SetDifficulty(2);
	}

	public void SetCustomDifficulty() {
		SetDifficulty(3);
	}

	public void SetMap(string name) {
		map = name;
	}

	/// <summary>
	/// Fills the dropdown with the maps of the mode and selects the current map.
	/// </summary>
	public void SetMapsDropdown() {
		List<string> names = GameManager.getInstance.modeMaps.Find(t => t.mode == mode).scene_names;

		maps.ClearOptions();
		maps.AddOptions(names);
		maps.value = names.IndexOf(map);
	}

	/// <summary>
	/// The play button: the round starts on the map selected in the dropdown.
	/// </summary>
	public void Play() {
		GameManager.getInstance.difficulty = difficulty;
		GameManager.getInstance.customParams = customParams.Select(t => t.slider.value).ToArray();
		GameManager.getInstance.LoadScene(mode, maps.value);
	}

	// The custom parameters are shown only for the custom difficulty.
	private void SetDifficulty(int value) {
		difficulty = value;
		customSection.SetActive(value == 3);
	}
}
