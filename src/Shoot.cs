/*
 * Holds one Ball reference, filled in by the spawned match ball.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
	public Ball Ball;
}
