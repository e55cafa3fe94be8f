using System.Collections.Generic;
using UnityEngine;

// Plays a group of effects at once, e.g. the pass slamming into its envelope with puffs and a
// punch.
public class CustomEffectManager : MonoBehaviour
{
    [SerializeField] protected List<CustomEffectController> _effects = new List<CustomEffectController>();

    public void Play()
    {
        for (int i = 0; i < _effects.Count; i++)
        {
            _effects[i].Play();
        }
    }
}
