using Bolt;
using UnityEngine;

public interface IInputPlayerCommandInput
{
    Vector2 Direction { get; set; }
}

/// <summary>The controlling client's joystick direction, queued each step for the owner's ExecuteCommand.</summary>
public class InputPlayerCommand : Command, IInputPlayerCommandInput
{
    Vector2 IInputPlayerCommandInput.Direction { get; set; }

    public IInputPlayerCommandInput Input => this;

    public static InputPlayerCommand Create() => new InputPlayerCommand();
}
