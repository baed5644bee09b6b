// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): its exposed parameters and their values.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// Empty until host code adds names; Unity takes them from the mixer asset.
        /// </summary>
        internal readonly Dictionary<string, float> Exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!Exposed.ContainsKey(name))
            {
                return false;
            }
            Exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return Exposed.TryGetValue(name, out value);
        }
    }
}
