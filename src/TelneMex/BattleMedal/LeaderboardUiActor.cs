/*
 * Rebuilds the in-battle leaderboard whenever BattleManager raises UpdateLeaderboard. Each update
 * destroys the previous rows, sorts players by score and shows the top five. The local player is
 * added wherever it ranks, using a special row prefab when it is below fifth. ShowPlayer creates
 * and colours one row and records it in spawnedItems so the next update can destroy it.
 */
using System.Collections.Generic;
using System.Linq;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class LeaderboardUiActor : Actor<BattleManager>
    {
        [Header("# Leaderboard #")]
        public GameObject LeaderboardPanel_Obj;
        public Animator LeaderboardPanel_Anim;
        [Space(10f)]
        public GameObject LeaderboardPlayerItem_Obj;
        public GameObject LeaderboardPlayerSpecialItem_Obj;
        public Transform LeaderboardPlayerItem_SpawnPoint;

        [Header("# Color #")]
        public Color OpponentColor;
        public Color OurPlayerColor;

        List<GameObject> spawnedItems = new List<GameObject>();

        private void Start()
        {
            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status)
            {
                MonoBehaviorHelper<BattleManager>.Instance.Subscribe(ManagerEvents.UpdateLeaderboard, UpdateLeaderboard);
            }
            else
            {
                MonoBehaviorHelper<BattleManager>.Instance.Unsubscribe(ManagerEvents.UpdateLeaderboard, UpdateLeaderboard);
            }
        }

        private void UpdateLeaderboard(object[] args)
        {

            // args[1] decides only whether the show animation fires; the rows are rebuilt either
            // way.
            bool showPanel = (bool)args[1];
            if (showPanel)
            {
                LeaderboardPanel_Anim.SetTrigger(AnimatorEvents.AnimShow);
            }


            Dictionary<string, Leaderboard_PlayerData> leaderboard_players = new Dictionary<string, Leaderboard_PlayerData>();
            leaderboard_players = (Dictionary<string, Leaderboard_PlayerData>)args[0];

            // An empty dictionary returns before DestroySpawnedItems, so the previous rows stay on
            // screen.
            if (leaderboard_players.Count < 1)
                return;

            DestroySpawnedItems();

            string ourPlayerId = MonoBehaviorHelper<UserManager>.Instance.userId;
            int inRangeOrder = 0;
            bool isOurPlayerAvailable = false;
            // Ranks come from descending score, and ties keep dictionary enumeration order.
            // Example: with ten players and the local player eighth, ranks 1-5 get normal rows, 6
            // and 7 are skipped, 8 gets the special row, and the loop stops at 9.
            foreach (KeyValuePair<string, Leaderboard_PlayerData> playerInfo in leaderboard_players.OrderByDescending(key => key.Value.score))
            {
                inRangeOrder++;

                // The loop ends early only after passing the top five once the local player has
                // been drawn; if the local id is absent, the remaining entries are visited without
                // drawing anything.
                if (inRangeOrder > 5 && isOurPlayerAvailable)
                    break;

                if (playerInfo.Key == ourPlayerId)
                {
                    ShowPlayer(inRangeOrder, playerInfo.Value.nickname, playerInfo.Value.score, true);
                    isOurPlayerAvailable = true;
                    continue;
                }

                if(inRangeOrder <= 5)
                {
                    ShowPlayer(inRangeOrder, playerInfo.Value.nickname, playerInfo.Value.score);
                }

            }
        }

        private void ShowPlayer(int order, string nickname, int score, bool isOurPlayer = false)
        {
            // A local player inside the top five uses the normal prefab and differs only by
            // colour.
            GameObject item_ObjPrefab = (isOurPlayer && order > 5) ? LeaderboardPlayerSpecialItem_Obj : LeaderboardPlayerItem_Obj;
            var item_Obj = Instantiate(item_ObjPrefab, LeaderboardPlayerItem_SpawnPoint.position, Quaternion.identity);
            item_Obj.transform.SetParent(LeaderboardPlayerItem_SpawnPoint, false);
            spawnedItems.Add(item_Obj);


            Color playerColor = isOurPlayer ? OurPlayerColor : OpponentColor; 

            LeaderboardPlayer_Item item = item_Obj.GetComponent<LeaderboardPlayer_Item>(); 
            // The prefab must carry a LeaderboardPlayer_Item component, or GetComponent returns
            // null and this call throws.
            item.InitItem(order.ToString(), nickname, score.ToString(), playerColor);
        }

        private void DestroySpawnedItems()
        {
            foreach (var spawnedItem in spawnedItems)
            {
                Destroy(spawnedItem);
            }

            spawnedItems.Clear();
        }
    }
}
