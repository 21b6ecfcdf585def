/*
 * Skins a character by assigning sprites from AssetManager costume entries, keyed by the four ids
 * in CostumeData. The head id fills Head; the body id fills Body and the three arm renderers; the
 * leg id fills both legs; and the backpack id fills Backpack. InitCostume stores the data and
 * applies it at once, and calling it again re-skins the character.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterCostumeActor : Actor<CharacterManager>
    {
        private CostumeData _costumeData = new CostumeData();

        [Header("# Costumes #")]
        public SpriteRenderer Head;
        public SpriteRenderer Body;
        public SpriteRenderer ArmR;
        public SpriteRenderer ArmL;
        public SpriteRenderer Second_ArmL;
        public SpriteRenderer LegR;
        public SpriteRenderer LegL;
        public SpriteRenderer Backpack;
        public SpriteRenderer Mouth;

        public void InitCostume(CostumeData costumeData)
        {
            _costumeData = costumeData;
            SetupCostume();
        }

        private void SetupCostume()
        {
            Head.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeHead(_costumeData.HeadId).Head;

            // The body entry is looked up once per renderer, four times with the same BodyId.
            Body.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).Body;
            ArmR.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).ArmR;
            ArmL.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).ArmL;
            Second_ArmL.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).Second_ArmL;

            LegR.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeLeg(_costumeData.LegId).LegR;
            LegL.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeLeg(_costumeData.LegId).LegL;

            Backpack.sprite = MonoBehaviorHelper<AssetManager>.Instance.Get_CostumeBackpack(_costumeData.BackpackId).Backpack;
        }
    }
}
