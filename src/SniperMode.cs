/*
 * Cycles sniper targets one at a time. Update alternates between waiting for the current target to
 * disappear and waiting out pauseBetweenTargets, after which LaunchNext starts one of three target
 * kinds at random. currentTargetType records the kind launched so that CheckTargetsActive watches
 * the right object. Falling targets are new instances destroyed after 4 seconds, while the
 * silhouette and scaling targets are scene objects that are reactivated each time. Start hides
 * those two objects, and StopMode hides them again and resets the sniper scope in GameUI.
 */
using UnityEngine;
using System;
public class SniperMode : MonoBehaviour, IMode
{
    public float pauseBetweenTargets;
    //---
    public Transform[] fallTargetPlaces;
    public GameObject fallingTargetPrefab;//левоповоротный
    //---
    public ScalingTarget scalingTarget;
    //---
    public SilouetteTarget silouetteTarget;
    public BoxCollider[] silouetteTargetPlaces;

    bool modeStarted;
    float timer;
    bool targetsLaunched;//если false, то запускаем следующую цель
    bool timerStart;
    GameObject fallTarget;
    int currentTargetType;
    SniperModeState state;

    //целеуказатель
    float scale;
    float airDensity;
    float force;
    float gravity;
    float mass;
    void Start()//начальная и последующие настройки
    {
        GameManager.getInstance.weaponsManager.Initialize(new int[] {0, 2}, 0);

        scalingTarget.gameObject.SetActive(false);
        silouetteTarget.gameObject.SetActive(false);
    }
    public void StartMode()
    {
        modeStarted = true;
        targetsLaunched = false;
    }
    public void StopMode()
    {
        silouetteTarget.gameObject.SetActive(false);
        scalingTarget.gameObject.SetActive(false);
        modeStarted = false;
        GameUI.getInstance.ResetSniperScope();
    }
    void BreakMode()
    {//при смерти
        silouetteTarget.gameObject.SetActive(false);
        scalingTarget.gameObject.SetActive(false);
        StopMode();
        GameManager.getInstance.StopMode();
    }
    /// <summary>
    /// Sets the end of the pause from now; Update reads timer only in the waitTimer state.
    /// </summary>
    public void NextTargetReady()
    {
        targetsLaunched = false;
        timer = pauseBetweenTargets + Time.time;
    }

    void Update()
    {
        if (!modeStarted) return;

        // When the current target is no longer active, the pause timer starts.
        if (state == SniperModeState.checkTargetActive)
        {
            if (!CheckTargetsActive())
            {
                SetTimer();
            }
        }
        else if (state == SniperModeState.waitTimer)
        {
            Timer();
        }
    }

    void Timer()
    {
        // The launch and the switch back to checking happen on the first frame after the pause, so
        // each target is followed by at least pauseBetweenTargets of empty time.
        if (timer < Time.time)
        {
            LaunchNext();
            state = SniperModeState.checkTargetActive;
        }
    }
    void LaunchNext()
    {
        // The int overload excludes 3, so cases 0, 1 and 2 are equally likely.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                LaunchFallTarget();
                currentTargetType = 0;
                break;
            case 1:
                LaunchSilouetteTarget();
                currentTargetType = 1;
                break;
            case 2:
                LaunchScaleTarget();
                currentTargetType = 2;
                break;

        }
    }

    void LaunchFallTarget()
    {
        int rand = UnityEngine.Random.Range(0, fallTargetPlaces.Length);
        fallTarget = GameObject.Instantiate(fallingTargetPrefab);
        fallTarget.transform.position = fallTargetPlaces[rand].transform.position;
        fallTarget.transform.rotation = fallTargetPlaces[rand].transform.rotation;
        // The target is started along the opposite of the chosen place's right axis.
        fallTarget.GetComponent<FallingTarget>().Activate(-fallTargetPlaces[rand].transform.right);
        Destroy(fallTarget, 4);
    }
    void LaunchSilouetteTarget()
    {
        int rand = UnityEngine.Random.Range(0, silouetteTargetPlaces.Length);
        // The y and z values come from the chosen place.
        float randX = UnityEngine.Random.Range(-30, 30);
        silouetteTarget.transform.position = new Vector3(randX, silouetteTargetPlaces[rand].transform.position.y, silouetteTargetPlaces[rand].transform.position.z);
        silouetteTarget.gameObject.GetComponent<SilouetteTarget>().Activate();
    }
    void LaunchScaleTarget()
    {
        float randX = UnityEngine.Random.Range(-30, 30);
        // With int bounds, x runs from -30 to 29 and y from -11 to 16, while z is fixed at -166.
        float randY = UnityEngine.Random.Range(-11, 17);
        scalingTarget.GetComponent<ScalingTarget>().Activate(1, new Vector3(randX, randY, -166), scalingTarget.transform.parent, true, 3);
    }

    bool CheckTargetsActive()
    {
        switch (currentTargetType)//если цель активна, то не вызываем таймер, теперь нужно дождаться обработки каждого типа цели
        {
            case 0:
                // Once Destroy has removed the instance, Unity's null check reports it as null, so
                // a destroyed falling target counts as gone.
                if (fallTarget == null)
                    return false;
                if (!fallTarget.activeSelf)
                    return false;
                break;
            case 1:
                // The reused scene targets count as gone once they are deactivated.
                if (!silouetteTarget.gameObject.activeSelf)
                    return false;
                break;
            case 2:
                if (!scalingTarget.gameObject.activeSelf)
                    return false;
                break;
        }
        return true;
    }

    void SetTimer()
    {
        timer = Time.time + pauseBetweenTargets;
        state = SniperModeState.waitTimer;
    }

    void OnGUI()//целеуказатель
    {
    }
}
