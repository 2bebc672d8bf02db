/*
 * Show sets the text, with a plus sign for positive values, records the color and start position,
 * and aims one unit above. Update then moves the text toward that point and fades its alpha to
 * zero, with both lerps driven by timer / time over two seconds.
 */
using UnityEngine;

/// <summary>
/// Floating score text that rises and fades out.
/// </summary>
public class ReflexScore : MonoBehaviour
{
    public TextMesh textMesh;

    float timer;
    float time;
    Vector3 start;
    Vector3 finish;
    Color startColor;

    public void Show(int val, Color color)
    {
        textMesh.color = color;
        // Zero and negatives print unchanged, so 0 shows "0" and -3 shows "-3".
        if (val > 0)
        {
            textMesh.text = "+" + val.ToString();
        }
        else
        {
            textMesh.text = val.ToString();
        }
        startColor = color;
        start = transform.position;
        finish = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
        time = 2f;
    }

    void Update()
    {
        textMesh.color = Color.Lerp(startColor, new Color(startColor.r, startColor.g, startColor.b, 0f), timer / time);
        transform.position = Vector3.Lerp(start, finish, timer / time);
        timer += Time.deltaTime;
    }
}
