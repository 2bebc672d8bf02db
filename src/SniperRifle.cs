using UnityEngine;

public class SniperRifle : MonoBehaviour
{
    public float fireRate;

    int positiveScore = 0;
    int negativeScore = 0;

    /// <summary>
    /// Only enables or disables the component; pts is ignored.
    /// </summary>
    public void SetActive(bool val, float pts = 0)
    {
        this.enabled = val;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Fire();
        }

        if (Input.GetMouseButtonDown(1))
        {
            GameUI.getInstance.SniperScope();
            AudioControl.getInstance.PlaySound("snap_shot");
        }
    }

    /// <summary>
    /// Casts from the screen centre up to 1000 units. Obstacle hits count as negative and Target
    /// hits as positive; other hits and misses count nothing, and totalShots counts only the tagged
    /// hits.
    /// </summary>
    void Fire()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 1000))
        {
            switch(hit.collider.tag)
            {
                case "Obstacle": negativeScore++; break;
                case "Target": positiveScore++; break;
            }
        }

        GameManager.getInstance.positiveScore = positiveScore;
        GameManager.getInstance.negativeScore = negativeScore;
        GameManager.getInstance.totalShots = positiveScore + negativeScore;
    }
}
