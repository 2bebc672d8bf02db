/*
 * Serializable pairing of a game mode with a preview image and description text.
 */
using System;
using UnityEngine;

[Serializable]
public class ModePreview{
    public GameMode mode;
    public Sprite image;
    public string description;
}
