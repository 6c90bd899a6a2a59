/*
 * Two enums: input gestures Click, DoubleClick and Swipe, and mouse events Up and Down.
 */
using UnityEngine;

public enum InputType
{
    Click, DoubleClick, Swipe
}

public enum MouseInputType
{
    Up, Down
}
