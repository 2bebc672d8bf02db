/*
 * Moves a target sideways in alternating bursts and pauses. Update moves it while isMoving is set,
 * and Timer flips that flag each time the timer expires, choosing a new move time and direction
 * before each burst. StartMode and StopMode return the target to the point recorded in Start.
 */
using UnityEngine;

public class StrafingMode : MonoBehaviour
{
    public float xSpeed;
    public Transform target;
    public PlayerCameraLook playerCamera;

    public float pauseTime = 0.2f;//как долго цель стоит
    public float minMoveTime = 0.4f, maxMoveTime = 0.8f;//как долго цель двигается после паузы

    float timer;
    bool isMoving;
    int dirX;

    bool modeStarted;
    Vector3 targetStartPoint;
    void Start()
    {
        GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);
        targetStartPoint = target.transform.position;
    }
    public void StartMode()
    {
        target.gameObject.SetActive(true);
        modeStarted = true;
        isMoving = true;
        target.position = targetStartPoint;
    }
    public void StopMode()
    {
        target.gameObject.SetActive(false);
        modeStarted = false;
        isMoving = false;
        target.position = targetStartPoint;
    }
    void BreakMode()
    {
        StopMode();
        GameManager.getInstance.StopMode();
    }
    void Update()
    {
        if (!modeStarted) return;

        MoveTargetX();
        Timer();
    }

    void MoveTargetX()
    {
        if (isMoving)
        {
            // Facing this object makes the target's right axis run across its view, so movement
            // along that axis strafes sideways; xSpeed 5 at difficulty 2 moves 7 units per second.
            target.LookAt(transform);
            if (GameManager.getInstance.difficulty != 3)
                target.position += target.transform.right * (xSpeed + GameManager.getInstance.difficulty) * Time.deltaTime * dirX;
            else
                target.position += target.transform.right * GameManager.getInstance.customParams[1] * Time.deltaTime * dirX;

        }
    }
    void Timer()
    {
        if (timer < Time.time)
        {
            if (isMoving)
            {//ставим паузу
                timer = Time.time + pauseTime;
            }
            else
            {//движение
                timer = Time.time + UnityEngine.Random.Range(minMoveTime, maxMoveTime);
                // dirX starts at 0, so the first burst gets -1 or 1 at random. Each burst then
                // reverses direction on a roll above 30 out of 100, about a 70% chance.
                int rand = UnityEngine.Random.Range(1, 101);
                if (dirX == 0)
                    dirX = UnityEngine.Random.Range(0, 2) * 2 - 1;
                if (rand > 30)
                    dirX *= -1;
            }
            // The flag flips after the new timer is set, so each move phase is followed by a pause
            // and each pause by a move.
            isMoving = !isMoving;
        }
    }
}
