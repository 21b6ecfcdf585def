/*
 * When the battle scene starts, registers socket subscriptions, then after 0.1 seconds turns on
 * the cursor and sound battle listeners and publishes crosshair, battle music, player UI and
 * game-status events.
 */
using UnityEngine;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{	
	public class GameSceneManager : Manager<GameSceneManager>
	{
		void Start()
		{
			MonoBehaviorHelper<SocketManager>.Instance.RegisterSocketSubscribes();

			Invoke("InitBattle", 0.1f);
		}

		void InitBattle()
		{
			MonoBehaviorHelper<CursorManager>.Instance.Listen_BattleScene(true);
			MonoBehaviorHelper<SoundManager>.Instance.Listen_BattleScene(true);

			Publish(ManagerEvents.ChangeCursor, Cursors.Crosshair);
			Publish(ManagerEvents.ChangeMusic, Musics.Battle);

			Publish(ManagerEvents.InitPlayerUi);
			Publish(ManagerEvents.EmitGetGameStatus);
		}
	}
}
