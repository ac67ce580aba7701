/*
 * Holds the skin list; positions in Skins are the skin indices used elsewhere.
 */
using System;

[Serializable]
public class SkinStore
{
    public Skin[] Skins;
}
