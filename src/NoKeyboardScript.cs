/*
 * An input field that sets its touch keyboard type before running the base Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoKeyboardScript : InputField
{
    protected override void Start()
    {
        base.keyboardType = (TouchScreenKeyboardType)(-1);
        base.Start();
    }
}
