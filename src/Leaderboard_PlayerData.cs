using UnityEngine;

//
// Leaderboard_PlayerData class
//
// This is a representation of a leaderboard entry in the leaderboard list that is getting updated every X amount of time on the backend.
//
public class Leaderboard_PlayerData {
    public string nickname { get; set; }
    public int score { get; set; }
}
/// <summary>
/// Pairs a user id with a leaderboard entry. The entry is created up front, so it is never null on
/// a new instance.
/// </summary>
public class ExportScoreData {
    public ExportScoreData() { }

    public string userId { get; set; }
    public Leaderboard_PlayerData leaderboardPlayerData = new Leaderboard_PlayerData();
}
