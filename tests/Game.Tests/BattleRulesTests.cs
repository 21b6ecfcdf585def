/*
 * Checks battle rules by driving the running game through the BattleTest helpers. Those helpers
 * enter a battle, press keys and mouse buttons, step frames and wait on conditions. The tests then
 * read back UI text, rigidbody velocities, ammo records or camera positions. Several tests
 * subscribe to a manager event before acting, so each payload published during the action lands in
 * a list in publish order and can be compared as a sequence. The ServerFixture goes to the base
 * class, and as an xUnit class fixture it is one instance shared by every test in the class.
 */
using System.Collections.Generic;
using System.Linq;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the battle jobs rest on: the leaderboard's rows, the bullet end effects, fire rate
    /// and ammo, the grenade's force, the camera's bounds.
    /// </summary>
    public sealed class BattleRulesTests : BattleTest, IClassFixture<ServerFixture>
    {
        public BattleRulesTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void Leaderboard_ShowsTheTopFive_AndOurRowBelowFiveInTheSpecialItem()
        {
            EnterBattle();
            Dictionary<string, Leaderboard_PlayerData> board = new Dictionary<string, Leaderboard_PlayerData>();
            // Rivals p1 to p7 score 9 down to 3 and our row scores 1, so we rank eighth. That is
            // below the top five, which is the case the special item exists for.
            for (int i = 1; i <= 7; i++) { board.Add("id" + i, new Leaderboard_PlayerData { nickname = "p" + i, score = 10 - i }); }
            board.Add(OurId, new Leaderboard_PlayerData { nickname = "us", score = 1 });

            MonoBehaviorHelper<BattleManager>.Instance.Publish(ManagerEvents.UpdateLeaderboard, board, false);
            Frames(1);
            // Each row reads as its Order_Txt followed by its nickname. So "8us" means our row is
            // shown with rank 8 rather than being dropped.
            List<string> rows = All("Nickname_Txt").Select(t => t.transform.parent.Find("Order_Txt").GetComponent<Text>().text + t.GetComponent<Text>().text).ToList();
            GameObject special = Find("LeaderboardPlayerSpecialItem_Obj(Clone)");

            Assert.Equal(new[] { "1p1", "2p2", "3p3", "4p4", "5p5", "8us" }, rows);
            Assert.Equal("us", special.transform.Find("Nickname_Txt").GetComponent<Text>().text);

            // The same dictionary is changed and published again. Our score of 20 beats p1's 9, so
            // our row joins the top five and the special item must disappear.
            board[OurId].score = 20;
            MonoBehaviorHelper<BattleManager>.Instance.Publish(ManagerEvents.UpdateLeaderboard, board, false);
            Frames(1);
            Text ours = All("Nickname_Txt").Select(t => t.GetComponent<Text>()).Single(t => t.text == "us");

            Assert.Equal(5, All("Nickname_Txt").Count);
            Assert.Null(Find("LeaderboardPlayerSpecialItem_Obj(Clone)"));
            Assert.Equal("1", ours.transform.parent.Find("Order_Txt").GetComponent<Text>().text);
            // Our own row is told apart by a text colour other than white.
            Assert.NotEqual(Color.white, ours.color);
        }

        [Fact]
        public void BulletEnd_TheHitTagChoosesTheEffect()
        {
            // The manager is built on its own, outside a battle, so only its tag-to-effect mapping
            // is exercised.
            BattlePrefabsManager manager = new GameObject("BattlePrefabsManager").AddComponent<BattlePrefabsManager>();
            List<BulletDestroyEffects> effects = new List<BulletDestroyEffects>();
            // Each effect the manager publishes is captured in order, one per pulled tag.
            manager.Subscribe(ManagerEvents.BulletDestroyEffect, args => effects.Add((BulletDestroyEffects)args[0]));

            foreach (string tag in new[] { "Opponent", "Platform", "Obstacle", "Wall", "ground", "Ground", "Player", "Destruction" })
            {
                // The payload is the hit tag, the weapon type, a position and a rotation. The
                // weapon, position and rotation stay fixed, so the tag alone varies.
                manager.OnPull(ManagerEvents.BulletDestroyProcess, new object[] { tag, WeaponType.Pistol, Vector3.zero, Quaternion.identity });
            }

            // The tag match is case-sensitive: lowercase "ground" gives the ground effect, but
            // "Ground" falls to BulletDestroy_Unkown, as do Player and Destruction. Platform and
            // Obstacle share one effect.
            Assert.Equal(new[]
            {
                BulletDestroyEffects.BulletDestroy_Damage, BulletDestroyEffects.BulletDestroy_HitPlatform, BulletDestroyEffects.BulletDestroy_HitPlatform,
                BulletDestroyEffects.BulletDestroy_HitWall, BulletDestroyEffects.BulletDestroy_HitGround, BulletDestroyEffects.BulletDestroy_Unkown,
                BulletDestroyEffects.BulletDestroy_Unkown, BulletDestroyEffects.BulletDestroy_Unkown,
            }, effects);
        }

        [Fact]
        public void Fire_HeldFiresAtRateOfFire_ThenAnEmptyClipReloadsByItself()
        {
            EnterBattle();
            Press("key Q");
            // Q switches weapons; the test waits until W1, the pistol, is the one held.
            Wait(() => Weapon.Id == "W1", "the pistol is in hand");
            WeaponStatistic pistol = Weapon.WeaponStatistic;
            var ammo = RecordAmmo();

            Do("mouse 0 down");
            // Holding the button keeps firing. The wait ends at the first record with one clip
            // fewer than NumberOfClips, which is the reload that follows an empty clip.
            Wait(() => ammo.Count > 0 && ammo.Last().Clips == pistol.NumberOfClips - 1, "the empty clip is reloaded");
            Do("mouse 0 up");
            // The first BulletsPerClip records are the shots that emptied the clip; later records
            // belong to the reload.
            var shots = ammo.Take(pistol.BulletsPerClip).ToList();

            // Range(0, n).Reverse() counts down from n - 1. With 7 bullets per clip, the shots
            // must leave 6, 5, 4, 3, 2, 1 and then 0 bullets.
            Assert.Equal(Enumerable.Range(0, pistol.BulletsPerClip).Reverse(), shots.Select(a => a.Bullets));
            // Consecutive shots must be at least RateOfFire apart and at most 0.05 seconds more.
            Assert.All(shots.Zip(shots.Skip(1)), pair => Assert.InRange(pair.Second.Time - pair.First.Time, pistol.RateOfFire, pistol.RateOfFire + 0.05f));
            Assert.Equal(pistol.BulletsPerClip, ammo.Last().Bullets);
            // The refilled record must come no sooner than ReloadTime after the last shot.
            Assert.True(ammo.Last().Time - shots.Last().Time >= pistol.ReloadTime);
        }

        [Fact]
        public void FacingLeft_AnUpwardAimFiresAndThrowsUpAndLeft()
        {
            EnterBattle();
            Face(false);
            // The cursor is placed far to the left at a high y. Facing left, this gives an upward
            // aim behind nothing.
            Do("mousepos 20 1080");
            // Running for 0.2 seconds lets the aim follow the cursor before anything is fired.
            RunFor(0.2);

            Press("mouse 0");
            // Velocities are read from every object named _bullet. The assertions require at least
            // one, and every one must head left and up.
            List<Vector2> bullets = All("_bullet").Select(b => b.GetComponent<Rigidbody2D>().velocity).ToList();
            Press("key F");
            Vector2 grenade = Find("_grenade").GetComponent<Rigidbody2D>().velocity;

            Assert.NotEmpty(bullets);
            Assert.All(bullets, v => Assert.True(v.x < 0f && v.y > 0f, "bullet velocity " + v));
            Assert.True(grenade.x < 0f && grenade.y > 0f, "grenade velocity " + grenade);
        }

        [Fact]
        public void Grenade_ForceIsTheHoldInMillisecondsAtLeast500_HalfAgainWhileMoving()
        {
            EnterBattle();
            List<float> forces = new List<float>();
            // Each grenade emission's throwForce is recorded, so the three throws can be compared
            // in order.
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.EmitPlayerGrenade, args => forces.Add(((GrenadeSpawnData)args[0]).throwForce));

            // The first, short hold is meant to yield the 500 floor. The second, longer hold
            // should yield a force that follows its hold time.
            Press("key F", 10);
            Press("key F", 40);
            // The third throw is held while the horizontal axis is pushed, so its force carries
            // the moving factor.
            Do("axis Horizontal 1", "key F down");
            Frames(60);
            Do("key F up", "axis Horizontal 0");

            Assert.Equal(3, forces.Count);
            Assert.Equal(500f, forces[0]);
            // The precision of 0 compares after rounding to whole units.
            Assert.Equal(800f, forces[1], 0);
            Assert.Equal(1500f, forces[2], 0);
        }

        [Fact]
        public void Camera_FollowsWithinItsBounds()
        {
            // A disabled PlayerManager is placed in the scene before the camera. Being disabled,
            // it runs no per-frame updates of its own.
            new GameObject("PlayerManager").AddComponent<PlayerManager>().enabled = false;
            CamManager cam = new GameObject("Camera").AddComponent<CamManager>();
            // The bounds are x from -11 to 11 and y from 1 to 6.
            cam.MinXAndY = new Vector2(-11f, 1f);
            cam.MaxXAndY = new Vector2(11f, 6f);
            Transform target = new GameObject("Target").transform;
            // One frame lets the camera start before it is locked onto the target.
            Frames(1);
            cam.CamLockTarget(new object[] { target, false });

            // Inside the bounds, a target at (2, 3) leaves the camera at (5, 3), so the x followed
            // is not the target's own x. Outside the bounds, each axis stops at its limit: x 30
            // gives 11, y -8 gives 1, x -30 gives -11 and y 20 gives 6.
            Assert.Equal((5f, 3f), After(target, 2f, 3f));
            Assert.Equal((11f, 1f), After(target, 30f, -8f));
            Assert.Equal((-11f, 6f), After(target, -30f, 20f));

            (float, float) After(Transform moved, float x, float y)
            {
                moved.position = new Vector3(x, y, 0f);
                // A hundred frames give the camera time to settle. The result is rounded to two
                // places so small float leftovers still compare equal.
                Frames(100);
                return ((float)System.Math.Round(cam.transform.position.x, 2), (float)System.Math.Round(cam.transform.position.y, 2));
            }
        }
    }
}
