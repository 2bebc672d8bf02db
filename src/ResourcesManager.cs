/*
 * Static FillDictionaries and FillScenes methods whose bodies are empty.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
    public static void FillDictionaries()
    {
    }

    public static void FillScenes()
    {
    }
}
