/*
 * Thin wrapper that passes trigger, bool and float parameter ids to the character's Animator.
 * Setup must run first, because Anim stays unset until Setup caches the required component.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Animator))]
    public class CharacterAnimActor : Actor<CharacterManager>
    {
        [HideInInspector]
        public Animator Anim;

        public void Setup()
        {
            Anim = GetComponent<Animator>();
        }

        public void SetTrigger(int id)
        {
            Anim.SetTrigger(id);
        }
        public void SetBool(int id, bool value)
        {
            Anim.SetBool(id, value);
        }
        public void SetFloat(int id, float value)
        {
            Anim.SetFloat(id, value);
        }
    }
}
