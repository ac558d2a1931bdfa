/*
 * Static slots holding one player prefab and one HUD portrait, shared by all code.
 */
using UnityEngine;

public static class GlobalPlayerData
{
    public static GameObject Player1Prefab;
    public static Sprite PlayerHUDPortrait;
}
