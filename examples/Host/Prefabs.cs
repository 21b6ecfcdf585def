// Does the Unity engine's host part: builds the prefabs the code instantiates, with blank placeholders for art.
using System.Collections.Generic;
using TelneMex.BattleMedal;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Prefab assets: made once, outside every scene, copied by Instantiate.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Fills every prefab slot of data in one pass: the sound object, both characters, each
        /// weapon category's bullet, muzzle, shell and hit effects, the grenade and the two
        /// leaderboard rows. Every slot gets a newly created object, so a second call replaces the
        /// first call's prefabs and starts a fresh effect cache. Each category and effect asset
        /// referenced here must be non-null, or the loop throws partway through and leaves only the
        /// earlier slots filled.
        /// </summary>
        public static void Build(GameData data)
        {
            // The sound prefab carries only a SoundActor; nothing else is attached here.
            GameObject soundObj = Engine.CreatePrefab("SoundObj");
            soundObj.AddComponent<SoundActor>();
            data.PrefabList.SoundObj = soundObj;

            data.PrefabList.PlayerObj = PlayerObj();
            data.PrefabList.OpponentObj = OpponentObj();

            // One effect prefab per effect name, shared by the categories.
            Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
            // The five categories are built in a fixed order, and each gets its own bullet, muzzle
            // and shell prefabs named from CategoryName. For example, a category named Smg yields
            // Smg_Bullet_Obj, Smg_Muzzle_Obj and Smg_Shell_Obj.
            foreach (WeaponCategory_Asset category in new[] { data.ItemList.Pistol_Category, data.ItemList.Shotgun_Category, data.ItemList.Smg_Category, data.ItemList.Lmg_Category, data.ItemList.Sniper_Category })
            {
                // Gravity scale 0 keeps the bullet on a straight line, and its box is 1.2 wide and
                // 0.1 tall.
                category.Bullet_Obj = Moving(category.CategoryName + "_Bullet_Obj", "Bullet", new Vector2(1.2f, 0.1f), 0f);
                category.Bullet_Obj.AddComponent<BulletActor>();
                category.Muzzle_Obj = Engine.CreatePrefab(category.CategoryName + "_Muzzle_Obj");
                MuzzleActor muzzle = category.Muzzle_Obj.AddComponent<MuzzleActor>();
                // GetComponent runs after MuzzleActor is added; if the prefab has no Animator by
                // then, anim is left null.
                muzzle.anim = category.Muzzle_Obj.GetComponent<Animator>();
                // Unlike the bullet, the shell has gravity scale 1, so it falls once spawned.
                category.Shell_Obj = Moving(category.CategoryName + "_Shell_Obj", "Shell", new Vector2(0.1f, 0.1f), 1f);
                category.Shell_Obj.AddComponent<ShellActor>();
                // Effect assets are matched by their asset name, not by reference. If HitWall and
                // HitGround assets share a name, both point at one prefab.
                foreach (Effect_Asset effect in new[] { category.BulletDestroy_Damage, category.BulletDestroy_HitPlatform, category.BulletDestroy_HitWall, category.BulletDestroy_HitGround })
                {
                    effect.EffectObj = EffectObj(effects, effect.name);
                }
            }

            // The grenade gets a 0.3 square box and full gravity.
            data.ItemList.GrenadeAsset.Grenade_Obj = Moving("Grenade_Obj", "Grenade", new Vector2(0.3f, 0.3f), 1f);
            data.ItemList.GrenadeAsset.Grenade_Obj.AddComponent<GrenadeActor>();
            // The explosion goes through the same cache under the fixed key Explosion_effect, so a
            // category effect asset with that name would share this prefab.
            data.ItemList.GrenadeAsset.Explosion_effect.EffectObj = EffectObj(effects, "Explosion_effect");

            // Both leaderboard rows are built the same way and differ only in their object names.
            data.LeaderboardItem = LeaderboardItem("LeaderboardPlayerItem_Obj");
            data.LeaderboardSpecialItem = LeaderboardItem("LeaderboardPlayerSpecialItem_Obj");
        }

        #region Battle objects

        /// <summary>
        /// A prefab moved by physics: tag, a box collider of the given size and a Rigidbody2D.
        /// </summary>
        private static GameObject Moving(string name, string tag, Vector2 size, float gravityScale)
        {
            GameObject obj = Engine.CreatePrefab(name);
            obj.tag = tag;
            // gravityScale multiplies world gravity for this body: 0 ignores it and 1 applies it
            // fully.
            obj.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
            obj.AddComponent<BoxCollider2D>().size = size;
            return obj;
        }

        /// <summary>
        /// Returns the cached prefab for name, creating one with an Effect component and caching it
        /// on first request. For example, the first asset named Hit creates Hit, and every later
        /// request for Hit, from any category, returns that same object.
        /// </summary>
        private static GameObject EffectObj(Dictionary<string, GameObject> effects, string name)
        {
            GameObject effect;
            if (!effects.TryGetValue(name, out effect))
            {
                effect = Engine.CreatePrefab(name);
                effect.AddComponent<Effect>();
                effects.Add(name, effect);
            }
            return effect;
        }

        /// <summary>
        /// Creates a row prefab and passes its new LeaderboardPlayer_Item to Host.Build.Fill before
        /// returning the object.
        /// </summary>
        private static GameObject LeaderboardItem(string name)
        {
            GameObject obj = Engine.CreatePrefab(name);
            LeaderboardPlayer_Item item = obj.AddComponent<LeaderboardPlayer_Item>();
            Host.Build.Fill(item);
            return obj;
        }

        #endregion

        #region Characters

        /// <summary>
        /// The parts both character prefabs share, wired to the CharacterManager's actors.
        /// </summary>
        private sealed class Character
        {
            public GameObject Root;
            public CharacterManager Manager;
            public Transform GroundCheck;
            public Transform RightHand;
            public Transform Head;
            public GameObject ArmL;
            public GameObject SecondArmL;
            public Transform BulletSpawnPoint;
            public Transform ShellSpawnPoint;
        }

        /// <summary>
        /// Root (tag, box collider, the components the root actor requires) with a body that flips:
        /// body parts tagged like the root, a right hand holding the weapon and its spawn points.
        /// The pivot is the middle of a 2-unit tall box; GroundCheck sits just under the feet.
        /// </summary>
        private static Character CharacterObj<TRoot>(string name, string tag) where TRoot : Component
        {
            // The GetComponent calls below expect the components that TRoot brings with it. A
            // missing one yields null, and the field assignment after it throws.
            Character c = new Character { Root = Engine.CreatePrefab(name) };
            c.Root.tag = tag;
            c.Root.AddComponent<TRoot>();
            // The box is 2 tall around the pivot, so its bottom edge is at y = -1; GroundCheck at
            // -1.1 sits 0.1 below that.
            c.Root.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
            c.Manager = c.Root.GetComponent<CharacterManager>();
            c.GroundCheck = Point(c.Root.transform, "GroundCheck", 0f, -1.1f);

            // Every visible part hangs under CharacterBody, which sits at the root's origin.
            // Transforming this one child moves or flips all parts together while the root's
            // collider stays put.
            Transform body = Point(c.Root.transform, "CharacterBody", 0f, 0f);
            c.Manager.CharacterBody = body;
            c.Manager.Name_Tmp = Host.Build.Child<TMPro.TextMeshPro>(c.Root.transform, "Name_Tmp");
            c.Manager.Title_Tmp = Host.Build.Child<TMPro.TextMeshPro>(c.Root.transform, "Title_Tmp");

            CharacterCostumeActor costume = c.Root.GetComponent<CharacterCostumeActor>();
            // Part positions are local to the body: the head spans y 0.35 to 0.95, the body -0.35
            // to 0.35 and each leg -1.0 to -0.3, so the legs reach the box's bottom at -1.
            costume.Head = Part(body, "Head", tag, BodyPart.Head, 0f, 0.65f, 0.6f, 0.6f);
            costume.Body = Part(body, "Body", tag, BodyPart.Body, 0f, 0f, 0.8f, 0.7f);
            // At x -0.4 the backpack sits on the body's left edge, since the body is 0.8 wide.
            costume.Backpack = Part(body, "Backpack", tag, BodyPart.Backpack, -0.4f, 0.1f, 0.2f, 0.5f);
            costume.LegR = Part(body, "LegR", tag, BodyPart.Leg, 0.15f, -0.65f, 0.3f, 0.7f);
            costume.LegL = Part(body, "LegL", tag, BodyPart.Leg, -0.15f, -0.65f, 0.3f, 0.7f);
            costume.Mouth = Host.Build.Child<SpriteRenderer>(costume.Head.transform, "Mouth");
            c.Head = costume.Head.transform;
            // This must come after all five parts exist, because GetComponentsInChildren collects
            // only the BodyPartActors present at this moment. The arms and weapon added below
            // carry none.
            c.Root.GetComponent<CharacterCollisionActor>().BodyPartActors = body.gameObject.GetComponentsInChildren<BodyPartActor>();

            // The arm chain is nested: RightHand sits at (0.1, 0.3) in the body and Weapon 0.6
            // below it, so the weapon pivot lands at (0.1, -0.3). Rotating RightHand therefore
            // swings the weapon and both spawn points with it.
            c.RightHand = Point(body, "RightHand", 0.1f, 0.3f);
            costume.ArmR = Host.Build.Child<SpriteRenderer>(c.RightHand, "ArmR");
            Transform weapon = Point(c.RightHand, "Weapon", 0f, -0.6f);
            costume.ArmL = Host.Build.Child<SpriteRenderer>(weapon, "ArmL");
            costume.Second_ArmL = Host.Build.Child<SpriteRenderer>(weapon, "SecondArmL");
            c.ArmL = costume.ArmL.gameObject;
            c.SecondArmL = costume.Second_ArmL.gameObject;
            // The bullet spawn is 0.6 along the weapon's x axis and the shell spawn 0.2, both 0.1
            // above the weapon pivot.
            c.BulletSpawnPoint = Point(weapon, "BulletSpawnPoint", 0.6f, 0.1f);
            c.ShellSpawnPoint = Point(weapon, "ShellSpawnPoint", 0.2f, 0.1f);

            // The shared actors receive the same Transforms and arm objects that the player and
            // opponent builders later hand to their own actors.
            CharacterWeaponActor weaponActor = c.Root.GetComponent<CharacterWeaponActor>();
            weaponActor.Weapon_Img = Host.Build.Child<SpriteRenderer>(weapon, "Weapon_Img");
            weaponActor.ArmL = c.ArmL;
            weaponActor.SecondArmL = c.SecondArmL;
            WeaponAngleActor angle = c.Root.GetComponent<WeaponAngleActor>();
            angle.RightHandObj = c.RightHand;
            angle.WeaponObj = weapon;
            angle.BulletSpawnObj = c.BulletSpawnPoint;
            c.Root.GetComponent<HeadAngleActor>().HeadObj = c.Head;
            Host.Build.Fill(c.Root.GetComponent<CharacterHealthActor>());
            return c;
        }

        private static GameObject PlayerObj()
        {
            // After the shared build, the player's own controller and weapon actor get the ground
            // check, spawn points and arms.
            Character c = CharacterObj<PlayerActor>("PlayerObj", "Player");
            PlayerControllerActor controller = c.Root.GetComponent<PlayerControllerActor>();
            controller.GroundCheck = c.GroundCheck;
            // The ground contact effect is a separate prefab created on each call, not cached like
            // the hit effects.
            controller.GroundContact_Effect = Engine.CreatePrefab("GroundContact_Effect");
            controller.GroundContact_Effect.AddComponent<Destroyer>().countdown = 0.5f;

            PlayerWeaponActor weapon = c.Root.GetComponent<PlayerWeaponActor>();
            weapon.ArmL = c.ArmL;
            weapon.SecondArmL = c.SecondArmL;
            weapon.BulletSpawnPoint = c.BulletSpawnPoint;
            // Only the player's weapon actor is given a shell spawn point.
            weapon.ShellSpawnPoint = c.ShellSpawnPoint;
            return c.Root;
        }

        /// <summary>
        /// Moved by its controller from the server's snapshots, with no Rigidbody2D: blasts push
        /// only the players' own bodies. Its static box lies inside the body parts, so a bullet
        /// reaches a part before the box stops it.
        /// </summary>
        private static GameObject OpponentObj()
        {
            Character c = CharacterObj<OpponentActor>("OpponentObj", "Opponent");
            // This replaces the 0.8 by 2 box set in CharacterObj. The new box spans x -0.2 to 0.2
            // and y -0.8 to 0.8, inside the 0.8-wide body and between the head top at 0.95 and the
            // feet at -1, while GroundCheck stays at -1.1.
            c.Root.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 1.6f);
            // isOpponent is set only here; the player's health actor keeps its default.
            c.Root.GetComponent<CharacterHealthActor>().isOpponent = true;
            OpponentControllerActor controller = c.Root.GetComponent<OpponentControllerActor>();
            controller.GroundCheck = c.GroundCheck;
            controller.RightHandObj = c.RightHand;
            controller.HeadObj = c.Head;

            OpponentWeaponActor weapon = c.Root.GetComponent<OpponentWeaponActor>();
            weapon.ArmL = c.ArmL;
            weapon.SecondArmL = c.SecondArmL;
            weapon.BulletSpawnPoint = c.BulletSpawnPoint;
            return c.Root;
        }

        /// <summary>
        /// Creates a named child of parent at the given local x and y, with local z 0.
        /// </summary>
        private static Transform Point(Transform parent, string name, float x, float y)
        {
            Transform point = Host.Build.Object(name, parent).transform;
            point.localPosition = new Vector3(x, y, 0f);
            return point;
        }

        /// <summary>
        /// A body part: sprite of the given size (its trigger takes that size) at a local position.
        /// </summary>
        private static SpriteRenderer Part(Transform body, string name, string tag, BodyPart part, float x, float y, float width, float height)
        {
            Transform obj = Point(body, name, x, y);
            // Each part carries the same tag as its root, Player or Opponent.
            obj.gameObject.tag = tag;
            SpriteRenderer sprite = obj.gameObject.AddComponent<SpriteRenderer>();
            sprite.size = new Vector2(width, height);
            obj.gameObject.AddComponent<BodyPartActor>().Part = part;
            return sprite;
        }

        #endregion
    }
}
