// Stand-in for UnityEngine.Audio.AudioMixer (not Unity's code): exposed
// parameters hold their values; a name that is not exposed is refused, as in Unity.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(string[] exposedParameterNames)
        {
            foreach (string line in exposedParameterNames)
            {
                string parameter = line.Trim();
                if (parameter.Length > 0) exposed[parameter] = 0f;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (name == null || !exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            return name != null && exposed.TryGetValue(name, out value);
        }
    }
}
