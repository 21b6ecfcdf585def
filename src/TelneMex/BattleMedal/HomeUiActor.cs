/*
 * Drives the home menu by binding each header and home button to a handler. A handler either swaps
 * the visible panel through OpenPanel, changes scene through SceneController, or opens an external
 * page. Start binds the listeners first, then opens Home_Panel so the menu starts on the home
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal {
    public class HomeUiActor : SceneUi<HomeSceneManager> {

        [Header("Header Buttons")]
        public Button Home_Btn;
        public Button Medals_Btn;
        public Button Squad_Btn;
        public Button Battle_Btn;
        public Button Profile_Btn;
        public Button Settings_Btn;
        public Button Info_Btn;

        [Header("Panels")]
        public GameObject Home_Panel;
        public GameObject Medals_Panel;
        public GameObject Squad_Panel;
        public GameObject SelectCharacter_Panel;
        public GameObject Inventory_Panel;
        public GameObject Shop_Panel;

        [Header("Home")]
        public Button Inventory_Btn;
        public Button Shop_Btn;
        public Button DevNews_Btn;

        [Header("Home / Special Buttons")]
        public Button JoinDiscord_Btn;
        public Button GiveFeedback_Btn;
        public Button OfficialWebsite_Btn;

        void Start() {
            Listen();
            // Calling the handler directly leaves the same starting state as a click on Home_Btn
            // would.
            Home_BtnClick();
        }

        /// <summary>
        /// Called once from Start. UnityEvent.AddListener keeps duplicates, so a second call would
        /// make each click run its handler twice.
        /// </summary>
        void Listen() {
            Home_Btn.onClick.AddListener(Home_BtnClick);
            Medals_Btn.onClick.AddListener(Medals_BtnClick);
            Squad_Btn.onClick.AddListener(Squad_BtnClick);
            Battle_Btn.onClick.AddListener(Battle_BtnClick);
            Profile_Btn.onClick.AddListener(Profile_BtnClick);
            Settings_Btn.onClick.AddListener(Settings_BtnClick);
            Info_Btn.onClick.AddListener(Info_BtnClick);

            Inventory_Btn.onClick.AddListener(Inventory_BtnClick);
            Shop_Btn.onClick.AddListener(Shop_BtnClick);
            DevNews_Btn.onClick.AddListener(DevNews_BtnClick);

            JoinDiscord_Btn.onClick.AddListener(JoinDiscord_BtnClick);
            GiveFeedback_Btn.onClick.AddListener(GiveFeedback_BtnClick);
            OfficialWebsite_Btn.onClick.AddListener(OfficialWebsite_BtnClick);
        }

        /// <summary>
        /// Home, Medals, Squad and Inventory all go through OpenPanel with MenuType.Menu; closing
        /// whatever panel was open before is left to OpenPanel.
        /// </summary>
        void Home_BtnClick() {
            OpenPanel(Home_Panel, MenuType.Menu);
        }

        void Medals_BtnClick() {
            OpenPanel(Medals_Panel, MenuType.Menu);
        }

        void Squad_BtnClick() {
            OpenPanel(Squad_Panel, MenuType.Menu);
        }

        void Battle_BtnClick() {
            // Switches to Scenes.NewScene through the SceneController instance, with a delay
            // argument of 0.
            MonoBehaviorHelper<SceneController>.Instance.ChangeScene(Scenes.NewScene, 0f);
        }

        void Profile_BtnClick() {

        }

        void Settings_BtnClick() {

        }

        void Info_BtnClick() {

        }

        void Inventory_BtnClick() {
            OpenPanel(SelectCharacter_Panel, MenuType.Menu);
        }

        void Shop_BtnClick() {

        }

        /// <summary>
        /// DevNews_BtnClick and JoinDiscord_BtnClick open the same URL; Application.OpenURL hands
        /// it to the platform to open.
        /// </summary>
        void DevNews_BtnClick() {
            Application.OpenURL("https://discord.gg/example");
        }

        void JoinDiscord_BtnClick() {
            Application.OpenURL("https://discord.gg/example");
        }

        void GiveFeedback_BtnClick() {
            Application.OpenURL("https://feedback.example/form");
        }

        void OfficialWebsite_BtnClick() {
            Application.OpenURL("https://studio.example");
        }
    }
}
