using UnityEngine;

public class SniperRifle : MonoBehaviour
{
    public float fireRate;

    /// <summary>
    /// Only enables or disables the component; pts is ignored.
    /// </summary>
    public void SetActive(bool val, float pts = 0)
    {
        this.enabled = val;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && GameManager.getInstance.gameStarted && !GameManager.getInstance.Pause)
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
    /// hits as positive and are told "Hit"; other hits and misses count nothing, and totalShots
    /// counts only the tagged hits.
    /// </summary>
    void Fire()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 1000))
        {
            switch(hit.collider.tag)
            {
                case "Obstacle": GameManager.getInstance.negativeScore++; break;
                case "Target": GameManager.getInstance.positiveScore++; hit.collider.SendMessage("Hit"); break;
            }
        }

        GameManager.getInstance.totalShots = GameManager.getInstance.positiveScore + GameManager.getInstance.negativeScore;
    }
}
