/*
 * Removes this object once the assigned player has moved more than destroyDistance beyond it along
 * z.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour 
{
	[HideInInspector]
	public Transform player;
	public float destroyDistance = 3f;
	
	void Update ()
	{
		if (player.position.z - destroyDistance > transform.position.z) 
		Destroy (gameObject);
	}
}
