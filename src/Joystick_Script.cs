using UnityEngine;

//On-screen stick: x and y hold its deflection, -1 to 1, set by the touch input
public class Joystick_Script : MonoBehaviour
{
	/// <summary>
	/// Each frame the ball copies x to fHorizontal and y to fVertical.
	/// </summary>
	public Vector3 position;
}
