/*
 * Polls Unity's legacy Input for every KeyCode on each call and returns the first key that is
 * held, went down or went up this frame, or KeyCode.None when no key matches.
 */
using System;
using UnityEngine;

namespace NorroVik.Extensions.Input
{
    public static class InputExtended
    {
        public static KeyCode GetAnyKey()
        {
            // Enum.GetValues returns values sorted by number, so when several keys are active the
            // lowest KeyCode wins.
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (UnityEngine.Input.GetKey(key))
                {
                    return key;
                }
            }

            return KeyCode.None;
        }
        public static KeyCode GetAnyKeyDown()
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (UnityEngine.Input.GetKeyDown(key))
                {
                    return key;
                }
            }

            return KeyCode.None;
        }
        public static KeyCode GetAnyKeyUp()
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (UnityEngine.Input.GetKeyUp(key))
                {
                    return key;
                }
            }

            return KeyCode.None;
        }
    }
}
