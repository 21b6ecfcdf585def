/*
 * ScriptableObject listing audio clips: home and battle music, plus click sounds for the default,
 * OK, yes, no, battle and shop buttons.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class SoundList_Asset : ScriptableObject {
        [Header("# Musics #")]
        public AudioClip Home_Music;

        public AudioClip Battle_Music;



        [Header("# Ui SFXs #")]
        public AudioClip DefaultBtn_Clicked;

        public AudioClip OkBtn_Clicked;

        public AudioClip YesBtn_Clicked;

        public AudioClip NoBtn_Clicked;

        public AudioClip BattleBtn_Clicked;

        public AudioClip ShopBtn_Clicked;
    }
}
