// Stand-in for Rewired.Player (Rewired input): buttons "Left" and "Right" are the arrow keys.
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public bool GetAnyButton()
        {
            return GetButton("Left") || GetButton("Right");
        }

        public bool GetButton(string actionName)
        {
            switch (actionName)
            {
                case "Left":
                    return Input.GetKey(KeyCode.LeftArrow);
                case "Right":
                    return Input.GetKey(KeyCode.RightArrow);
                default:
                    return false;
            }
        }
    }
}
