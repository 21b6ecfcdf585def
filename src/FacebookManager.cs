/*
 * A MonoBehaviour with an empty Start, so it adds no behavior.
 */
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	void Start()
	{
	}
}
