/*
 * Only stores a base position in a public field; no behaviour.
 */
using UnityEngine;

public class MasterSelectCard : MonoBehaviour
{
	
	public Vector2 basePosition;
	
	void Start ()
	{

	}

	void Update()
	{

	}
}
