/*
 * Holds the Player the selector sits under, updated as control changes.
 */
using UnityEngine;

public class RotateSelector : MonoBehaviour
{
	public Player player;
}
