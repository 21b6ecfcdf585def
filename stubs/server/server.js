// Plain stand-in for the game server: Socket.IO on 127.0.0.1, everything kept in memory.
"use strict";

const crypto = require("crypto");
const fs = require("fs");
const http = require("http");
const path = require("path");
const { Server } = require("socket.io");

// ResponseCode (src/TelneMex/BattleMedal/GameEnums.cs)
const CODE = {
    Success: 400,
    BadParameter: 401,
    Error: 402,
    User_NotSet: 403,
    User_NotFound: 404,
    Already_ExistUser: 405,
    Invalid_Password: 406,
    AlreadyExist_Nickname: 409,
    NotAllowed_Nickname: 410,
    Amount_NoMoreLeft: 412,
    Character_Unkown: 413,
};
const AUTH = { Facebook: 0, Email: 1, Guest: 2 };
const LINK = { None: 0, AndroidId: 1, IosId: 2, CustomId: 3 };
const WEAPON_PISTOL = 1;
const BODY_PART_HEAD = 50;
const HEAD_MULTIPLIER = 1.5;
const CHARACTERS = [101, 102, 103, 104, 105, 106];
const MIN_DATE = "0001-01-01T00:00:00";

const MAX_HEALTH = 100;
const START_GRENADES = 3;
const DEFAULT_TITLE = "Rookie";
const ROOM = "battle";

// The battle map's ground has its top at y = 0 and spans x -20..20.
const SPAWN_XS = [-6, -3, 0, 3, 6];
const SPAWN_Y = 1.5;

// ---- content ids, read from src/Data ----

const dataDir = path.join(__dirname, "..", "..", "src", "Data");
const readJson = (name) => JSON.parse(fs.readFileSync(path.join(dataDir, name), "utf8"));

const weapons = readJson("weapons.json");
const costumes = readJson("costumes.json");
const grenadeDamage = Number(readJson("grenade.json").Damage);

const pistolIds = weapons.filter((w) => w.WeaponType === WEAPON_PISTOL).map((w) => w.Id);
const primaryIds = weapons.filter((w) => w.WeaponType !== WEAPON_PISTOL).map((w) => w.Id);
if (pistolIds.length === 0 || primaryIds.length === 0) {
    throw new Error("weapons.json needs at least one Pistol and one other weapon");
}
const firstCostumeId = (part) => (costumes[part] && costumes[part].length ? costumes[part][0].Id : null);
const costumeIds = {
    head: firstCostumeId("Head"),
    body: firstCostumeId("Body"),
    leg: firstCostumeId("Leg"),
    backpack: firstCostumeId("Backpack"),
};

// ---- in-memory state ----

const accounts = new Map();       // userId -> account
const signedIn = new Map();       // socket.id -> userId
const players = new Map();        // userId -> { data: PlayerData, socketId }
const leaderboard = new Map();    // userId -> { nickname, score }
let nextPrimary = 0;              // primary weapons are handed out in turn

const DEVICE_KINDS = {
    androidId: { field: "AndroidDeviceId", list: "androidIds", link: LINK.AndroidId, info: "AndroidDeviceInfo" },
    iosId: { field: "IosDeviceId", list: "iosIds", link: LINK.IosId, info: "IosDeviceInfo" },
    customId: { field: "CustomId", list: "customIds", link: LINK.CustomId, info: "CustomDeviceInfo" },
};

function newUserId() {
    return crypto.randomBytes(12).toString("hex");
}

function createAccount(authProvider, fields) {
    const now = new Date().toISOString();
    const account = Object.assign({
        userId: newUserId(),
        authProvider: authProvider,
        email: null,
        password: null,
        gender: 0,
        nickname: null,
        currentTitle: DEFAULT_TITLE,
        androidIds: [],
        iosIds: [],
        customIds: [],
        deviceInfo: { androidId: {}, iosId: {}, customId: {} },   // last linked info object of each kind
        deviceLinkProvider: LINK.None,
        createdTime: now,
        lastLoginTime: now,
    }, fields);
    accounts.set(account.userId, account);
    return account;
}

function findAccount(test) {
    for (const account of accounts.values()) {
        if (test(account)) {
            return account;
        }
    }
    return null;
}

// UserData (UserData.cs / UserCombinedInfo.cs). The password is never sent back.
function userData(account) {
    const info = account.deviceInfo;
    return {
        userId: account.userId,
        userInfo: {
            AccountInfo: {
                CreatedTime: account.createdTime,
                LastLoginTime: account.lastLoginTime,
                AuthProvider: account.authProvider,
                DeviceLinkProvider: account.deviceLinkProvider,
                EmailInfo: { email: account.email, password: null, gender: account.gender },
                FacebookInfo: { FacebookId: null, FacebookName: null },
                AndroidDeviceInfo: { AndroidDeviceId: info.androidId.AndroidDeviceId ?? null, PushToken: info.androidId.PushToken ?? null },
                IosDeviceInfo: { IosDeviceId: info.iosId.IosDeviceId ?? null, PushToken: info.iosId.PushToken ?? null },
                CustomDeviceInfo: { CustomId: info.customId.CustomId ?? null },
            },
            Profile: {
                Titles: [],
                Statistics: [],
                UnlockedAchievements: [],
                CharacterList: [],
                AllTags: [],
                AllRegistrations: [],
                IsBanned: false,
                BannedUntil: MIN_DATE,
                Nickname: account.nickname,
                Language: null,
                CurrentTitle: account.currentTitle,
            },
            Inventory: { Currencies: {}, Items: [], Weapons: [] },
            Preferences: { PushEnabled: false, VibrationEnabled: false },
        },
    };
}

// ---- battle helpers ----

function spawnPosition() {
    const x = SPAWN_XS[Math.floor(Math.random() * SPAWN_XS.length)];
    return { posX: x, posY: SPAWN_Y, isMoving: false, facingRight: true, weaponAngle: 0, headAngle: 0 };
}

// CharacterResult (UserCombinedInfo.cs)
function characterResult(characterId, primaryId, secondaryId) {
    return {
        CharacterId: characterId,
        CostumeData: {
            HeadId: costumeIds.head,
            BodyId: costumeIds.body,
            LegId: costumeIds.leg,
            BackpackId: costumeIds.backpack,
            haveMouth: false,
            MouthId: null,
        },
        PrimaryWeaponId: primaryId,
        SecondaryWeaponId: secondaryId,
        CharacterLevel: 0,
        CharacterExp: 0,
        CharacterStatistics: { Kill: 0, Assists: 0, Death: 0, Headshots: 0, TotalDamage: 0, TotalDefence: 0, LongestLife: MIN_DATE },
        Inventory: [],
        Costume: {
            Head_CostumeId: costumeIds.head,
            Body_CostumeId: costumeIds.body,
            ArmR_CostumeId: costumeIds.body,
            ArmL_CostumeId: costumeIds.body,
            Second_ArmL_CostumeId: costumeIds.body,
            LegR_CostumeId: costumeIds.leg,
            LegL_CostumeId: costumeIds.leg,
            Backpack_CostumeId: costumeIds.backpack,
        },
    };
}

// PlayerData (GameStatus.cs) for a fresh life.
function newPlayerData(account, characterId) {
    const primaryId = primaryIds[nextPrimary++ % primaryIds.length];
    return {
        nickname: account.nickname,
        currentTitle: account.currentTitle,
        isPrimaryWeapon: true,
        health: MAX_HEALTH,
        isDead: false,
        grenadeAmount: START_GRENADES,
        abilityAmount: 0,
        kill: 0,
        gold: 0,
        exp: 0,
        character: characterResult(characterId, primaryId, pistolIds[0]),
        controllerData: spawnPosition(),
    };
}

function nameOf(userId) {
    const player = players.get(userId);
    return (player && player.data.nickname) || "???";
}

// ---- server ----

function parseArgs(argv) {
    let port = process.env.PORT ? Number(process.env.PORT) : 3000;
    for (let i = 0; i < argv.length; i++) {
        if (argv[i] === "--port" && i + 1 < argv.length) {
            port = Number(argv[++i]);
        }
    }
    if (!Number.isInteger(port) || port < 0 || port > 65535) {
        throw new Error("bad port: " + port);
    }
    return { port };
}

const httpServer = http.createServer();
const io = new Server(httpServer);

const isObject = (value) => value !== null && typeof value === "object" && !Array.isArray(value);
const isNumber = (value) => typeof value === "number" && Number.isFinite(value);

io.on("connection", (socket) => {
    const userId = () => signedIn.get(socket.id) || null;
    const account = () => accounts.get(userId()) || null;
    // The battle entry of this socket's user, only when this socket is the one that joined.
    const joined = () => {
        const player = players.get(userId());
        return player && player.socketId === socket.id ? player : null;
    };

    const reply = (event, code, data) => {
        socket.emit(event + "_result", data === undefined ? { code } : { code, data });
    };
    const toOthers = (event, data) => socket.to(ROOM).emit(event, { code: CODE.Success, data });
    const toRoom = (event, data) => io.to(ROOM).emit(event, { code: CODE.Success, data });

    // Registers a handler that logs one line per received event and never lets a bad payload crash the server.
    const on = (event, handler) => {
        socket.on(event, (arg) => {
            try {
                handler(arg);
                console.log(event + " " + (userId() || "-"));
            } catch (err) {
                console.log(event + " " + (userId() || "-") + " failed: " + err.message);
                reply(event, CODE.Error);
            }
        });
    };

    // Takes this socket's user out of the battle (battle_leave, signing in as someone else, disconnect).
    const leaveBattle = () => {
        const id = userId();
        if (joined()) {
            players.delete(id);
            toRoom("opponent_leaved", id);
        }
    };

    const signIn = (event, acc) => {
        if (userId() !== acc.userId) {
            leaveBattle();
        }
        acc.lastLoginTime = new Date().toISOString();
        signedIn.set(socket.id, acc.userId);
        reply(event, CODE.Success, userData(acc));
    };

    // ---- accounts ----

    const emailOf = (info) => (isObject(info) && typeof info.email === "string" ? info.email.trim().toLowerCase() : "");

    on("signup_with_email", (info) => {
        const email = emailOf(info);
        if (!email || typeof info.password !== "string" || info.password === "") {
            return reply("signup_with_email", CODE.BadParameter);
        }
        if (findAccount((a) => a.email === email)) {
            return reply("signup_with_email", CODE.Already_ExistUser);
        }
        const gender = [0, 1, 2].includes(info.gender) ? info.gender : 0;
        signIn("signup_with_email", createAccount(AUTH.Email, { email, password: info.password, gender }));
    });

    on("signin_with_email", (info) => {
        const email = emailOf(info);
        if (!email || typeof info.password !== "string") {
            return reply("signin_with_email", CODE.BadParameter);
        }
        const acc = findAccount((a) => a.email === email);
        if (!acc) {
            return reply("signin_with_email", CODE.User_NotFound);
        }
        if (acc.password !== info.password) {
            return reply("signin_with_email", CODE.Invalid_Password);
        }
        signIn("signin_with_email", acc);
    });

    for (const [suffix, kind] of Object.entries(DEVICE_KINDS)) {
        const deviceId = (info) => (isObject(info) && typeof info[kind.field] === "string" ? info[kind.field] : null);

        // Signs in to the account linked to the id; an unknown id gets a new guest account linked to it.
        on("signin_with_" + suffix, (info) => {
            const id = deviceId(info);
            if (id === null) {
                return reply("signin_with_" + suffix, CODE.BadParameter);
            }
            let acc = findAccount((a) => a[kind.list].includes(id));
            if (!acc) {
                acc = createAccount(AUTH.Guest, { [kind.list]: [id], deviceLinkProvider: kind.link });
                acc.deviceInfo[suffix] = info;
            }
            signIn("signin_with_" + suffix, acc);
        });

        // Links the id to the signed-in account (taking it from any other account) and echoes the info.
        on("link_" + suffix, (info) => {
            const acc = account();
            if (!acc) {
                return reply("link_" + suffix, CODE.User_NotSet);
            }
            const id = deviceId(info);
            if (id === null) {
                return reply("link_" + suffix, CODE.BadParameter);
            }
            for (const other of accounts.values()) {
                other[kind.list] = other[kind.list].filter((x) => x !== id);
            }
            acc[kind.list].push(id);
            acc.deviceInfo[suffix] = info;
            acc.deviceLinkProvider = kind.link;
            reply("link_" + suffix, CODE.Success, info);
        });

        on("unlink_" + suffix, () => {
            const acc = account();
            if (!acc) {
                return reply("unlink_" + suffix, CODE.User_NotSet);
            }
            acc[kind.list] = [];
            acc.deviceInfo[suffix] = {};
            if (acc.deviceLinkProvider === kind.link) {
                const left = Object.values(DEVICE_KINDS).find((k) => acc[k.list].length > 0);
                acc.deviceLinkProvider = left ? left.link : LINK.None;
            }
            reply("unlink_" + suffix, CODE.Success);
        });
    }

    on("create_nickname", (name) => {
        const acc = account();
        if (!acc) {
            return reply("create_nickname", CODE.User_NotSet);
        }
        if (typeof name !== "string") {
            return reply("create_nickname", CODE.BadParameter);
        }
        if (name.trim() === "") {
            return reply("create_nickname", CODE.NotAllowed_Nickname);
        }
        if (findAccount((a) => a !== acc && a.nickname === name)) {
            return reply("create_nickname", CODE.AlreadyExist_Nickname);
        }
        acc.nickname = name;
        if (leaderboard.has(acc.userId)) {
            leaderboard.get(acc.userId).nickname = name;
        }
        reply("create_nickname", CODE.Success, name);
    });

    // ---- battle ----

    on("game_status", () => {
        if (!account()) {
            return reply("game_status", CODE.User_NotSet);
        }
        const playersInBattle = {};
        for (const [id, player] of players) {
            playersInBattle[id] = player.data;
        }
        reply("game_status", CODE.Success, {
            playersInBattle,
            dailyLeaderboard: Object.fromEntries(leaderboard),
        });
        socket.join(ROOM);
    });

    on("battle_join", (join) => {
        const acc = account();
        if (!acc) {
            return reply("battle_join", CODE.User_NotSet);
        }
        socket.join(ROOM);
        const existing = players.get(acc.userId);
        if (existing) {
            // Already in battle (this socket or an earlier one of the same account): take it over, announce nothing new.
            existing.socketId = socket.id;
            return reply("battle_join", CODE.Success, existing.data);
        }
        const characterId = isObject(join) && CHARACTERS.includes(join.character) ? join.character : CHARACTERS[0];
        const data = newPlayerData(acc, characterId);
        players.set(acc.userId, { data, socketId: socket.id });
        reply("battle_join", CODE.Success, data);

        if (!leaderboard.has(acc.userId)) {
            leaderboard.set(acc.userId, { nickname: acc.nickname, score: 0 });
        }
        toOthers("updateDailyLeaderboard", { userId: acc.userId, leaderboardPlayerData: leaderboard.get(acc.userId) });
        toOthers("opponent_joined", { playerId: acc.userId, player: data });
        toOthers("info_message", (acc.nickname || "A player") + " joined the battle");
    });

    on("battle_leave", () => {
        if (!joined()) {
            return reply("battle_leave", CODE.User_NotSet);
        }
        socket.leave(ROOM);
        reply("battle_leave", CODE.Success);
        leaveBattle();
    });

    on("player_controller", (controller) => {
        const player = joined();
        if (!player || !isObject(controller)) {
            return;
        }
        const old = player.data.controllerData;
        player.data.controllerData = {
            posX: isNumber(controller.posX) ? controller.posX : old.posX,
            posY: isNumber(controller.posY) ? controller.posY : old.posY,
            isMoving: controller.isMoving === true,
            facingRight: controller.facingRight === true,
            weaponAngle: isNumber(controller.weaponAngle) ? controller.weaponAngle : 0,
            headAngle: isNumber(controller.headAngle) ? controller.headAngle : 0,
        };
        toOthers("opponent_controller", Object.assign({}, player.data.controllerData, { playerId: userId() }));
    });

    on("player_jump", () => {
        if (joined()) {
            toOthers("opponent_jump", userId());
        }
    });

    on("player_shoot", (shoot) => {
        // The receivers need bulletData, bullets[*].spawnPos and shellSpawnPos.
        const valid = isObject(shoot) && isObject(shoot.bulletData) && isObject(shoot.shellSpawnPos) &&
            Array.isArray(shoot.bullets) && shoot.bullets.every((b) => isObject(b) && isObject(b.spawnPos));
        if (joined() && valid) {
            toOthers("opponent_shoot", Object.assign({}, shoot, { playerId: userId() }));
        }
    });

    on("player_grenade", (grenade) => {
        const player = joined();
        if (!player || !isObject(grenade)) {
            return;
        }
        if (player.data.grenadeAmount <= 0) {
            return reply("player_grenade", CODE.Amount_NoMoreLeft);
        }
        player.data.grenadeAmount--;
        toOthers("opponent_grenade", Object.assign({}, grenade, { ownerId: userId() }));
    });

    on("player_weapon_change", () => {
        const player = joined();
        if (!player) {
            return reply("player_weapon_change", CODE.User_NotSet);
        }
        player.data.isPrimaryWeapon = !player.data.isPrimaryWeapon;
        reply("player_weapon_change", CODE.Success, player.data.isPrimaryWeapon);
        toOthers("opponent_weapon_changed", { playerId: userId(), isPrimaryWeapon: player.data.isPrimaryWeapon });
    });

    on("player_weapon_reload", () => {
        if (!joined()) {
            return reply("player_weapon_reload", CODE.User_NotSet);
        }
        reply("player_weapon_reload", CODE.Success);
        toOthers("opponent_weapon_reload", userId());
    });

    on("player_respawn", (respawn) => {
        const player = joined();
        if (!player) {
            return reply("player_respawn", CODE.User_NotSet);
        }
        if (!isObject(respawn) || !CHARACTERS.includes(respawn.character)) {
            return reply("player_respawn", CODE.Character_Unkown);
        }
        const data = player.data;
        data.nickname = account().nickname;
        data.isPrimaryWeapon = true;
        data.health = MAX_HEALTH;
        data.isDead = false;
        data.grenadeAmount = START_GRENADES;
        data.character.CharacterId = respawn.character;
        data.controllerData = spawnPosition();
        reply("player_respawn", CODE.Success, data);
        toOthers("opponent_respawn", { playerId: userId(), playerData: data });
    });

    // Kill bookkeeping after a bullet_dead / grenade_dead: score, leaderboard, kill feed, bonus message.
    const creditKill = (killerId, victimId) => {
        const killer = killerId !== victimId ? players.get(killerId) : null;
        if (!killer) {
            toRoom("kill_feed", nameOf(victimId) + " died");
            return;
        }
        killer.data.kill++;
        if (!leaderboard.has(killerId)) {
            leaderboard.set(killerId, { nickname: killer.data.nickname, score: 0 });
        }
        leaderboard.get(killerId).score++;
        toRoom("updateDailyLeaderboard", { userId: killerId, leaderboardPlayerData: leaderboard.get(killerId) });
        toRoom("kill_feed", nameOf(killerId) + " killed " + nameOf(victimId));
        io.to(killer.socketId).emit("bonus_message", { code: CODE.Success, data: "+1 Kill" });
    };

    // Bullet damage is the sent BulletStatistic.Damage, x1.5 on the head (bodyPart 50).
    on("damage_bullet", (hit) => {
        if (!joined() || !isObject(hit) || hit.ownerId !== userId() || hit.opponentId === hit.ownerId) {
            return;
        }
        const victim = players.get(hit.opponentId);
        const stats = isObject(hit.bulletData) && isObject(hit.bulletData.BulletStatistic) ? hit.bulletData.BulletStatistic : {};
        const damage = (isNumber(stats.Damage) ? stats.Damage : 0) * (hit.bodyPart === BODY_PART_HEAD ? HEAD_MULTIPLIER : 1);
        if (!victim || victim.data.isDead || damage <= 0) {
            return;
        }
        victim.data.health = Math.max(0, victim.data.health - damage);
        if (victim.data.health > 0) {
            toRoom("bullet_damage", Object.assign({}, hit, { opponentHealth: victim.data.health, playerId: hit.opponentId }));
            return;
        }
        victim.data.isDead = true;
        toRoom("bullet_dead", hit);
        creditKill(hit.ownerId, hit.opponentId);
    });

    // Grenade damage is grenade.json's Damage x max(0, wearoff) / 100.
    on("damage_grenade", (hit) => {
        if (!joined() || !isObject(hit) || !isNumber(hit.wearoff)) {
            return;
        }
        const victim = players.get(hit.affectedPlayerId);
        const damage = grenadeDamage * Math.max(0, hit.wearoff) / 100;
        if (!victim || victim.data.isDead || !(damage > 0)) {
            return;
        }
        victim.data.health = Math.max(0, victim.data.health - damage);
        if (victim.data.health > 0) {
            toRoom("grenade_damage", Object.assign({}, hit, { takenDamage: damage, opponentHealth: victim.data.health }));
            return;
        }
        victim.data.isDead = true;
        toRoom("grenade_dead", Object.assign({}, hit, { takenDamage: damage }));
        creditKill(hit.ownerId, hit.affectedPlayerId);
    });

    on("battle_chat", (text) => {
        if (!joined()) {
            return reply("battle_chat", CODE.User_NotSet);
        }
        if (typeof text !== "string") {
            return reply("battle_chat", CODE.BadParameter);
        }
        reply("battle_chat", CODE.Success);
        toOthers("battle_chat", nameOf(userId()) + ": " + text);
    });

    socket.on("disconnect", () => {
        console.log("disconnect " + (userId() || "-"));
        leaveBattle();
        signedIn.delete(socket.id);
    });
});

const { port } = parseArgs(process.argv.slice(2));
httpServer.listen(port, "127.0.0.1", () => {
    console.log("listening on 127.0.0.1:" + httpServer.address().port);
});
