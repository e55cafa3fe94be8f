/*
 * A per-mode asset holding a color, round length and player cap.
 */
using UnityEngine;

public class ModeConfig : ScriptableObject
{
    public Color modeColor;
    public float gameplayTimeLength;
    public int maxPlayers;
}
