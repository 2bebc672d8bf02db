/*
 * Main menu panel. On any run after the first, it hides itself and reopens the mode-select window
 * with the mode, difficulty and map last chosen, read from GameManager. Its buttons pass options
 * and quitting on to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public ModeSelectWindow modeSelect;

    void Start () {
		if(!GameManager.getInstance.firstRun){
            int difficulty = GameManager.getInstance.difficulty;
            string map = GameManager.getInstance.map;
            this.gameObject.SetActive(false);
            modeSelect.ShowGameMode((int)GameManager.getInstance.gameMode);

            // Difficulty 0 to 3 maps to low, medium, high and custom. Any other value leaves the
            // window's difficulty untouched.
            switch(difficulty){
                case 0:
                    modeSelect.SetLowDifficulty();
                    break;
                case 1:
                    modeSelect.SetMediumDifficulty();
                    break;
                case 2:
                    modeSelect.SetHighDifficulty();
                    break;
                case 3:
                    modeSelect.SetCustomDifficulty();
                    break;
            }
            // The map is set before the dropdown is rebuilt, and only then is the window shown.
            modeSelect.SetMap(map);
            modeSelect.SetMapsDropdown();
            modeSelect.gameObject.SetActive(true);
        }
	}

    public void ShowOptions(){
        GameManager.getInstance.optionsWindow.PrepareWindow();
    }

    public void CloseApllication(){
        GameManager.getInstance.CloseApplication();
    }
}
