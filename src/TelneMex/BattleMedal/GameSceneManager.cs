using UnityEngine;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{	
	public class GameSceneManager : Manager<GameSceneManager>
	{
		void Start()
		{
			Singleton<SocketManager>.Instance.RegisterSocketSubscribes();

			// Initialisation waits 0.1 seconds after the socket subscriptions are registered, so
			// the other managers can start before the battle events are published.
			Invoke("InitBattle", 0.1f);
		}

		void InitBattle()
		{
			Singleton<CursorManager>.Instance.Listen_BattleScene(true);
			Singleton<SoundManager>.Instance.Listen_BattleScene(true);

			Publish(ManagerEvents.ChangeCursor, Cursors.Crosshair);
			Publish(ManagerEvents.ChangeMusic, Musics.Battle);

			Publish(ManagerEvents.InitPlayerUi);
			Publish(ManagerEvents.EmitGetGameStatus);
		}
	}
}
