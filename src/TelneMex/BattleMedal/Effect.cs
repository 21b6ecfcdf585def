/*
 * Destroys its own GameObject the given number of seconds after Setup is called.
 */
using ManagerActorFramework;
using UnityEngine;
using TMPro;

namespace TelneMex.BattleMedal
{
    public class Effect : MonoBehaviour
    {
        public void Setup(float destroyTime)
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
