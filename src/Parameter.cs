/*
 * Holds a float value together with its variable name and UI display name.
 */
using UnityEngine;

public class Parameter
{
    public string variableName;
    public float value;
    public string uiName;
}
