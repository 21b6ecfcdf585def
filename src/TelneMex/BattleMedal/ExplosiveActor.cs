/*
 * Turns an explosive into a blast when a body tagged Bullet or Grenade collides with it. Each
 * rigidbody within 7.5 units gets an explosion force once, and each player-tagged body then
 * triggers a grenade damage report. After that the visual effect event is pushed and the actor is
 * destroyed.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal {
  public class ExplosiveActor : Actor<BattlePrefabsManager> {
    private void OnCollisionEnter2D(Collision2D obj) {
      if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "Grenade") {
        GrenadeDestroyProcess();
      }
    }

    private void GrenadeDestroyProcess() {
      var colliders = Physics2D.OverlapCircleAll(transform.position, 7.5f);
      Dictionary<Rigidbody2D, float> explosionDic = new();

      foreach (var collider in colliders) {
        var rb = collider.GetComponent<Rigidbody2D>();

        if (rb != null) {
          // A body with several colliders in range shows up more than once; skipping repeats gives
          // each body force and damage only once.
          if (explosionDic.ContainsKey(rb)) {
            continue;
          }

          float wearoff = rb.AddExplosionForce(75f, transform.position, 7.5f);
          explosionDic.Add(rb, wearoff);
        }
      }

      foreach (var rb in explosionDic.Keys) {
        if (rb.tag == "Player") {
          SendDamageData(
            GetGrenadeDamageData(
              MonoBehaviorHelper<UserManager>.Instance.userId,
              explosionDic[rb]
            )
          );
        }
      }

      Push(
        ManagerEvents.GrenadeDestroyEffect,
        new object[] {
          transform.position,
          Quaternion.identity
        }
      );

      // Runs last, after the effect event has already read transform.position.
      DestroyActor();
    }

    private void SendDamageData(GrenadeDamageData data) {
      // Scales the factor by 100, so 0.42 becomes 42, before it is pushed.
      data.wearoff *= 100;
      Push(ManagerEvents.EmitDamageGrenade, new object[] { data });
    }

    private GrenadeDamageData GetGrenadeDamageData(string affectedPlayerId, float wearoff) {
      PosData tmpPosData = new();

      // Grenade Position
      tmpPosData.posX = transform.position.x;
      tmpPosData.posY = transform.position.y;

      return new GrenadeDamageData {
        ownerId = MonoBehaviorHelper<UserManager>.Instance.userId,
        affectedPlayerId = affectedPlayerId,
        damagePos = tmpPosData,
        wearoff = wearoff
      };
    }
  }
}
