/*
 * One skin: its name, sprite, outline colour and the level that unlocks it.
 */
using System;
using UnityEngine;

[Serializable]
public class Skin
{
    public string name;
    public Sprite skinSprite;
    public Color outlineColor;
    public int unlockLevel;
}
