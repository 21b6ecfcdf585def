/*
 * Shows the player's nickname on the home menu. Start subscribes to HomeSceneManager's
 * ShowMenuProfile event, and the handler ignores its arguments and reads the nickname from
 * UserManager's combined user info.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class ProfileUiActor : Actor<ProfileManager>
    {
        public Text Nickname_Txt;

        public void Start()
        {
            Listen();
        }

        private void Listen()
        {
            MonoBehaviorHelper<HomeSceneManager>.Instance.Subscribe(ManagerEvents.ShowMenuProfile, ShowMenuProfile);
        }

        public void ShowMenuProfile(object[] args)
        {
            Nickname_Txt.text = MonoBehaviorHelper<UserManager>.Instance.userCombinedInfo.Profile.Nickname;
        }
    }
}
