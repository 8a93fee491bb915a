/*
 * Shows a ranked list of the top five names and tracks the local player's rank, refreshing once
 * per second. Start sizes a reusable PlayerInfo list to the enemy count plus one, and MyUpdate,
 * which must be called each frame, copies GameManager's players into it by index. It then sorts
 * the list by PlayerInfo's own ordering and writes the result into one Text component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class LeaderboardManager : MonoBehaviour
{

    public Text leaderList;

    /// <summary>
    /// Entries are reused and overwritten on every refresh rather than reallocated.
    /// </summary>
    private List<PlayerInfo> playerList;
    private StringBuilder sb;
    public int playerRank;

    // Use this for initialization
    void Start()
    {
        playerList = new List<PlayerInfo>();
        for (int i = 0; i < GameManager.enemyCount + 1; i++)
        {
            playerList.Add(new PlayerInfo());
        }
        sb = new StringBuilder();
        // Until the first refresh, the rank defaults to last place, the enemy count plus one.
        playerRank = GameManager.enemyCount + 1;
    }

    float updateTime = 1f;

    public void MyUpdate()
    {
        // A leaderboard is only built during play and once there are at least two players.
        if (GameManager.instance.gameState != GameState.InGame || GameManager.instance.allPlayers.Count <= 1)
            return;

        // This countdown limits refreshes to about one per second; at 0.016 s per frame, the 63rd
        // frame drops it to zero or below.
        updateTime -= Time.deltaTime;

        if (updateTime <= 0)
        {
            updateTime = 1f;

            var players = GameManager.instance.allPlayers;

            sb.Remove(0, sb.Length);
            for (int i = 0; i < players.Count; i++)
            {
                // Slot i takes the values of allPlayers[i], so the list must hold at least as many
                // entries as there are players.
                playerList[i].username = players[i].name;
                playerList[i].score = players[i].score;
                if (players[i].IsPlayer())
                {
                    playerList[i].isPlayer = true;
                }
                else
                {
                    playerList[i].isPlayer = false;
                }
            }

            // A player's rank is their index in the sorted list plus one.
            playerList.Sort();

            for (int i = 0; i < 5; i++)
            {

                // The local player's row is wrapped in a rich-text color tag and shows the name
                // without the score.
                if (playerList[i].isPlayer)
                {
                    sb.AppendLine("<color=#DE4D4EFF>" + playerList[i].username + "</color>");
                    playerRank = i + 1;
                }
                else
                {
                    sb.AppendLine(playerList[i].username + " " + playerList[i].score);
                }
            }
            // Entries below the visible five still update the rank, so a player in 8th place
            // reports 8.
            for (int i = 5; i < playerList.Count; i++)
            {
                if (playerList[i].isPlayer)
                {
                    playerRank = i + 1;
                }
            }
            leaderList.text = sb.ToString();
        }
    }
}
