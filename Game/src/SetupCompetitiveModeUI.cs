/*
 * Common base so any competitive screen can be reskinned through one SetupUI call.
 */
using UnityEngine;

public abstract class SetupCompetitiveModeUI : MonoBehaviour
{
    public abstract void SetupUI();
}
