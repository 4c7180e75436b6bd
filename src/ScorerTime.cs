/*
 * Counts match seconds by adding each frame's scaled deltaTime.
 */
using UnityEngine;

public class ScorerTime : MonoBehaviour
{
	public float timeMatch;

	void Update()
	{
		timeMatch += Time.deltaTime;
	}
}
