/*
 * Runs a reflex drill. One target appears at a random spot on one of several screen colliders,
 * stays for a limited time, then hides for a delay before it reappears elsewhere. Start places the
 * player, and StartMode sizes the target by difficulty and map; difficulty 3 reads customParams
 * instead of the formulas. Update drives the show/hide cycle through the shared timer, and
 * TargetHitted starts the same hidden delay that a timeout does. Shots on screens arrive as
 * "ScreenHit" messages in ScreenHitted, which leaves a mark and scores the shot by its distance to
 * the target.
 */
using UnityEngine;
public class ReflexMode : MonoBehaviour, IMode
{
    public float maxMissDistance;
    public BoxCollider[] centerPoint;
    public GameObject target;
    public Transform player;
    public GameObject missPrefab;
    public ReflexScore scorePrefab;
    public float activeTime, notActiveTime;
    public float points;
    bool modeStarted;
    float timer;
    void Start()
    {
        GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);
        if(GameManager.getInstance.map != "reflex_hall_3_screens")
        {//костыль!~
            if (GameManager.getInstance.difficulty != 3)
            {
                // For difficulty 0, 1 and 2 the player's x is -10, -6 and -2, moving four units
                // per level.
                player.transform.position = new Vector3(-10 + 4 * GameManager.getInstance.difficulty, 4.061f, -0.337f);
            }
            else if (GameManager.getInstance.difficulty == 3)
            {
                player.transform.position = new Vector3(-10 + (GameManager.getInstance.customParams[1]), 4.061f, -0.337f);
            }
            // The slim hall only raises the height to 5.05 and keeps the x chosen above.
            if (GameManager.getInstance.map == "reflex_hall_slim")
                player.transform.position = new Vector3(player.transform.position.x, 5.05f, -0.337f);
        }
        else if(GameManager.getInstance.map == "reflex_hall_3_screens")
        {
            if (GameManager.getInstance.difficulty != 3)
            {
                // On the three-screen map the position is fixed for every difficulty except 3.
                player.transform.position = new Vector3(1f, 5.05f, -0.37f);
            }
            else if (GameManager.getInstance.difficulty == 3)
            {
                player.transform.position = new Vector3(-10 + (GameManager.getInstance.customParams[1]), 5.05f, -0.37f);
            }
        }
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable so that a disabled mode stops receiving screen
        // hits.
        Messenger<RaycastHit>.AddListener("ScreenHit", ScreenHitted);
    }
    void OnDisable()
    {
        Messenger<RaycastHit>.RemoveListener("ScreenHit", ScreenHitted);
    }
    public void StartMode()
    {
        // The target stays hidden until Update sees that the timer has passed and calls
        // ResetTarget.
        target.SetActive(false);
        modeStarted = true;
        if (GameManager.getInstance.difficulty != 3 && GameManager.getInstance.map != "reflex_hall_3_screens")
        {//костыль!~
            // The scale shrinks by 30 per level: difficulty 0 gives 170, 1 gives 140 and 2 gives
            // 110.
            target.transform.localScale = new Vector3(170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty);
        }
        else if (GameManager.getInstance.map != "reflex_hall_3_screens")
        {
            target.transform.localScale = new Vector3(GameManager.getInstance.customParams[2],
                GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
        }
        else
            target.transform.localScale = new Vector3(225, 225, 225);
    }
    public void StopMode()
    {
        modeStarted = false;
        target.SetActive(false);
    }
    void BreakMode()
    {//при смерти
        StopMode();
        GameManager.getInstance.StopMode();
    }
    void Update()
    {
        if (!modeStarted) return;

        // Visible phase: once the timer passes, the target hides and the hidden delay begins; for
        // example, notActiveTime 1 at difficulty 2 gives 0.9 s.
        if (Time.time > timer && target.activeSelf)
        {
            target.SetActive(false);
            if (GameManager.getInstance.difficulty != 3)
                timer = Time.time + notActiveTime - GameManager.getInstance.difficulty * 0.05f;
            else
                timer = Time.time + GameManager.getInstance.customParams[3];
        }
        else if (!target.activeSelf)
        {
            // While it is hidden, the target reappears at a new spot once the delay runs out.
            if (Time.time > timer)
                ResetTarget();
        }
    }
    public void TargetHitted()
    {
        
        // This is the same hidden delay as after a timeout, so a hit only shortens the visible
        // phase.
        target.SetActive(false);
        if (GameManager.getInstance.difficulty != 3)
            timer = Time.time + notActiveTime - GameManager.getInstance.difficulty * 0.05f;
        else
            timer = Time.time + GameManager.getInstance.customParams[3];

        // The popup appears only while enableReflexScores is false. It takes the target's position
        // and rotation and is destroyed after 2 s.
        if (!OptionsManager.getInstnce.enableReflexScores)
        {
            ReflexScore sc = Instantiate<ReflexScore>(scorePrefab);
            sc.transform.position = target.transform.position;
            sc.Show(GameManager.getInstance.modeMaps.Find(t => t.mode == GameMode.reflex).pointsPerHit, Color.green);
            sc.gameObject.SetActive(true);
            sc.transform.eulerAngles = target.transform.eulerAngles;
            Destroy(sc.gameObject, 2);
        }
    }
    void ResetTarget()
    {
        // Random.Range with ints excludes the upper bound, so every screen index can be picked.
        BoxCollider screen = centerPoint[Random.Range(0, centerPoint.Length)];
        // Parenting comes first so that the rotation and position set below are local to the
        // chosen screen.
        target.transform.parent = screen.transform;
        target.transform.localEulerAngles = Vector3.zero;
        Vector3 target_pos = Vector3.zero;
        // The spot lies within the collider's half-sizes around the screen transform's origin,
        // with local x left at 0; a size.y of 4 gives a y between -2 and 2.
        target_pos.y += Random.Range(-screen.size.y / 2, screen.size.y / 2);
        target_pos.z += Random.Range(-screen.size.z / 2, screen.size.z / 2);
        target.transform.localPosition = target_pos;
        target.SetActive(true);
        // The visible time shrinks by 0.05 s per level; for example, activeTime 1.5 at difficulty
        // 2 gives 1.4 s.
        if (GameManager.getInstance.difficulty != 3)
            timer = Time.time + activeTime - GameManager.getInstance.difficulty * 0.05f;
        else
            timer = Time.time + GameManager.getInstance.customParams[4];
    }
    public void ScreenHitted(RaycastHit hit)
    {
        // A shot counts as near only if the target is showing and the hit lies within
        // maxMissDistance of it; otherwise the else branch treats it as a miss.
        if (Vector3.Distance(target.transform.position, hit.point) < maxMissDistance && target.activeSelf)
        {
            GameObject miss = Instantiate<GameObject>(missPrefab);
            miss.SetActive(true);
            // The mark is parented to the hit collider, aligned with it, then placed at the world
            // hit point, and it is removed after 4 s.
            miss.transform.parent = hit.collider.transform;
            miss.transform.localEulerAngles = Vector3.zero;
            miss.transform.position = hit.point;
            Destroy(miss, 4);

            //points
            if (!OptionsManager.getInstnce.enableReflexScores)
            {
                // Points fall linearly with distance and are truncated to a whole number. With
                // maxMissDistance 2, a distance of 0.5 and pointsPerHit 100, the result is (1 -
                // 0.25) * 100 = 75.
                float points = (int)((1f - (Vector3.Distance(target.transform.position, hit.point) / maxMissDistance)) *
                    GameManager.getInstance.modeMaps.Find(t => t.mode == GameMode.reflex).pointsPerHit);
                // additionalScore is raised here only while enableReflexScores is false.
                GameManager.getInstance.additionalScore += points;

                ReflexScore sc = Instantiate<ReflexScore>(scorePrefab);
                sc.transform.position = hit.point;
                // The yellow popup shows points less pointsPerMiss, so 75 points with
                // pointsPerMiss 10 shows 65.
                sc.Show((int)(points - GameManager.getInstance.modeMaps.Find(t => t.mode == GameMode.reflex).pointsPerMiss), Color.yellow);
                sc.gameObject.SetActive(true);
                sc.transform.parent = hit.collider.transform;
                sc.transform.localEulerAngles = Vector3.zero;
                Destroy(sc.gameObject, 2);
            }
            //points
        }
        else
        {
            GameObject miss = Instantiate<GameObject>(missPrefab);
            miss.SetActive(true);
            miss.transform.parent = hit.collider.transform;
            miss.transform.localEulerAngles = Vector3.zero;
            miss.transform.position = hit.point;
            Destroy(miss, 4);

            //points
            if (!OptionsManager.getInstnce.enableReflexScores)
            {
                ReflexScore sc = Instantiate<ReflexScore>(scorePrefab);
                sc.transform.position = hit.point;
                // A miss only shows a red popup of minus pointsPerMiss; additionalScore is not
                // changed in this branch.
                sc.Show(-GameManager.getInstance.modeMaps.Find(t => t.mode == GameMode.reflex).pointsPerMiss, Color.red);
                sc.gameObject.SetActive(true);
                sc.transform.parent = hit.collider.transform;
                sc.transform.localEulerAngles = Vector3.zero;
                Destroy(sc.gameObject, 2);
            }
            //points
        }
    }
}
