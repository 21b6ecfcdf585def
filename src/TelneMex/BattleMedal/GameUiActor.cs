/*
 * Shows a selection panel when the player manager raises its ShowDeadPanel event. A respawn choice
 * then pushes the chosen id as RespawnButtonClicked and hides the panel again. The subscription is
 * made in Start against the PlayerManager instance, so that manager must be reachable by then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal {
    public class GameUiActor : SceneUi<GameSceneManager> {

        [Header("Alpha Panel")]
        public GameObject TodoSelectPanel;


        [Header("# Player Spawn Panel #")]
        public GameObject Spawn_Panel;

        [Header("Current Character - Section")]
        public Image CurrentCharacterIcon_Img;
        public Text CurrentCharacterName_Txt;
        public Image CurrentCharacterCard_Img;

        [Header("Spawn - Section")]
        public GameObject SpawnSection;
        public Button Spawn_Btn;
        public Text SpawnBtn_Txt;

        [Header("Change Character - Section")]
        public GameObject ChangeCharacter_Section;
        public Transform CharacterCards_SpawnPoint;
        public GameObject CharacterCard_Item;

        [Header("# Chat Panel #")]
        public GameObject Chat_Panel;

        void Start() {
            Listen(true);
        }

        /// <summary>
        /// Start passes true to subscribe; false unsubscribes the same method.
        /// </summary>
        void Listen(bool status) {
            if (status) {
                MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.ShowDeadPanel, ShowDeadPanel);
            } else {
                MonoBehaviorHelper<PlayerManager>.Instance.Unsubscribe(ManagerActorFramework.ManagerEvents.ShowDeadPanel, ShowDeadPanel);
            }
        }

        void ShowDeadPanel(object[] args) {
            TodoSelectPanel.SetActive(true);
        }

        /// <summary>
        /// The id is pushed before the panel is hidden. Listeners get it even though the panel
        /// closes in the same call.
        /// </summary>
        public void Respawn_BtnClicked(int id) {
            Push(ManagerActorFramework.ManagerEvents.RespawnButtonClicked, id);
            TodoSelectPanel.SetActive(false);
        }
    }
}
