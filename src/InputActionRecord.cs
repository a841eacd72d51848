/*
 * Plain data holders that pair a frame count and player speed with one input action or a queue of
 * them, each action holding per-frame input values.
 */
using System.Collections.Generic;

public class InputActionRecord
{
    public int FrameCount;
    public InputActionEM Action;
    public Queue<InputActionEM> Actions;
    /// <summary>
    /// max speed of player during this action
    /// </summary>
    public float PlayerSpeed;
}
public class InputActionEM
{
    public int Frame;
    public float speed;
    public float move;
    public float look;
    public bool Jump;
    public bool Use;
    public bool action1;
    public bool action2;
}
