/*
 * Drives the game's socket layer end to end against a node server that ServerFixture starts once
 * for the whole class. Each test calls Build to put a SocketIOController, SocketManager and
 * disabled managers on one GameObject, adds the Emit and On actors it needs, and then calls
 * Connect. Requests go in by publishing an Emit event from a manager's MonoBehaviorHelper
 * instance. Results come back as SocketManager publications, which Build queues per event and Next
 * dequeues while stepping frames. Build must run before Connect, and every wait fails the test
 * after Timeout seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnitySocketIO;
using Xunit;
using PlainClient = SocketIOClient.SocketIO;

namespace Game.Tests
{
    /// <summary>
    /// The project's SocketManager and its Emit*/On* actors against the stand-in server. The managers
    /// the Emit actors subscribe to are present but disabled, so their own reactions (which need the
    /// rest of the scenes) stay out; the results are read from what SocketManager publishes.
    /// </summary>
    public sealed class SocketTests : EngineTest, IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Seconds of wall-clock time, not frames, that Next and the other-player waits allow
        /// before the test fails.
        /// </summary>
        private const double Timeout = 15;

        private readonly ServerFixture _server;
        /// <summary>
        /// One FIFO queue per ManagerEvents value, filled by the subscriptions made in Build, so
        /// repeated publications of one event are read back oldest first.
        /// </summary>
        private readonly Dictionary<ManagerEvents, Queue<object[]>> _published = new Dictionary<ManagerEvents, Queue<object[]>>();
        private GameObject _socketObject;
        private SocketManager _manager;

        public SocketTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void EmailAccountsSignUpSignInAndRejectAWrongPassword()
        {
            Build(_server.Url);
            _socketObject.AddComponent<EmitSignupWithEmail>();
            _socketObject.AddComponent<EmitSigninWithEmail>();
            Connect();
            // A Guid makes the address unique, so this sign-up never reuses an address from
            // another test on the shared server process.
            string email = Guid.NewGuid().ToString("N") + "@test.example";

            Login(ManagerEvents.EmitSignupWithEmail, new UserEmailInfo { email = email, password = "secret", gender = UserGender.Female });
            UserData signedUp = (UserData)Next(ManagerEvents.SignupWithEmailSuccess)[0];
            Login(ManagerEvents.EmitSigninWithEmail, new UserEmailInfo { email = email, password = "secret" });
            UserData signedIn = (UserData)Next(ManagerEvents.SigninWithEmailSuccess)[0];
            Login(ManagerEvents.EmitSigninWithEmail, new UserEmailInfo { email = email, password = "wrong" });
            // The wrong password comes back as an error event whose first argument is the
            // ResponseCode checked below.
            object[] error = Next(ManagerEvents.SigninWithEmailError);

            Assert.NotNull(signedUp.userId);
            Assert.Equal(signedUp.userId, signedIn.userId);
            Assert.Equal(ResponseCode.Invalid_Password, error[0]);
        }

        [Fact]
        public void ALinkedCustomIdSignsInToTheSameAccountOnTheNextConnection_UntilItIsUnlinked()
        {
            Build(_server.Url);
            _socketObject.AddComponent<EmitSigninWithCustomId>();
            _socketObject.AddComponent<EmitLinkCustomId>();
            _socketObject.AddComponent<EmitUnlinkCustomId>();
            Connect();

            // The userId of this guest account is what the silent sign-in after reconnecting must
            // return.
            string guest = SignInAsGuest();
            Login(ManagerEvents.EmitLinkCustomId, new UserCustomIdInfo { CustomId = Guid.NewGuid().ToString() });
            // linked[0] is the UserCustomIdInfo the server linked, and linked[1] is the provider;
            // both are reused below.
            object[] linked = Next(ManagerEvents.LinkCustomIdSuccess);
            // Reconnecting shows the link outlives the connection; Next waits for OnConnected so
            // the following sign-in goes out only on the new connection.
            _manager.RequestDisconnect();
            _manager.RequestConnect();
            Next(ManagerEvents.OnConnected);
            Login(ManagerEvents.EmitSigninWithCustomId, (UserCustomIdInfo)linked[0]);
            UserData silent = (UserData)Next(ManagerEvents.SigninWithCustomIdSuccess)[0];
            Login(ManagerEvents.EmitUnlinkCustomId, null);
            Next(ManagerEvents.UnlinkCustomIdSuccess);
            // Once the id is unlinked, the same custom id signs in to a different account, which
            // the last assertion checks.
            Login(ManagerEvents.EmitSigninWithCustomId, (UserCustomIdInfo)linked[0]);
            UserData unlinked = (UserData)Next(ManagerEvents.SigninWithCustomIdSuccess)[0];

            Assert.Equal(UserDeviceLinkProvider.CustomId, linked[1]);
            Assert.Equal(guest, silent.userId);
            Assert.NotEqual(guest, unlinked.userId);
        }

        [Fact]
        public void ANicknameIsAcceptedOnceAndThenTaken()
        {
            Build(_server.Url);
            _socketObject.AddComponent<EmitSigninWithCustomId>();
            _socketObject.AddComponent<EmitCreateNickname>();
            Connect();
            // The prefix plus the first 10 hex digits of a Guid gives an 11-character name unique
            // to this run.
            string nickname = "n" + Guid.NewGuid().ToString("N").Substring(0, 10);

            SignInAsGuest();
            Login(ManagerEvents.EmitCreateNickname, nickname);
            object[] accepted = Next(ManagerEvents.CreateNicknameSuccess);
            // A second guest sign-in switches to a new account, so the repeated request comes from
            // another user and meets the name already taken.
            SignInAsGuest();
            Login(ManagerEvents.EmitCreateNickname, nickname);
            object[] taken = Next(ManagerEvents.CreateNicknameError);

            Assert.Equal(nickname, accepted[0]);
            Assert.Equal(ResponseCode.AlreadyExist_Nickname, taken[0]);
        }

        [Fact]
        public async Task ASecondPlayerJoinsMovesIsShotDeadAndHearsTheChat()
        {
            Build(_server.Url);
            _socketObject.AddComponent<EmitSigninWithCustomId>();
            _socketObject.AddComponent<EmitGetGameStatus>();
            _socketObject.AddComponent<EmitBattleJoin>();
            _socketObject.AddComponent<EmitDamageBullet>();
            EmitBattleChat chat = _socketObject.AddComponent<EmitBattleChat>();
            _socketObject.AddComponent<OnOpponentJoined>();
            _socketObject.AddComponent<OnOpponentController>();
            _socketObject.AddComponent<OnBulletDamage>();
            _socketObject.AddComponent<OnBulletDead>();
            _socketObject.AddComponent<OnBattleChat>();
            Connect();

            string ours = SignInAsGuest();
            // Our side asks for the game status before joining, and the other player below does
            // the same, game_status then battle_join.
            MonoBehaviorHelper<GameSceneManager>.Instance.Publish(ManagerEvents.EmitGetGameStatus);
            Next(ManagerEvents.GetGameStatusSuccess);
            MonoBehaviorHelper<BattleManager>.Instance.Publish(ManagerEvents.EmitBattleJoin, new JoinBattleData { character = Character.JEFF });
            Next(ManagerEvents.BattleJoinSuccess);

            using PlainClient other = new PlainClient(_server.Url);
            // Holds the raw JSON of the first argument, per event name, keeping only the latest.
            // It is written from the client's callbacks, hence the concurrent dictionary.
            ConcurrentDictionary<string, string> received = new ConcurrentDictionary<string, string>();
            other.OnAny((name, response) => received[name] = response.GetValue(0).GetRawText());
            await other.ConnectAsync();
            // The plain client needs no engine frames, so a spin wait is enough here, unlike the
            // RunUntil waits.
            Assert.True(SpinWait.SpinUntil(() => other.Connected, TimeSpan.FromSeconds(Timeout)), "the other player did not connect");
            await other.EmitAsync("signin_with_customId", new { CustomId = Guid.NewGuid().ToString() });
            // RunUntil keeps stepping frames while waiting, so our SocketManager goes on
            // processing its own socket traffic.
            Assert.True(RunUntil(() => received.ContainsKey("signin_with_customId_result"), Timeout), "the other player was not signed in");
            // The result has the shape { data: { userId } }. theirs is the id expected later in
            // the join, move and damage events.
            string theirs = JsonDocument.Parse(received["signin_with_customId_result"]).RootElement.GetProperty("data").GetProperty("userId").GetString();
            await other.EmitAsync("game_status");
            await other.EmitAsync("battle_join", new { character = 102 });
            ExportPlayerJoined joined = (ExportPlayerJoined)Next(ManagerEvents.OnOpponentJoined)[0];
            await other.EmitAsync("player_controller", new { posX = 2.5, posY = 1.5, isMoving = true, facingRight = false, weaponAngle = 10, headAngle = 5 });
            ControllerExportData moved = (ControllerExportData)Next(ManagerEvents.OnOpponentController)[0];

            BulletDamageData shot = new BulletDamageData { ownerId = ours, opponentId = theirs, bodyPart = BodyPart.Body };
            // At 60 damage a hit, the first shot leaves the 40 health asserted below, which
            // implies a start of 100. Publishing the same shot again produces a dead event
            // instead.
            shot.bulletData.BulletStatistic.Damage = 60;
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Publish(ManagerEvents.EmitDamageBullet, shot);
            ExportBulletDamageData damage = (ExportBulletDamageData)Next(ManagerEvents.OnBulletDamage)[0];
            MonoBehaviorHelper<BattlePrefabsManager>.Instance.Publish(ManagerEvents.EmitDamageBullet, shot);
            ExportBulletDeadData dead = (ExportBulletDeadData)Next(ManagerEvents.OnBulletDead)[0];
            // Emit is called on the actor directly rather than through a manager publication.
            chat.Emit(new object[] { "hello there" });
            Assert.True(RunUntil(() => received.ContainsKey("battle_chat"), Timeout), "battle_chat did not reach the other player");
            await other.EmitAsync("battle_chat", "hi back");
            string answer = (string)Next(ManagerEvents.OnBattleChat)[0];

            Assert.Equal(theirs, joined.playerId);
            Assert.Equal(theirs, moved.playerId);
            Assert.Equal(2.5f, moved.posX);
            Assert.Equal(new[] { ours, theirs, theirs }, new[] { damage.ownerId, damage.opponentId, damage.playerId });
            Assert.Equal(40f, damage.opponentHealth);
            Assert.Equal(new[] { ours, theirs }, new[] { dead.ownerId, dead.opponentId });
            // The server prefixes chat text with a sender, so only the part ending in ': hello
            // there' is checked.
            Assert.EndsWith(": hello there", JsonDocument.Parse(received["battle_chat"]).RootElement.GetProperty("data").GetString());
            Assert.EndsWith(": hi back", answer);
        }

        [Fact]
        public void AConnectionToAClosedPortIsReportedAsDisconnected()
        {
            // Binding port 0 lets the OS pick a free port. Stopping the listener at once leaves a
            // port number with nothing listening on it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Build("http://127.0.0.1:" + closedPort);
            // One frame starts the components, as in Connect, but here OnDisconnected is awaited
            // instead of OnConnected.
            Frames(1);
            _manager.RequestConnect();
            Next(ManagerEvents.OnDisconnected);

            Assert.Equal(SocketConnectionStatus.Disconnected, _manager.CurrentConnectionStatus);
        }

        /// <summary>
        /// The socket object, not yet started: the controller pointed at url, SocketManager, and the
        /// disabled managers the Emit actors subscribe to. Every event SocketManager publishes is recorded.
        /// </summary>
        private void Build(string url)
        {
            _socketObject = new GameObject("Socket");
            SocketIOController controller = _socketObject.AddComponent<SocketIOController>();
            controller.url = url;
            _manager = _socketObject.AddComponent<SocketManager>();
            _manager.socket = controller;
            _socketObject.AddComponent<LoginSceneManager>().enabled = false;
            _socketObject.AddComponent<GameSceneManager>().enabled = false;
            _socketObject.AddComponent<BattleManager>().enabled = false;
            _socketObject.AddComponent<BattlePrefabsManager>().enabled = false;

            // Every enum value gets a subscription, so any publication is captured even if no test
            // reads it; each lambda closes over its own queue.
            foreach (ManagerEvents managerEvent in Enum.GetValues(typeof(ManagerEvents)))
            {
                Queue<object[]> queue = new Queue<object[]>();
                _published[managerEvent] = queue;
                _manager.Subscribe(managerEvent, args => queue.Enqueue(args));
            }
        }

        /// <summary>
        /// Starts the socket object and its actors (SocketManager registers the On* actors), then connects.
        /// </summary>
        private void Connect()
        {
            // One frame lets the components run their start-up before RequestConnect is called.
            Frames(1);
            _manager.RequestConnect();
            Next(ManagerEvents.OnConnected);
        }

        /// <summary>
        /// Signs in with a fresh custom id, which makes a new guest account; returns its userId.
        /// </summary>
        private string SignInAsGuest()
        {
            Login(ManagerEvents.EmitSigninWithCustomId, new UserCustomIdInfo { CustomId = Guid.NewGuid().ToString() });
            return ((UserData)Next(ManagerEvents.SigninWithCustomIdSuccess)[0]).userId;
        }

        /// <summary>
        /// Publishes through the LoginSceneManager instance. The tests use it for sign-up and
        /// sign-in, and also for the link, unlink and nickname requests.
        /// </summary>
        private static void Login(ManagerEvents emit, object payload)
        {
            MonoBehaviorHelper<LoginSceneManager>.Instance.Publish(emit, payload);
        }

        /// <summary>
        /// The arguments of the next publication of the event, running frames until it comes.
        /// </summary>
        private object[] Next(ManagerEvents managerEvent)
        {
            Queue<object[]> queue = _published[managerEvent];
            // Fails with the event name if nothing arrives within Timeout seconds. Otherwise it
            // removes and returns the oldest queued publication.
            Assert.True(RunUntil(() => queue.Count > 0, Timeout), managerEvent + " was not published");
            return queue.Dequeue();
        }
    }
}
