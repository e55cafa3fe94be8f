// Stand-in for UnityEngine.Audio.AudioMixer (Unity audio): exposed parameters held by name; no sound.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        internal AudioMixer() { }

        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return _parameters.TryGetValue(name, out value); }
    }
}
