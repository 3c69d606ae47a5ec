using UnityEngine;

public static class Mouse
{
    /// <summary>
    /// Each value is the button's index in Input.
    /// </summary>
    public enum Button : int
    {
        Left = 0
    }

    public static bool GetButtonDown(Button button)
    {
        return Input.GetMouseButtonDown((int)button);
    }
}
