/*
 * A MonoBehaviour whose Start is empty, so it does nothing at runtime.
 */
using UnityEngine;
using TelneMex.BattleMedal;

public class DeviceManager : MonoBehaviour
{
	void Start()
	{
	}
}
