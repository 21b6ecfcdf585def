// Does the Unity engine's host part: fills the project's asset classes from src/Data, as the editor's asset files would.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelneMex.BattleMedal;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The assets the AssetManager holds: weapons and their categories, costumes, the grenade,
    /// prefabs, sounds and cursors.
    /// </summary>
    public sealed class GameData
    {
        /// <summary>
        /// Filled once in the constructor and then handed out as shared objects. Each Login build
        /// gets the same instances through FillAssetManager.
        /// </summary>
        public AssetHandler_Asset ItemList;
        public PrefabList_Asset PrefabList;
        public SoundList_Asset SoundList;
        /// <summary>
        /// Keyed by the cursor names in assets.json. FillAssetManager needs four of these keys to
        /// be present.
        /// </summary>
        public Dictionary<string, Cursor_Asset> Cursors = new Dictionary<string, Cursor_Asset>();
        public GameObject LeaderboardItem;
        public GameObject LeaderboardSpecialItem;

        /// <summary>
        /// Maps a sound key to the length Clip gives each blank clip. A key missing from
        /// assets.json makes Clip throw KeyNotFoundException, which ends loading.
        /// </summary>
        private readonly Dictionary<string, float> _soundLengths;

        private GameData(string dataDir)
        {
            // One file feeds three sections: Sounds, Cursors and Categories.
            JObject assets = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "assets.json")));
            _soundLengths = assets["Sounds"].ToObject<Dictionary<string, float>>();

            SoundList = new SoundList_Asset { name = "SoundList" };
            // Each public field of SoundList_Asset gets a clip named after that field, and its
            // length is looked up under the same name. Every field name must therefore be a key in
            // Sounds.
            foreach (var field in typeof(SoundList_Asset).GetFields())
            {
                field.SetValue(SoundList, Clip(field.Name));
            }

            foreach (JProperty cursor in assets["Cursors"])
            {
                // Each cursor gets a blank texture named after its key, with the hot spot read
                // from the entry's x and y.
                Cursors[cursor.Name] = new Cursor_Asset
                {
                    name = cursor.Name,
                    cursor = new Texture2D { name = cursor.Name },
                    hotSpot = new Vector2((float)cursor.Value["x"], (float)cursor.Value["y"]),
                };
            }

            // The two flat lists must exist before LoadWeapons and LoadCostumes run, because both
            // append to them while they build their own per-category and per-part lists.
            ItemList = new AssetHandler_Asset { name = "ItemList", AllWeapons = new List<WeaponAsset>(), AllCostumes = new List<CostumeAsset>() };
            LoadWeapons(dataDir, assets);
            LoadCostumes(dataDir);
            ItemList.GrenadeAsset = new Grenade_Asset
            {
                name = "GrenadeAsset",
                GrenadeData = JsonConvert.DeserializeObject<GrenadeData>(File.ReadAllText(Path.Combine(dataDir, "grenade.json"))),
                Explosion_effect = Effect("Explosion_effect"),
            };
            // Fill gives the grenade asset placeholders only for its still-empty slots, so the
            // Explosion_effect set just above is kept.
            Build.Fill(ItemList.GrenadeAsset);

            PrefabList = new PrefabList_Asset { name = "PrefabList" };
            // Prefabs.Build runs last because Prefabs fills in the effects' objects, and those
            // effects are created above in the weapon categories and the grenade.
            Prefabs.Build(this);
        }

        /// <summary>
        /// Reads src/Data (copied beside the program) and builds the assets and prefabs.
        /// </summary>
        public static GameData Load()
        {
            // AppContext.BaseDirectory is the folder the program runs from, so the Data folder
            // must be copied beside the program.
            return new GameData(Path.Combine(System.AppContext.BaseDirectory, "Data"));
        }

        /// <summary>
        /// Any of the four cursor keys missing from assets.json makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public void FillAssetManager(AssetManager assetManager)
        {
            assetManager.ItemList = ItemList;
            assetManager.PrefabList = PrefabList;
            assetManager.SoundList = SoundList;
            assetManager.Cursor_normal = Cursors["Cursor_normal"];
            assetManager.Cursor_clickable = Cursors["Cursor_clickable"];
            assetManager.Cursor_nonclickable = Cursors["Cursor_nonclickable"];
            assetManager.Cursor_crosshair = Cursors["Cursor_crosshair"];
        }

        #region Loading

        /// <summary>
        /// Each category entry from assets.json collects the weapons whose WeaponType equals its
        /// Category. A weapon whose type matches no category is read from weapons.json but never
        /// added to any list.
        /// </summary>
        private void LoadWeapons(string dataDir, JObject assets)
        {
            List<WeaponData> weapons = JsonConvert.DeserializeObject<List<WeaponData>>(File.ReadAllText(Path.Combine(dataDir, "weapons.json")));

            foreach (JObject entry in assets["Categories"])
            {
                WeaponCategory_Asset category = entry.ToObject<WeaponCategory_Asset>();
                category.name = category.CategoryName + "_Category";
                // The clip names are per category, but their lengths come from the shared keys
                // Shoot_Audio, Reload_Audio and Shell_Audio, so every category's shoot clip has
                // the same length.
                category.Shoot_Audio = Audio(category.CategoryName + "_Shoot_Audio", "Shoot_Audio");
                category.Reload_Audio = Audio(category.CategoryName + "_Reload_Audio", "Reload_Audio");
                category.Shell_Audio = Audio(category.CategoryName + "_Shell_Audio", "Shell_Audio");
                // Each category gets its own Effect_Asset objects, even though the names repeat
                // across categories.
                category.BulletDestroy_Damage = Effect("BulletDestroy_Damage");
                category.BulletDestroy_HitPlatform = Effect("BulletDestroy_HitPlatform");
                category.BulletDestroy_HitWall = Effect("BulletDestroy_HitWall");
                category.BulletDestroy_HitGround = Effect("BulletDestroy_HitGround");
                category.Weapons = new List<Weapon_Asset>();

                foreach (WeaponData data in weapons.Where(w => w.WeaponType == category.Category))
                {
                    Weapon_Asset weapon = new Weapon_Asset { name = data.Id, isActive = true, WeaponData = data };
                    // Every weapon in a category points at the category's three Audio_Asset
                    // objects, so the weapons share them rather than each getting a copy.
                    weapon.WeaponAudio = new WeaponAudio { Bullet_audio = category.Shoot_Audio, Reload_audio = category.Reload_Audio, Shell_audio = category.Shell_Audio };
                    Build.Fill(weapon);
                    category.Weapons.Add(weapon);
                    ItemList.AllWeapons.Add(new WeaponAsset { AssetId = data.Id, AssetObj = weapon });
                }

                // The slot is found by name: a CategoryName of N writes the field N_Category. If
                // no such public field exists, GetField returns null and the SetValue call throws.
                typeof(AssetHandler_Asset).GetField(category.CategoryName + "_Category").SetValue(ItemList, category);
            }
        }

        private void LoadCostumes(string dataDir)
        {
            // costumes.json must hold all five keys Head, Body, Leg, Backpack and Mouth, or the
            // indexer throws.
            Dictionary<string, List<Item>> parts = JsonConvert.DeserializeObject<Dictionary<string, List<Item>>>(File.ReadAllText(Path.Combine(dataDir, "costumes.json")));
            ItemList.Head_Costumes = Costumes<CostumeHead_Asset>(parts["Head"], CostumePart.Head);
            ItemList.Body_Costumes = Costumes<CostumeBody_Asset>(parts["Body"], CostumePart.Body);
            ItemList.Leg_Costumes = Costumes<CostumeLeg_Asset>(parts["Leg"], CostumePart.Leg);
            ItemList.Backpack_Costumes = Costumes<CostumeBackpack_Asset>(parts["Backpack"], CostumePart.Backpack);
            ItemList.Mouth_Costumes = Costumes<CostumeMouth_Asset>(parts["Mouth"], CostumePart.Mouth);
        }

        /// <summary>
        /// Each item becomes a piece named after its Id and tagged with the part. The new()
        /// constraint lets one method build every piece type. Pieces are appended to AllCostumes as
        /// well, so that list runs Head, Body, Leg, Backpack, Mouth in file order.
        /// </summary>
        private List<T> Costumes<T>(List<Item> items, CostumePart part) where T : CostumePiece, new()
        {
            List<T> costumes = new List<T>();
            foreach (Item item in items)
            {
                T costume = new T { name = item.Id, Part = part, Data = item };
                Build.Fill(costume);
                costumes.Add(costume);
                ItemList.AllCostumes.Add(new CostumeAsset { AssetId = item.Id, AssetObj = costume });
            }
            return costumes;
        }

        #endregion

        #region Placeholders

        /// <summary>
        /// A blank clip named after its slot, as long as src/Data says.
        /// </summary>
        public AudioClip Clip(string name, string sound = null)
        {
            // Without a sound key, the clip's own name is the length key.
            // Clip("Pistol_Shoot_Audio", "Shoot_Audio") names the clip Pistol_Shoot_Audio but uses
            // the length stored under Shoot_Audio.
            return new AudioClip(name, _soundLengths[sound ?? name]);
        }

        public Audio_Asset Audio(string name, string sound)
        {
            // Every audio asset gets the same distances: minDistance 1 and maxDistance 30.
            return new Audio_Asset { name = name, SoundFx = Clip(name, sound), minDistance = 1f, maxDistance = 30f };
        }

        /// <summary>
        /// The effect's object is filled in by Prefabs.
        /// </summary>
        private Effect_Asset Effect(string name)
        {
            // The effect's clip is named name + "_audio" but takes its length from the key that is
            // the effect's own name. Every effect gets a DestroyTime of 1.
            return new Effect_Asset { name = name, EffectAudio = Audio(name + "_audio", name), DestroyTime = 1f };
        }

        #endregion
    }
}
