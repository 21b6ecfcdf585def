/*
 * A MonoBehaviour whose Start is empty, so it adds no behavior.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	void Start()
	{
	}
}
