/*
 * Keeps a 100-by-100 grid of cells for collision tests, with one list of ColInfo entries for each
 * integer world coordinate. Start creates the grid and scatters 300 food objects into it. Body
 * parts and dead bodies are then added and removed by position. Each frame GameManager calls
 * CheckPlayerCollisions, which marches a ray from each head to find another player and then tests
 * distances against that player's body parts. It then calls PlayersToStaticCollision, which eats
 * static entries in the cells around each head. Start must run before any other method, because it
 * sets instance and allocates map.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionSystem : MonoBehaviour
{
    /// <summary>
    /// Side length of the grid. Positions are truncated to ints and clamped to 0..99, so cell
    /// indices run from 0 to 9999.
    /// </summary>
    int resolution = 100;

    public static CollisionSystem instance;
    /// <summary>
    /// A flat array of cell lists, where the cell for (x, y) sits at y * resolution + x. For
    /// example, a position of (12.7, 3.2) lands in cell 3 * 100 + 12 = 312.
    /// </summary>
    public List<ColInfo>[] map;

    public GameObject egg1;
    public GameObject egg2;
    public GameObject egg3;
    public GameObject egg4;

    void Start()
    {
        instance = this;

        map = new List<ColInfo>[resolution * resolution];

        for (int i = 0; i < resolution * resolution; i++)
        {
            map[i] = new List<ColInfo>();
        }

        // Random.Range with int arguments excludes its maximum, so food lands on whole coordinates
        // 1..98. Those coordinates index their cell directly, with no clamping needed.
        for (int i = 0; i < 300; i++)
        {
            Vector3 p = new Vector3(Random.Range(1, 99), Random.Range(1, 99));

            GameObject egg;

            // Range(0, 4) yields 0 to 3, so each of the four prefabs is picked with equal chance.
            int r = Random.Range(0, 4);
            if (r == 0) egg = egg1;
            else if (r == 1) egg = egg2;
            else if (r == 2) egg = egg3;
            else egg = egg4;
            GameObject go = Instantiate(egg, p, Quaternion.identity);

            ColInfo col = new ColInfo(0.5f, go);

            map[((int)p.y * resolution) + (int)p.x].Add(col);
        }


    }


    /// <summary>
    /// The entry goes into the cell under the truncated, clamped position. An off-grid part is
    /// filed in the nearest edge cell.
    /// </summary>
    public void AddBodyPart(int playerID, float size, int index, Vector2 position)
    {
        int x = Mathf.Clamp((int)position.x, 0, 99);
        int y = Mathf.Clamp((int)position.y, 0, 99);

        map[(y * resolution) + x].Add(new ColInfo(playerID, size, index));
    }

    /// <summary>
    /// Removes every entry with this playerID in that one cell, so two parts of the same player
    /// that share a cell both go. The position must truncate to the same cell that was used when
    /// the part was added. The i-- after RemoveAt makes the loop re-check the element that shifted
    /// into slot i.
    /// </summary>
    public void RemoveBodyPart(int playerID, Vector2 position)
    {
        int x = Mathf.Clamp((int)position.x, 0, 99);
        int y = Mathf.Clamp((int)position.y, 0, 99);

        List<ColInfo> list = map[(y * resolution) + x];

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].playerID == playerID)
            {
                list.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Visits all 10000 cells, where i is x and j is y. Like RemoveBodyPart, it steps back after
    /// each removal.
    /// </summary>
    public void ClearPlayer(int playerId)
    {
        for (int i = 0; i < resolution; i++)
        {
            for (int j = 0; j < resolution; j++)
            {
                List<ColInfo> list = map[(j * resolution) + i];

                for (int k = 0; k < list.Count; k++)
                {
                    if (list[k].playerID == playerId)
                    {
                        list.RemoveAt(k);
                        k--;
                    }
                }
            }
        }
    }


    /// <summary>
    /// For each player, casts up to distance 4 in half-unit steps. If a different player is found
    /// and is not using the ghost booster, it tests a point just ahead of the head against each of
    /// that player's body parts.
    /// </summary>
    public void CheckPlayerCollisions(List<Player> players)
    {
        for (int i = 0; i < players.Count; i++)
        {
            Player player = players[i];

            ColResult result = RayCastForPlayers(player.head.Position, player.direction, 4, player);

            // result.playerID stays -1 when the ray finds nothing, and then the lookup finds no
            // player unless some player has ID -1.
            Player hitPlayer = GameManager.instance.GetPlayerWithID(result.playerID);

            if (hitPlayer != null && !hitPlayer.isUsingGhostBooster)
            {


                Vector2 rayPos = player.head.Position + player.direction / 5f;

                for (int k = 0; k < hitPlayer.bodyParts.Count; k++)
                {
                    GameObj other = hitPlayer.bodyParts[k];

                    float x = rayPos.x - other.Position.x;
                    float y = rayPos.y - other.Position.y;
                    // The overlap radius is the mean of the two scales. For example, scales 1 and
                    // 0.6 give d = 0.8, so the centers must be closer than 0.8.
                    float d = (other.Scale + player.head.Scale) / 2;
                    if (player.head.Scale >= other.Scale && x * x + y * y < d * d)
                    {
                        hitPlayer.Loose(k, player.IsPlayer());
                        // Only the first overlapping part triggers Loose for this player in a
                        // given frame.
                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// For each head, looks at the 3x3 block of cells around a point one fifth of a unit ahead. It
    /// eats every static entry that overlaps and is no larger than the head.
    /// </summary>
    public void PlayersToStaticCollision(List<Player> players)
    {
        for (int i = 0; i < players.Count; i++)
        {
            Player player = players[i];

            Vector2 headPos = player.head.Position + player.direction.normalized / 5f;

            int minX = Mathf.Clamp((int)headPos.x - 1, 0, 99);
            int maxX = Mathf.Clamp((int)headPos.x + 1, 0, 99);
            int minY = Mathf.Clamp((int)headPos.y - 1, 0, 99);
            int maxY = Mathf.Clamp((int)headPos.y + 1, 0, 99);

            for (int j = minX; j <= maxX; j++)
            {
                for (int k = minY; k <= maxY; k++)
                {
                    //CheckArea
                    List<ColInfo> checkList = map[(k * resolution) + j];


                    for (int l = 0; l < checkList.Count; l++)
                    {
                        if (checkList[l].isStatic == true)
                        {
                            float x = checkList[l].go.transform.position.x - headPos.x;
                            float y = checkList[l].go.transform.position.y - headPos.y;
                            // For example, food of size 0.5 and a head of scale 1.5 give d = 0.25
                            // + 0.5 = 0.75.
                            float d = checkList[l].size / 2 + player.head.Scale / 3;

                            if (player.head.Scale >= checkList[l].size && x * x + y * y < d * d)
                            {
                                player.PlayBoynuzAnimation();
                                // Earns 3 for food and 4 for a dead body.
                                player.Earn(checkList[l].isDeadbody == false ? 3 : 4);

                                if (player.IsPlayer())
                                {
                                    XpManager.instance.AddEatableMass();
                                }

                                if (player.IsPlayer())
                                {
                                    ParticleManager.instance.PlayParticle(checkList[l].go.transform.position);
                                    GameManager.instance.guiManager.PlayEatAudio();
                                }
                                else
                                {
                                    // particlePlay flips on every eaten item, for all players
                                    // together. As a result, non-human players play a particle
                                    // only on alternate eats.
                                    if (particlePlay)
                                        ParticleManager.instance.PlayParticle(checkList[l].go.transform.position);
                                }

                                particlePlay = !particlePlay;

                                // The object is deactivated, not destroyed, and then dropped from
                                // the cell. The l-- re-checks the element that shifts down into
                                // slot l.
                                checkList[l].go.SetActive(false);
                                checkList.RemoveAt(l);
                                l--;
                            }
                        }
                    }

                }
            }

        }
    }
    /// <summary>
    /// Shared across all players and frames.
    /// </summary>
    bool particlePlay = true;
    /// <summary>
    /// Steps one full unit along the normalized direction and checks the rounded cell each time.
    /// distance is the step count starting at 0. With maxDistance 4, the steps land at 1 through 5
    /// units, and the loop stops after checking the 5th because 25 &gt; 16.
    /// </summary>
    public ColResult RayCast(Vector2 start, Vector2 direction, int maxDistance, Player player)
    {
        int result = -1;

        bool complete = false;

        direction = direction.normalized;

        Vector2 rayPos = start;

        ColResult finalResult = new ColResult();
        finalResult.distance = maxDistance;
        finalResult.playerID = -1;

        while (!complete)
        {
            rayPos += direction;

            int id = castCheck(Mathf.RoundToInt(rayPos.x), Mathf.RoundToInt(rayPos.y), player.playerID);

            complete = id != -1;

            result++;

            if (id != -1)
            {
                finalResult.distance = result;
                finalResult.playerID = id;

                // Runs on the caster whenever the ray hits another player.
                player.PlayBoynuzAnimation();
                break;
            }
            else if ((rayPos - start).sqrMagnitude > (maxDistance * maxDistance))
            {
                complete = true;
            }
        }

        return finalResult;
    }

    /// <summary>
    /// Filed in the cell under its truncated, clamped position, the same way body parts are.
    /// </summary>
    public void AddDeadBody(GameObj go)
    {
        int x = Mathf.Clamp((int)go.Position.x, 0, 99);
        int y = Mathf.Clamp((int)go.Position.y, 0, 99);

        map[(y * resolution) + x].Add(new ColInfo(go.Scale, go.Transform.gameObject, true));
    }

    /// <summary>
    /// Same march as RayCast, but with half-unit steps. With maxDistance 4, points at 0.5 through
    /// 4.5 are checked (9 steps), so distance counts half-steps.
    /// </summary>
    public ColResult RayCastForPlayers(Vector2 start, Vector2 direction, int maxDistance, Player player)
    {
        int result = -1;

        bool complete = false;

        direction = direction.normalized / 2f;

        Vector2 rayPos = start;

        ColResult finalResult = new ColResult();
        finalResult.distance = maxDistance;
        finalResult.playerID = -1;

        while (!complete)
        {
            rayPos += direction;

            int id = castCheck(Mathf.RoundToInt(rayPos.x), Mathf.RoundToInt(rayPos.y), player.playerID);

            complete = id != -1;

            result++;

            if (id != -1)
            {
                finalResult.distance = result;
                finalResult.playerID = id;

                player.PlayBoynuzAnimation();
                break;
            }
            else if ((rayPos - start).sqrMagnitude > (maxDistance * maxDistance))
            {
                complete = true;
            }
        }

        return finalResult;
    }

    /// <summary>
    /// Returns 0 outside the grid. Otherwise it stops at the first entry whose ID is neither the
    /// caster's nor -1 and returns that ID. If the loop ends without that, pID holds the last
    /// entry's ID. For example, [own, 7] gives 7, [own] gives -1, and an empty cell gives -1.
    /// </summary>
    int castCheck(int i, int j, int id)
    {
        if (i < 0 || j < 0 || i > resolution - 1 || j > resolution - 1) return 0;
        List<ColInfo> listInfo = map[(j * resolution) + i];

        int pID = -1;
        for (int l = 0; l < listInfo.Count; l++)
        {
            pID = listInfo[l].playerID;
            if (pID != id && pID != -1) break;
        }

        if (pID == id)
        {
            return -1;
        }

        return pID;
    }

    /// <summary>
    /// True when the cell lies outside the grid.
    /// </summary>
    bool BorderCheck(int i, int j)
    {
        if (i < 0 || j < 0 || i > resolution - 1 || j > resolution - 1) return true;
        return false;
    }
}
