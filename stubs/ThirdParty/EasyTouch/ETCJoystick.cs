// Stand-in for Easy Touch Controls' joystick (no Unity here): two axes whose values the host sets.
using UnityEngine;

public class ETCAxis
{
    public float axisValue;
}

public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
}
