/*
 * Scene singleton mapping each PackDifficulty to a display name and colour from an inspector list.
 * Lookups scan the list linearly, and the first entry with a matching difficulty wins, so
 * duplicates after it are ignored. A missing difficulty logs an error and yields a red "NO
 * DEFINITION" placeholder tagged Easy instead of failing. Awake assigns the static instance; the
 * last awakened one wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackDifficultyConfig : MonoBehaviour
{
    [Serializable]
    public struct PackDifficultyDefinition
    {
        public PackDifficulty packDifficulty;
        public string name;
        public Color color;

        public PackDifficultyDefinition(PackDifficulty _packDifficulty, string _name, Color _color)
        {
            packDifficulty = _packDifficulty;
            name = _name;
            color = _color;
        }
    }

    protected static PackDifficultyConfig _singleton;

    [SerializeField] protected List<PackDifficultyDefinition> _packDifficultyDefinitions = new List<PackDifficultyDefinition>();

    public PackDifficultyDefinition GetPackDifficultyDefinition(PackDifficulty packDifficulty)
    {
        for (int i = 0; i < _packDifficultyDefinitions.Count; i++)
        {
            if (_packDifficultyDefinitions[i].packDifficulty == packDifficulty)
            {
                return _packDifficultyDefinitions[i];
            }
        }

        Debug.LogErrorFormat("no definition for pack difficulty {0}", packDifficulty.ToString());
        // The placeholder lets callers read colour and name without a null check, though its
        // difficulty field says Easy whatever was requested.
        return new PackDifficultyDefinition(PackDifficulty.Easy, "NO DEFINITION", Color.red);
    }

    public Color GetPackDifficultyColor(PackDifficulty packDifficulty)
    {
        return GetPackDifficultyDefinition(packDifficulty).color;
    }
    
    public string GetPackDifficultyName(PackDifficulty packDifficulty, bool includeExclamationPoint = true)
    {
        string packDifficultyName = GetPackDifficultyDefinition(packDifficulty).name;

        if (!includeExclamationPoint)
        {
            // Removes every "!" in the name: "Hard!" becomes "Hard", and "Go!!" becomes "Go".
            packDifficultyName = packDifficultyName.Replace("!", string.Empty);
        }
        
        return packDifficultyName;
    }

    protected void Awake()
    {
        _singleton = this;
    }

    public static PackDifficultyConfig Singleton()
    {
        return _singleton;
    }
}
