/*
 * Holds a player's name, score and local-player flag, and orders players by score.
 */
using UnityEngine;
using System;

public class PlayerInfo : IComparable<PlayerInfo> {
    public string username;
    public int score;
    public bool isPlayer;

    public PlayerInfo() {}

    public PlayerInfo(string username, int score, bool isPlayer) {
        this.username = username;
        this.score = score;
        this.isPlayer = isPlayer;
    }

    public int CompareTo(PlayerInfo other) {
        // Reversed operands sort higher scores first; a null other throws.
        return other.score.CompareTo(this.score);
    }
}
