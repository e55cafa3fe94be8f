/*
 * Declares an asset type that adds nothing to ModeConfig and can be created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CasualModeConfig", menuName = "ScriptableObject/CasualModeConfig")]
public class CasualModeConfig : ModeConfig
{
}
