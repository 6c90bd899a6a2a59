using System;
using System.Collections.Generic;
using UnityEngine;

public class MouseInputInfo
{
    public MouseInputType Type;
    public Vector3 Position;
    public DateTime Time;
}

public class InputInfo
{
    public InputType Type;
    /// <summary>
    /// The press, then the release.
    /// </summary>
    public List<MouseInputInfo> MouseInputsInfo;
}

/// <summary>
/// Reads the mouse button 0 (a touch): Holding while it is pressed longer than a tap; at release raises
/// Action_Input with a Click, a DoubleClick (a second tap soon after one) or a Swipe.
/// </summary>
public class InputController : MonoBehaviour
{
    public static InputController Instance;

    public static Action<InputInfo> Action_Input = delegate (InputInfo inputInfo) { };

    private const float tapTime = 0.3f;
    private const float doubleClickTime = 0.3f;
    private const float swipeDistance = 100f;

    public bool Holding { get; private set; }

    private MouseInputInfo down;
    private DateTime? lastClick;

    private void Awake()
    {
        Instance = this;
        Action_Input = delegate (InputInfo inputInfo) { };
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            down = read(MouseInputType.Down);
        }
        else if (Input.GetMouseButton(0) && down != null)
        {
            Holding = (now() - down.Time).TotalSeconds > tapTime;
        }
        else if (Input.GetMouseButtonUp(0) && down != null)
        {
            var up = read(MouseInputType.Up);
            var inputInfo = new InputInfo { MouseInputsInfo = new List<MouseInputInfo> { down, up } };
            if ((up.Position - down.Position).magnitude > swipeDistance)
            {
                inputInfo.Type = InputType.Swipe;
            }
            else if (lastClick.HasValue && (down.Time - lastClick.Value).TotalSeconds < doubleClickTime)
            {
                inputInfo.Type = InputType.DoubleClick;
                lastClick = null;
            }
            else
            {
                inputInfo.Type = InputType.Click;
                lastClick = up.Time;
            }
            Holding = false;
            down = null;
            Action_Input(inputInfo);
        }
    }

    private static MouseInputInfo read(MouseInputType type)
    {
        return new MouseInputInfo { Type = type, Position = Input.mousePosition, Time = now() };
    }

    /// <summary>
    /// Game time, so that taps are measured in the frames' time.
    /// </summary>
    private static DateTime now()
    {
        return DateTime.MinValue.AddSeconds(Time.time);
    }
}
