/*
 * MonoBehaviour with empty Start and Update hooks, so attaching it changes no behaviour.
 */
using UnityEngine;

public class ParametersEditor : MonoBehaviour
{
//----------------------------------------------------------------------------------------
    void Start()
    {
    }
//----------------------------------------------------------------------------------------
    void Update()
    {
    }
}
