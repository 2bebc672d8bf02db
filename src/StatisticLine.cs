/*
 * A component with empty Start and Update methods, so it has no runtime effect.
 */
using UnityEngine;

public class StatisticLine : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
