/*
 * A serializable pairing of a Game value with its mouse sensitivity.
 */
using System;

[Serializable]
public class SensitivitySet
{
    public Game game;
    public float mouseSensitivity;
}
