/*
 * Keeps one target at a time active. Awake sets each target's value from the difficulty, StartMode
 * hides them all, and Update activates a random target whenever none is showing.
 */
using System.Collections.Generic;
using UnityEngine;
public class SimpleMode : MonoBehaviour, IMode
{
    public SimpleTarget[] targets;
    public bool modeStarted;
    int prevTarget;
    public float factor = 2.5f;
    void Awake()
    {
        GameManager.getInstance.weaponsManager.Initialize(new int[] {2}, 0);
        for (int i = 0; i < targets.Length; i++)
        {
            // Difficulty 3 uses customParams[1]; otherwise the value is factor plus difficulty, so
            // 2.5 + 1 = 3.5.
            if(GameManager.getInstance.difficulty != 3)
                targets[i].Init(factor + GameManager.getInstance.difficulty);
            else
                targets[i].Init(GameManager.getInstance.customParams[1]);
        }
    }
    public void StartMode()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].gameObject.SetActive(false);
        }
        modeStarted = true;
    }
    public void StopMode()
    {
        modeStarted = false;
    }
    void BreakMode()
    {//при смерти
        StopMode();
        GameManager.getInstance.StopMode();
    }
    void Update()
    {
        if (!modeStarted) return;
        for (int i = 0; i < targets.Length; i++)
        {
            // Any active target means the current one is still running, so nothing new is
            // activated.
            if(targets[i].gameObject.activeSelf)
                return;
        }
        targets[GetRandomTarget()].Activate();
    }
    int GetRandomTarget()
    {
        List<int> rands = new List<int>(new int[targets.Length]);
        int rand = 0;
        for (int i = 0; i < rands.Count; i++)
        {
            rands[i] = i;
        }
        // The list values equal their indices, so removing prevTarget excludes the last pick: with
        // 4 targets and prevTarget 2, the pick comes from 0, 1 and 3. prevTarget starts at 0, so
        // the first pick also skips index 0.
        rands.Remove(prevTarget);
        rand = rands[Random.Range(0, rands.Count)];
        prevTarget = rand;
        return rand;
    }
}
