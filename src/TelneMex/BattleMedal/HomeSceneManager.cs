/*
 * Registers socket subscriptions when the home scene starts, then publishes ShowMenuProfile after
 * 0.1 seconds.
 */
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{	
	public class HomeSceneManager : Manager<HomeSceneManager>
	{
		void Start()
		{
			MonoBehaviorHelper<SocketManager>.Instance.RegisterSocketSubscribes();

			Invoke("InitMenu", 0.1f);
		}

		void InitMenu()
		{
			Publish(ManagerEvents.ShowMenuProfile);
		}
	}
}
