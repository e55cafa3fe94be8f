/*
 * Component holding a chosen pack index and difficulty, both hidden from the default inspector.
 */
using UnityEngine;


public class TriviaCacheRuntimeTestTool : MonoBehaviour 
{
    [HideInInspector]
    public int selectedPackIndex = 0;

    [HideInInspector]
    public int selectedDifficulty = 0;
}
