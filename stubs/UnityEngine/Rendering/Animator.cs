// Stand-in for UnityEngine.Animator (Unity engine): remembers the parameters set and the state played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, nothing transitions here: a trigger stays set until Rebind, and the state
    /// reported for any layer is just the last name passed to Play.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        [NonSerialized] private string _state = "";

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out object value) && value is bool b && b;
        }

        public int GetInteger(string name)
        {
            return _parameters.TryGetValue(name, out object value) && value is int i ? i : 0;
        }

        public void Play(string stateName)
        {
            _state = stateName;
        }

        public void Rebind()
        {
            _parameters.Clear();
            _state = "";
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_state);
        }
    }
}
