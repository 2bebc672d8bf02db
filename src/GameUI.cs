/*
 * Drives the in-game HUD as a scene singleton: the timer and score texts, the center message, the
 * crosshair sprite and size, a three-step sniper zoom that changes the main camera's field of
 * view, and the pause menu. Other code reaches it through getInstance and pushes values in with
 * the Refresh methods, and ResetUI returns the HUD to its starting state. Settings come from
 * OptionsManager, localized text and fonts come from LoadTables, and pausing is passed on to
 * GameManager. The zoom step lives in sniperScopeVal, which SniperScope advances and
 * ResetSniperScope sets back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
    [Header("Top panel")]
    public Text timer;
    public Text positiveScore;
    public Text negativeScore;

    [Header("Center zone")]
    public Text message;
    public Image targeter;
    public List<Sprite> crosshairSprites;

    [Header("Camera FOV parameters")]
    public float normalFov;
    public float muzzleFov;
    public float sniper1Fov;
    public float sniper2Fov;

    [Header("Sniper scope")]
    public GameObject sniperScope;
    public Image sniperScopeBlur;
    public Material notBlurred;
    public Material blurred;
    

    public GameObject pauseMenu;
    public GameObject options;

    public Camera uiCamera;

    /// <summary>
    /// Current zoom step: 0 is unzoomed, 1 is the first scope level and 2 is the second.
    /// SniperScope cycles it 0, 1, 2, 0.
    /// </summary>
    private int sniperScopeVal;

    private static GameUI _instance;

    private GameUI() { }

    public static GameUI getInstance {
      get {
        return _instance;
      }
    }

    /// <summary>
    /// The first GameUI to wake becomes the instance. Any later one destroys its own GameObject at
    /// once, so getInstance keeps pointing at the first.
    /// </summary>
    void Awake() {
      if (_instance != null) {
        DestroyImmediate(gameObject);
      } else {
        _instance = this;
      }
    }

    public void ResetUI(){
        timer.text = "0";
        positiveScore.text = "0";
        negativeScore.text = "0";
        // The font is picked by casting the current language to an index into LoadTables' font
        // list, so the order of that list must match the language values.
        message.font = LoadTables.instance.fonts[(int)LoadTables.instance.language];

        // The start prompt names the control for the active input device, so each device uses its
        // own text key.
        if(!OptionsManager.getInstnce.gamepadActive){
            message.text = LoadTables.instance.GetText("label_press_r");
        }else{
            message.text = LoadTables.instance.GetText("label_press_A");
        }
            

        message.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // This hides the scope overlay but leaves sniperScopeVal and the camera FOV as they are.
        // ResetSniperScope resets those.
        sniperScope.SetActive(false);
    }

    public void RefreshMessage(string val){
        message.font = LoadTables.instance.fonts[(int)LoadTables.instance.language];
        message.text = val;
    }

    public void RefreshPositiveScore(int val){
        positiveScore.text = val.ToString();
    }

    public void RefreshNegativeScore(int val){
        negativeScore.text = val.ToString();
    }

    public void RefreshTimer(int val){
        timer.text = val.ToString();
    }

    public void MessageSetActiveTo(bool val){
        message.gameObject.SetActive(val);
    }

    public void RefreshCrosshair(){
        print(OptionsManager.getInstnce.crosshair);
        // A crosshair index that is negative or past the end of the list falls back to the first
        // sprite.
        if(OptionsManager.getInstnce.crosshair >= crosshairSprites.Count || OptionsManager.getInstnce.crosshair < 0){
            targeter.sprite = crosshairSprites[0];
        }else{
            targeter.sprite = crosshairSprites[OptionsManager.getInstnce.crosshair];
        }

        // The square's size is screen height divided by (50 - 40 × crosshairScale). At 1080 px,
        // scale 0 gives 21.6, scale 0.5 gives 36 and scale 1 gives 108.
        targeter.rectTransform.sizeDelta = new Vector2(Screen.height / (50f - 40f * OptionsManager.getInstnce.crosshairScale), Screen.height / (50f - 40f * OptionsManager.getInstnce.crosshairScale));
    }

    public void SniperScope(){
        sniperScopeVal++;

        if(sniperScopeVal > 2){
            sniperScopeVal = 0;
        }

        switch(sniperScopeVal){
            case 0:
                Camera.main.fieldOfView = OptionsManager.getInstnce.fov;
                sniperScope.SetActive(false);
                break;

            case 1:
                // The zoomed FOV is the options FOV divided by sniper1Fov, so an FOV of 90 with
                // sniper1Fov 2 gives 45. The blur animation starts only on entering this first
                // step.
                Camera.main.fieldOfView = OptionsManager.getInstnce.fov / sniper1Fov;
                StartCoroutine(SniperScopeAnimation());
                sniperScope.SetActive(true);
                break;

            case 2:
                Camera.main.fieldOfView = OptionsManager.getInstnce.fov / sniper2Fov;
                sniperScope.SetActive(true);
                break;
        }
    }

    public void ResetSniperScope(){
        sniperScopeVal = 0;
        Camera.main.fieldOfView = OptionsManager.getInstnce.fov;
        sniperScope.SetActive(false);
    }

    /// <summary>
    /// Opens the pause menu with its options panel closed, pauses play through GameManager and
    /// shows the cursor. HidePause undoes each of these steps.
    /// </summary>
    public void ShowPause(){
        pauseMenu.SetActive(true);
        options.SetActive(false);
        GameManager.getInstance.PauseGame(true);
        Cursor.visible = true;
    }

    public void HidePause(){
        pauseMenu.SetActive(false);
        options.SetActive(false);
        GameManager.getInstance.PauseGame(false);
        Cursor.visible = false;
    }

    /// <summary>
    /// Shows the blurred material for 0.2 seconds and then swaps back, so the scope blurs briefly
    /// when it first comes up.
    /// </summary>
    IEnumerator SniperScopeAnimation(){
        sniperScopeBlur.material = blurred;
        yield return new WaitForSeconds(0.2f);
        sniperScopeBlur.material = notBlurred;
    }

}
