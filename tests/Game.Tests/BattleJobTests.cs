/*
 * Battle tests run our player through the host's scenes with typed commands while OtherPlayer acts
 * as a second client on a plain Socket.IO socket against the shared ServerFixture. OtherPlayer's
 * constructor blocks until it has signed in, named itself and joined, and it records every later
 * event so tests can poll it with Got. BattleTest supplies the helpers: EnterBattle walks Login
 * and Menu into the battle, Wait asserts that a condition comes true through RunUntil, and Press
 * holds an input for some frames. Whether a test creates Other before or after EnterBattle decides
 * whether the other player is already in the roster or joins mid-battle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Host;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PlainClient = SocketIOClient.SocketIO;

namespace Game.Tests
{
    /// <summary>
    /// A second player on a plain socket: signs in as a new guest, joins the battle and records
    /// every event the server sends it.
    /// </summary>
    public sealed class OtherPlayer : IDisposable
    {
        /// <summary>
        /// SocketIOClient's handlers run on its own threads, so events are recorded into a
        /// concurrent queue instead of being routed through frames as SocketIOController does.
        /// </summary>
        private readonly PlainClient _client;
        /// <summary>
        /// Each event keeps its name and its first argument in arrival order; Clone detaches the
        /// JsonElement from the response's JsonDocument so it stays readable after the handler
        /// returns.
        /// </summary>
        private readonly ConcurrentQueue<(string Name, JsonElement Data)> _events = new ConcurrentQueue<(string, JsonElement)>();

        /// <summary>
        /// Lets both a test and BattleTest.Dispose call Dispose, as the opponents test does,
        /// without disconnecting twice.
        /// </summary>
        private bool _disposed;

        public string Id { get; }
        /// <summary>
        /// "other" plus the first 10 of the 32 hex digits of a new Guid, giving a 15-character name
        /// that differs between instances so leaderboard and banner texts can be matched to this
        /// player.
        /// </summary>
        public string Nickname { get; } = "other" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Each step waits for its result event before the next emit; game_status is sent without
        /// waiting for a reply, and the join uses character 102.
        /// </summary>
        public OtherPlayer(string url)
        {
            _client = new PlainClient(url);
            _client.OnAny((name, response) => _events.Enqueue((name, response.GetValue(0).Clone())));
            // Polls up to 1500 times at 10 ms, about 15 seconds, before the first emit.
            _client.ConnectAsync().Wait();
            // The connect task can end before the client counts as connected; emits wait for it.
            for (int i = 0; i < 1500 && !_client.Connected; i++) { Thread.Sleep(10); }
            Emit("signin_with_customId", new { CustomId = Guid.NewGuid().ToString() });
            // Await returns the whole first argument, so the user id is read from its data.userId
            // path, unlike Got, which already strips data.
            Id = Await("signin_with_customId_result").GetProperty("data").GetProperty("userId").GetString();
            Emit("create_nickname", Nickname);
            Await("create_nickname_result");
            Emit("game_status");
            Emit("battle_join", new { character = 102 });
            Await("battle_join_result");
        }

        /// <summary>
        /// A null data sends the event with no argument at all rather than a null argument; the
        /// call blocks until the send task ends.
        /// </summary>
        public void Emit(string name, object data = null)
        {
            (data == null ? _client.EmitAsync(name) : _client.EmitAsync(name, data)).Wait();
        }

        /// <summary>
        /// The data of every event of that name received so far, oldest first.
        /// </summary>
        public List<JsonElement> Got(string name)
        {
            // Expects every recorded event of that name to carry a data property; the list is a
            // new copy, so later events need another call.
            return _events.Where(e => e.Name == name).Select(e => e.Data.GetProperty("data")).ToList();
        }

        /// <summary>
        /// Returns the oldest event of that name, so each name is awaited only once per player; if
        /// none arrives in about 15 seconds, First throws and the test fails there.
        /// </summary>
        private JsonElement Await(string name)
        {
            for (int i = 0; i < 1500 && !_events.Any(e => e.Name == name); i++) { Thread.Sleep(10); }
            return _events.First(e => e.Name == name).Data;
        }

        public void Dispose()
        {
            // Set before disconnecting so a second call returns at once.
            if (_disposed) { return; }
            _disposed = true;
            _client.DisconnectAsync().Wait();
            _client.Dispose();
        }
    }

    /// <summary>
    /// Our player enters NewScene through the host's scenes and typed commands, as a new guest.
    /// </summary>
    public abstract class BattleTest : EngineTest
    {
        /// <summary>
        /// The limit passed to RunUntil by every Wait.
        /// </summary>
        protected const double Timeout = 20;
        /// <summary>
        /// One command runner per test; Do feeds it one line at a time.
        /// </summary>
        private readonly Commands _commands = new Commands();
        protected readonly ServerFixture Server;
        /// <summary>
        /// Assigned by each test that needs a second player; the camera and sound tests leave it
        /// null, hence the null check in Dispose.
        /// </summary>
        protected OtherPlayer Other;

        protected BattleTest(ServerFixture server)
        {
            Server = server;
        }

        /// <summary>
        /// The engine side is released first, then the other player's socket.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Other?.Dispose();
        }

        /// <summary>
        /// These accessors look the singletons up on every read, so after a respawn or scene load
        /// they reflect the current objects.
        /// </summary>
        protected static PlayerActor Player => MonoBehaviorHelper<PlayerManager>.Instance.playerActor;
        protected static PlayerData Data => MonoBehaviorHelper<PlayerManager>.Instance.playerData;
        protected static string OurId => MonoBehaviorHelper<UserManager>.Instance.userId;
        protected static Vector3 Position => Player.transform.position;
        /// <summary>
        /// Needs Other set and its opponent already spawned under Other.Id.
        /// </summary>
        protected OpponentActor Opponent => MonoBehaviorHelper<OpponentsManager>.Instance.opponentsInBattle[Other.Id];

        /// <summary>
        /// Lines run in the given order; Press and EnterBattle rely on that to put a press before
        /// its release.
        /// </summary>
        protected void Do(params string[] lines)
        {
            foreach (string line in lines) { _commands.Run(line, 0); }
        }

        /// <summary>
        /// On failure the assertion message is the what text, naming the step that never happened.
        /// </summary>
        protected static void Wait(Func<bool> condition, string what)
        {
            Assert.True(RunUntil(condition, Timeout), what);
        }

        /// <summary>
        /// Only objects active in the hierarchy count; returns the first by name, or null when none
        /// is active.
        /// </summary>
        protected static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        protected static List<GameObject> All(string name)
        {
            return Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).ToList();
        }

        /// <summary>
        /// The sound objects playing the named clip.
        /// </summary>
        protected static List<GameObject> Sounds(string clip)
        {
            // Matches sound objects by the name of the clip their AudioSource last played.
            return All("SoundObj(Clone)").Where(o => o.GetComponent<AudioSource>().LastPlayed?.name == clip).ToList();
        }

        /// <summary>
        /// Login: tap, guest, skip the nickname; Menu: Battle; then waits for our player standing.
        /// </summary>
        protected void EnterBattle(Action onBattleSceneLoaded = null)
        {
            // The server address is registered before the Login scene loads.
            GameScenes.Register(Server.Url);
            Engine.LoadScene("Login");
            Wait(() => Find("TapToScreen_Obj") != null, "the loading bar ends");
            // The press and the release are a frame apart so the tap is seen as two separate
            // inputs.
            Do("mouse 0 down");
            Frames(1);
            Do("mouse 0 up", "click SigninGuest_Btn");
            Wait(() => Find("CreateNickname_Panel") != null, "the guest is signed in");
            Do("click NicknameSkipForNow_Btn");
            Wait(() => Find("Battle_Btn") != null, "the menu opens");
            Do("click Battle_Btn");
            // The callback runs once the battle scene's BattleManager exists but before our player
            // spawns, letting a test hook events fired while the battle is set up.
            if (onBattleSceneLoaded != null)
            {
                Wait(() => MonoBehaviorHelper<BattleManager>.Instance != null, "the battle scene loads");
                onBattleSceneLoaded();
            }
            Wait(() => MonoBehaviorHelper<PlayerManager>.Instance?.playerActor != null, "our player spawns");
            // 1.01 is the height below which the player counts as standing; EnterBattle returns
            // only then.
            Wait(() => Position.y < 1.01f, "our player stands on the ground");
        }

        /// <summary>
        /// The other player's copy stands still at x, facing left.
        /// </summary>
        protected void PlaceOther(float x)
        {
            // Fixed y of 1 and facingRight false, so the copy faces left; the wait allows 0.01 of
            // error on x.
            Other.Emit("player_controller", new { posX = x, posY = 1f, isMoving = false, facingRight = false, weaponAngle = 40f, headAngle = 0f });
            Wait(() => Mathf.Abs(Opponent.transform.position.x - x) < 0.01f, "the opponent moves to " + x);
        }

        /// <summary>
        /// The mouse at the side of our player, at the height of its middle.
        /// </summary>
        protected void Face(bool right)
        {
            // Puts the mouse far right (1900) or far left (20) at height 540 and waits for the
            // facing flag to match.
            Do(right ? "mousepos 1900 540" : "mousepos 20 540");
            Wait(() => Player.CharacterManager.isFacingRight == right, "our player turns");
        }

        /// <summary>
        /// The input is held for the given frames, then one more frame runs after the release so it
        /// is handled before the caller goes on; Press("key F", 10) holds F for ten frames.
        /// </summary>
        protected void Press(string key, int frames = 1)
        {
            Do(key + " down");
            Frames(frames);
            Do(key + " up");
            Frames(1);
        }

        protected WeaponData Weapon => Player.PlayerWeaponActor.currentWeaponData;

        /// <summary>
        /// What the ammo UI is sent: bullets and clips left, with the game time.
        /// </summary>
        protected List<(float Time, int Bullets, int Clips)> RecordAmmo()
        {
            List<(float, int, int)> ammo = new List<(float, int, int)>();
            // Subscribes without unsubscribing, so the returned list keeps growing; args[0] is
            // read as bullets and args[1] as clips, stamped with Time.time.
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.UpdateUi_AmmoInfo, args => ammo.Add((Time.time, (int)args[0], (int)args[1])));
            return ammo;
        }

        /// <summary>
        /// The other player reports a bullet hit on us; the server answers everyone.
        /// </summary>
        protected void OtherShootsUs(float damage)
        {
            // Body part is Body and bullet type 1; only the damage varies between calls.
            Other.Emit("damage_bullet", new { ownerId = Other.Id, opponentId = OurId, bodyPart = (int)BodyPart.Body, bulletData = new { BulletType = 1, BulletStatistic = new { Damage = damage } } });
        }
    }

    /// <summary>
    /// Jobs 10 to 22: our player in the host's NewScene, the other player on a plain socket, both
    /// against the stand-in server.
    /// </summary>
    public sealed class BattleJobTests : BattleTest, IClassFixture<ServerFixture>
    {
        public BattleJobTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void Entry_CrosshairMusicControlsLeaderboardOpponentAndOurArmedPlayer()
        {
            // Joining before we enter puts the other player in the roster our client receives.
            Other = new OtherPlayer(Server.Url);
            EnterBattle();

            Assert.Equal("Cursor_crosshair", Cursor.Current.name);
            Assert.Equal("Battle_Music", MonoBehaviorHelper<SoundManager>.Instance.GetComponent<AudioSource>().LastPlayed.name);
            Assert.NotNull(Find("PcUi"));
            Assert.Null(Find("MobileUi"));
            // The five highest scores, highest first, must match the Nickname_Txt texts in the
            // same order.
            var top = MonoBehaviorHelper<BattleManager>.Instance.currentGameStatus.dailyLeaderboard.Values.OrderByDescending(p => p.score).Take(5);
            Assert.Equal(top.Select(p => p.nickname), All("Nickname_Txt").Select(t => t.GetComponent<Text>().text));
            Assert.NotNull(Find("Opponent:" + Other.Id));
            // Our spawn must lie within 0.7 of the x the server gave in controllerData.
            Assert.InRange(Position.x - Data.controllerData.posX, -0.7f, 0.7f);
            Assert.Equal(Data.character.PrimaryWeaponId, Weapon.Id);
            Assert.Same(MonoBehaviorHelper<AssetManager>.Instance.Get_Weapon(Weapon.Id).Main_img, Player.CharacterManager.CharacterWeaponActor.Weapon_Img.sprite);
            Assert.Equal(Data.nickname, Player.CharacterManager.Name_Tmp.text);
            Assert.Equal(100f, Player.CharacterManager.CharacterHealthActor.CurrentHealth);
        }

        [Fact]
        public void AJoinBeforeTheRosterThatListsThePlayer_LeavesOneOpponentThatFollows()
        {
            Other = new OtherPlayer(Server.Url);
            // While opponents are spawned from the roster, a join for the same player is published
            // using the roster's own PlayerData, so join and roster name one player.
            EnterBattle(() => MonoBehaviorHelper<BattleManager>.Instance.Subscribe(ManagerEvents.SpawnOpponentsInBattle, args =>
                MonoBehaviorHelper<SocketManager>.Instance.Publish(ManagerEvents.OnOpponentJoined, new ExportPlayerJoined { playerId = Other.Id, player = ((Dictionary<string, PlayerData>)args[0])[Other.Id] })));

            // One object only, and PlaceOther then checks it still follows the server.
            Assert.Single(All("Opponent:" + Other.Id));
            PlaceOther(Position.x + 3f);
        }

        [Fact]
        public void MoveAndAim_TheOtherClientFollows()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            float start = Position.x;

            // Mouse on the right plus right input; the other must see x beyond start + 1 while
            // facing right.
            Do("mousepos 1900 540", "axis Horizontal 1");
            Wait(() => Other.Got("opponent_controller").Any(c => c.GetProperty("posX").GetSingle() > start + 1f && c.GetProperty("facingRight").GetBoolean()), "the other sees us move right");
            Do("axis Horizontal -1");
            // -1 on the body's x scale is the flipped, left-facing pose.
            Wait(() => Player.CharacterManager.CharacterBody.localScale.x == -1f, "our player flips");
            Wait(() => !Other.Got("opponent_controller").Last().GetProperty("facingRight").GetBoolean(), "the other sees us turn");
            Do("axis Horizontal 0", "mousepos 1900 540");
            // Lets the aim settle before the level angle is sampled.
            RunFor(0.3);
            float level = Other.Got("opponent_controller").Last().GetProperty("weaponAngle").GetSingle();
            Do("mousepos 1900 1080");
            // Raising the mouse to y 1080 must lift the reported weaponAngle by more than 5.
            Wait(() => Other.Got("opponent_controller").Last().GetProperty("weaponAngle").GetSingle() > level + 5f, "aiming up raises the weapon");
        }

        [Fact]
        public void Jump_OncePerGroundContact_TheOpponentJumps()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();

            Press("key Space");
            Wait(() => Position.y > 3f, "our player rises");
            // The second Space comes while airborne and must not start a jump.
            Press("key Space");
            Wait(() => Position.y < 1.01f, "our player lands");
            RunFor(0.3);

            Assert.Equal("Jump", Player.GetComponent<Animator>().LastTrigger);
            // Exactly one opponent_jump, carrying our user id, proves the second press was
            // ignored.
            Assert.Equal(new[] { OurId }, Other.Got("opponent_jump").Select(j => j.GetString()));
        }

        [Fact]
        public void Fire_HitsTheOpponent_AndAMissDiesAfterBulletDistance()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            PlaceOther(Position.x + 3f);
            Face(true);
            var ammo = RecordAmmo();

            Press("mouse 0");
            // One shot leaves one bullet fewer than a full clip.
            Assert.Equal(Weapon.WeaponStatistic.BulletsPerClip - 1, ammo.Last().Bullets);
            Assert.Single(Sounds(Weapon.WeaponType + "_Shoot_Audio"));
            Wait(() => Other.Got("opponent_shoot").Count == 1, "player_shoot reaches the other");
            // Either damage or death of the other player counts as a hit.
            Wait(() => Other.Got("bullet_damage").Concat(Other.Got("bullet_dead")).Any(d => d.GetProperty("opponentId").GetString() == Other.Id), "a hit sends damage_bullet");

            // With the left wall gone and the aim left and up, the second bullet can only end by
            // its own range.
            Find("Wall_Left").SetActive(false);
            Face(false);
            Do("mousepos 20 380");
            // Waits one fire interval so the gun can shoot again.
            RunFor(Weapon.WeaponStatistic.RateOfFire);
            Press("mouse 0");
            float fired = Time.time;
            Wait(() => Find("_bullet") == null, "the bullets die");
            // The bullet must vanish within BulletDistance plus 0.1 of elapsed time after firing.
            Assert.InRange(Time.time - fired, 0f, Weapon.WeaponStatistic.BulletDistance + 0.1f);
        }

        [Fact]
        public void Reload_SoundThenAFullClipAndOneClipFewer()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            var ammo = RecordAmmo();
            WeaponStatistic stats = Weapon.WeaponStatistic;
            // One shot first so the clip is not full and the reload has bullets to restore.
            Press("mouse 0");

            float pressed = Time.time;
            Press("key R");
            Wait(() => Sounds(Weapon.WeaponType + "_Reload_Audio").Count == 1, "the reload sound plays");
            Wait(() => ammo.Last().Bullets == stats.BulletsPerClip, "the clip is refilled");

            // Refilling the clip uses up one clip.
            Assert.Equal(stats.NumberOfClips - 1, ammo.Last().Clips);
            // The refill is reported no sooner than ReloadTime after the key press.
            Assert.True(ammo.Last().Time - pressed >= stats.ReloadTime);
            Wait(() => Other.Got("opponent_weapon_reload").Count == 1, "the other hears the reload");
        }

        [Fact]
        public void WeaponChange_TheServersChoiceWithItsSpriteAndSpawnPoint()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            var ammo = RecordAmmo();
            // Shot before switching so the later check can show the primary kept its ammo.
            Press("mouse 0");

            Press("key Q");
            Wait(() => Weapon.Id == Data.character.SecondaryWeaponId, "the secondary weapon is in hand");

            Assert.Same(MonoBehaviorHelper<AssetManager>.Instance.Get_Weapon(Weapon.Id).Main_img, Player.CharacterManager.CharacterWeaponActor.Weapon_Img.sprite);
            Assert.Equal(Weapon.Positions.Bullet_SpawnPos.posX, Player.PlayerWeaponActor.BulletSpawnPoint.localPosition.x);
            Assert.True(Player.PlayerWeaponActor.ArmL.activeSelf);
            Wait(() => Other.Got("opponent_weapon_changed").Any(c => !c.GetProperty("isPrimaryWeapon").GetBoolean()), "the other sees the change");

            Press("key Q");
            Wait(() => Weapon.Id == Data.character.PrimaryWeaponId, "the primary weapon is back in hand");
            // After switching back the primary still has one bullet fewer, so ammo is kept per
            // weapon.
            Assert.Equal(Weapon.WeaponStatistic.BulletsPerClip - 1, ammo.Last().Bullets);
        }

        [Fact]
        public void Grenade_CountFallsItExplodesAndHurtsUsNearby()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            PlaceOther(Position.x + 2.5f);
            Face(true);

            // F is held ten frames before release.
            Press("key F", 10);

            // Two grenades remain after one throw.
            Assert.Equal(2, Data.grenadeAmount);
            Assert.Single(All("_grenade"));
            Wait(() => Other.Got("opponent_grenade").Count == 1, "player_grenade reaches the other");
            // The throw reaches the other player with throwForce 500.
            Assert.Equal(500f, Other.Got("opponent_grenade")[0].GetProperty("throwForce").GetSingle());
            Wait(() => Find("Explosion_effect(Clone)") != null && Sounds("Explosion_effect_audio").Count == 1, "the blast shows and sounds");
            Wait(() => Player.CharacterManager.CharacterHealthActor.CurrentHealth < 100f, "damage_grenade hurts us");
        }

        [Fact]
        public void DamageDeathAndRespawn_OneInputGivesOneActionAfterwards()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            CanvasGroup blood = Find("BloodEffect_Img").GetComponent<CanvasGroup>();

            OtherShootsUs(10);
            OtherShootsUs(10);
            Wait(() => Player.CharacterManager.CharacterHealthActor.CurrentHealth == 80f, "two hits");
            // Fifteen frames let the blood overlay settle; two 10-point hits give alpha 0.4 and a
            // health bar of 80/100 = 0.8.
            Frames(15);
            Assert.Equal(0.4f, blood.alpha, 2);
            Assert.Equal(0.8f, Player.CharacterManager.CharacterHealthActor.Healthbar_Img.fillAmount, 2);

            // 100 damage on 80 health kills us.
            OtherShootsUs(100);
            Wait(() => Player.GetComponent<Animator>().LastTrigger == "Dead", "we die");
            Assert.False(Player.PlayerControllerActor.canMove);
            Wait(() => Find("TodoSelectPanel") != null, "the dead panel opens");
            Do("click Respawn_Btn");
            Wait(() => Player.GetComponent<Animator>().LastTrigger == "Respawn", "we respawn");
            Assert.Null(Find("TodoSelectPanel"));
            Assert.Equal(100f, Player.CharacterManager.CharacterHealthActor.CurrentHealth);

            // After respawn, one press must give exactly one grenade, and each body part must
            // carry exactly one collider.
            Press("key F");
            Assert.Single(All("_grenade"));
            Assert.Equal(2, Data.grenadeAmount);
            Assert.All(Player.CharacterManager.CharacterCollisionActor.BodyPartActors, b => Assert.Single(b.gameObject.GetComponents<PolygonCollider2D>()));
        }

        [Fact]
        public void Opponents_JoinMoveJumpShootThrowChangeReloadRespawnAndLeave()
        {
            // Entering first makes the other player a mid-battle joiner rather than a roster
            // entry.
            EnterBattle();
            Other = new OtherPlayer(Server.Url);
            Wait(() => Find("Opponent:" + Other.Id) != null, "the joiner appears");
            PlaceOther(Position.x + 4f);
            // facingRight false from PlaceOther shows as -1 on the opponent's body scale.
            Assert.Equal(-1f, Opponent.CharacterManager.CharacterBody.localScale.x);

            Other.Emit("player_jump");
            Wait(() => Opponent.GetComponent<Animator>().LastTrigger == "Jump", "the opponent jumps");
            Vector3 gun = Opponent.OpponentWeaponActor.BulletSpawnPoint.position;
            // One bullet from the copy's gun point plus shell data; the sound is then matched to
            // within 0.01 of that point.
            Other.Emit("player_shoot", new
            {
                bullets = new[] { new { spawnPos = new { posX = gun.x, posY = gun.y }, angle = 0f } },
                shellSpawnPos = new { posX = gun.x, posY = gun.y }, shellAngle = 45f, shellAddForce = 50f, shellTorque = 5f, facingRight = false,
                bulletData = new { BulletType = 1, BulletStatistic = new { Damage = 12f, Speed = 40f, BulletDistance = 0.6f } },
            });
            Wait(() => Sounds("Pistol_Shoot_Audio").Any(s => Vector3.Distance(s.transform.position, gun) < 0.01f), "the opponent's copy fires with its sound");
            Other.Emit("player_grenade", new { spawnPos = new { posX = gun.x, posY = gun.y }, angle = 0f, throwForce = 500f, isFacingRight = false });
            Wait(() => Find("_grenade") != null, "the opponent's grenade flies");
            Other.Emit("player_weapon_change");
            // After the change the copy holds weapon W1.
            Wait(() => Opponent.OpponentWeaponActor.currentWeaponData.Id == "W1", "the opponent changes weapon");
            Other.Emit("player_weapon_reload");
            Wait(() => Sounds("Pistol_Reload_Audio").Count == 1, "the opponent reloads");

            // A kill credited to us is published locally, as our own hit would be.
            BulletDamageData kill = new BulletDamageData { ownerId = OurId, opponentId = Other.Id, bodyPart = BodyPart.Body };
            kill.bulletData.BulletStatistic.Damage = 100;
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Publish(ManagerEvents.EmitDamageBullet, kill);
            Wait(() => Opponent.GetComponent<Animator>().LastTrigger == "Dead", "the opponent dies");
            // Respawn with character 101, then PlaceOther shows the copy still follows moves and
            // faces left.
            Other.Emit("player_respawn", new { character = 101 });
            Wait(() => Opponent.GetComponent<Animator>().LastTrigger == "Respawn", "the opponent respawns");
            PlaceOther(Position.x + 5f);
            Assert.Equal(-1f, Opponent.CharacterManager.CharacterBody.localScale.x);

            // Leaving disconnects the socket; the copy must then disappear.
            Other.Dispose();
            Wait(() => Find("Opponent:" + Other.Id) == null, "the leaver is removed");
        }

        [Fact]
        public void Leaderboard_AKillUpdatesAndRebuildsTheTable()
        {
            Other = new OtherPlayer(Server.Url);
            EnterBattle();
            // The other player joined first, so its nickname is already in the table.
            Assert.Contains(All("Nickname_Txt"), t => t.GetComponent<Text>().text == Other.Nickname);

            OtherShootsUs(100);
            // Its Score_Txt sibling must read 1 after the kill.
            Wait(() => All("Nickname_Txt").Any(t => t.GetComponent<Text>().text == Other.Nickname && t.transform.parent.Find("Score_Txt").GetComponent<Text>().text == "1"), "the killer's score rises");
        }

        [Fact]
        public void InfoKillFeedAndBonus_ShowAndHide()
        {
            EnterBattle();
            Other = new OtherPlayer(Server.Url);
            // The joiner's name appears in the first Text of InfoMessage.
            Wait(() => Find("InfoMessage").GetComponentsInChildren<Text>()[0].text == Other.Nickname + " joined the battle", "the info banner shows");

            BulletDamageData kill = new BulletDamageData { ownerId = OurId, opponentId = Other.Id, bodyPart = BodyPart.Body };
            kill.bulletData.BulletStatistic.Damage = 100;
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Publish(ManagerEvents.EmitDamageBullet, kill);

            // The kill feed names us as killer and the other as victim, and the bonus reads +1
            // Kill.
            Wait(() => Find("KillFeed").GetComponentsInChildren<Text>()[0].text == Data.nickname + " killed " + Other.Nickname, "the kill feed shows");
            Wait(() => Find("BonusMessage").GetComponentsInChildren<Text>()[0].text == "+1 Kill", "the bonus shows");
            Assert.Equal("Show", Find("KillFeedAnimator").GetComponent<Animator>().LastTrigger);
            Assert.Equal("Dead", Opponent.GetComponent<Animator>().LastTrigger);
            // The kill feed later receives the Hide trigger.
            Wait(() => Find("KillFeedAnimator").GetComponent<Animator>().LastTrigger == "Hide", "the banner hides");
        }

        [Fact]
        public void Camera_FollowsWithTheFacingOffsetAndShakesByTheWeapon()
        {
            EnterBattle();
            Transform cam = Camera.main.transform;
            List<float> shakes = new List<float>();
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.CamShake, args => shakes.Add((float)args[0]));

            Face(true);
            // The camera must lead our player by more than 2.9 on the facing side while staying
            // within 0.05 in y.
            Wait(() => cam.position.x - Position.x > 2.9f && Mathf.Abs(cam.position.y - Position.y) < 0.05f, "the camera leads to the right");
            Face(false);
            Wait(() => cam.position.x - Position.x < -2.9f, "the camera leads to the left");
            Press("mouse 0");

            // One shot gives exactly one shake, of the weapon's ScreenShakePower.
            Assert.Equal(new[] { Weapon.WeaponStatistic.ScreenShakePower }, shakes);
        }

        [Fact]
        public void Sounds_SoundObjPlaysAndRemovesItself()
        {
            EnterBattle();

            Press("mouse 0");
            GameObject shot = Sounds(Weapon.WeaponType + "_Shoot_Audio").Single();
            float played = Time.time;
            Wait(() => shot == null, "the sound object removes itself");

            // The shot's sound object removes itself 1.4 after playing, within 0.05.
            Assert.InRange(Time.time - played, 1.4f - 0.05f, 1.4f + 0.05f);
        }
    }
}
