/*
 * Drives first-person look through MouseLook every frame, reading sensitivity, inversion and
 * gamepad state from OptionsManager anew each time. On each "Fire" message with recoil enabled,
 * Recoil sets a kick angle and a recovery time and resets the timer. Update then lerps the camera
 * pivot from that angle back to zero as the timer grows. While paused or with H held, the cursor
 * unlocks and the whole frame is skipped.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Random = UnityEngine.Random;
public class PlayerCameraLook : MonoBehaviour
{
    public Transform cameraPivot; // A point that the rig rotates around

    public Camera playerCamera; // The camera of the player
    public Vector2 sensitivity; // The min and max sensitivity of the mouse cursor
    //mouse sensitivity

    [SerializeField]
    MouseLook mouseLook;

    /// <summary>
    /// Set to 1 or -1 from the inversion options each frame and multiplied into both sensitivities.
    /// </summary>
    float xInverse;
    float yInverse;

//---------------------------------------------------------------
//   recoil 
    private float recoil;
    /// <summary>
    /// Seconds since the last kick; Vector3.Lerp clamps recoilTimer / recoil at 1, so once the
    /// timer passes recoil the pivot rests at zero.
    /// </summary>
    private float recoilTimer;
    private Vector3 recoilPos;

    void Start()
    {
        mouseLook.Init(transform, playerCamera.transform);
        Camera.main.fieldOfView = OptionsManager.getInstnce.fov;
        print(OptionsManager.getInstnce.fov);
        print(Camera.main.fieldOfView);
        // A timer equal to recoil gives t = 1, so the pivot starts at rest rather than at
        // recoilPos.
        recoilTimer = 1;
        recoil = 1;
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled rig no longer reacts to shots.
        Messenger.AddListener("Fire", ShotRegister);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Fire", ShotRegister);
    }
//----------------------------------------------------------------
    void ShotRegister()
    {
        if(GameManager.getInstance.gameMode != GameMode.lightning_gun && OptionsManager.getInstnce.recoilEnable)
        {
            Recoil();
        }
    }
//----------------------------------------------------------------
    void Update()
    {
        // The early return also freezes the recoil lerp until play resumes.
        if (GameManager.getInstance.Pause || Input.GetKey(KeyCode.H)) // If the game is paused or UI is open
        {
            mouseLook.SetCursorLock(false); // Stop the player from being able to look around
            return;
        }

        if (GameManager.getInstance.sceneLoaded)
        {
            mouseLook.SetCursorLock(true);
        }

        mouseLook.LookRotation(transform, playerCamera.transform); // Actually go ahead and make the appropriate rotations

        if (OptionsManager.getInstnce.mouseInversionX)
        {
            xInverse = -1;
        }
        else
        {
            xInverse = 1;
        }

        if (OptionsManager.getInstnce.mouseInversionY)
        {
            yInverse = -1;
        }
        else
        {
            yInverse = 1;
        }

        if (!OptionsManager.getInstnce.gamepadActive)
        {
            //set mouse sens
            mouseLook.SetSensitivity((OptionsManager.getInstnce.GetSensitivity()) * ((Camera.main.fieldOfView / OptionsManager.getInstnce.fov)) * xInverse, (OptionsManager.getInstnce.GetSensitivity()) * ((Camera.main.fieldOfView / OptionsManager.getInstnce.fov)) * yInverse, false);
        }
        else
        {
            mouseLook.SetSensitivity((OptionsManager.getInstnce.gamepadSensitivity) * ((Camera.main.fieldOfView / OptionsManager.getInstnce.fov)) * xInverse, (OptionsManager.getInstnce.gamepadSensitivity) * ((Camera.main.fieldOfView / OptionsManager.getInstnce.fov)) * yInverse, true);
        }

        cameraPivot.transform.localEulerAngles = Vector3.Lerp(recoilPos, Vector3.zero, recoilTimer / recoil);
        recoilTimer += Time.deltaTime;
    }
//---------------------------------------------------------------
//   recoil 

    void Recoil()
    {
        // A positive remainder means the previous kick is still recovering, so the new kick stacks
        // on top of it.
        if (recoil - recoilTimer > 0)
        {
            // Euler angles read back in the range 0 to 360, so subtracting 360 turns 358 into -2;
            // with a force of -2, the stacked target becomes -4.
            recoilPos = new Vector3(OptionsManager.getInstnce.recoilForce + cameraPivot.transform.localEulerAngles.x - 360, Random.Range(-OptionsManager.getInstnce.recoilForce / 2, OptionsManager.getInstnce.recoilForce / 2), 0);
            // The remaining time is added; for example, a 0.2 s recovery and a kick 0.05 s into a
            // 0.2 s recoil give 0.2 + 0.15 = 0.35.
            recoil = OptionsManager.getInstnce.recoilRecoveryTime + (recoil - recoilTimer);
            if (recoilPos.x < OptionsManager.getInstnce.recoilForce*3)
            {
                recoilPos.x = OptionsManager.getInstnce.recoilForce * 3;
                recoil = 0.8f;
            }
        }
        else
        {
            recoil = OptionsManager.getInstnce.recoilRecoveryTime;
            recoilPos = new Vector3(OptionsManager.getInstnce.recoilForce, Random.Range(-OptionsManager.getInstnce.recoilForce / 2, OptionsManager.getInstnce.recoilForce / 2), 0);
        }
        // Restarting the timer makes the next Update begin the lerp at recoilPos.
        recoilTimer = 0; 
    }
//------------------------------------------------------------------
}
