/*
 * Runs the match. Start spawns enemyCount AI players, and StartGame or Resurgence creates the
 * human player. Each Update advances the players, then aligns head rotation and name labels, then
 * runs CollisionSystem's player check before the static check, and finally handles deaths. A dead
 * enemy is replaced by a new one that reuses its name label. The human's death either starts the
 * GameOver coroutine or shows a revive popup. Every player lives in allPlayers, which
 * GetPlayerWithID, GetUniquePosition and the collision calls all read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
[System.Serializable]
public class GameManager : MonoBehaviour
{
    public Camera myCamera;
    public Transform nameCanvas;
    public GameObject nameTxtPrefab;

    public static GameManager instance;
    public GameState gameState;
    public Transform playerTransform;


    public List<Player> allPlayers;
    public List<GameObj> allDeadParts;

    /// <summary>
    /// Static, so the count is shared. Start spawns this many AI players.
    /// </summary>
    public static int enemyCount = 20;

    public Player myPlayer;

    public GameObject aiPrefab;

    public nameScript names;

    public LeaderboardManager leaderboard;

    public GUiManager guiManager;


    public GameObject resurgencePopUp;
    public GameObject no_But;

    public int finalLength;
    public bool isCanResurgence;



    /// <summary>
    /// Sets instance in Awake so that other components can use it from their own Start.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        instance = this;
            
        gameState = GameState.MainMenu;

    }


    void Start()
    {
        Application.targetFrameRate = 60;

        allDeadParts = new List<GameObj>();
        allPlayers = new List<Player>();

        for (int i = 0; i < enemyCount; i++)
        {
            SpawnAI();
        }

        // Centers the camera on the middle of the 100-by-100 area.
        myCamera.transform.position = new Vector3(50f, 50f, myCamera.transform.position.z);
    }

    /// <summary>
    /// Builds a new human player whose head comes from aiPrefab, placed at a free position, with a
    /// name label under nameCanvas. It calls MyStart twice, first without arguments and then with
    /// the position and a starting length.
    /// </summary>
    public void StartGame(bool isRewarded)
    {
        isCanResurgence = true;
        XpManager.instance.ResetValuesForStart();

        myCamera.orthographicSize = 9;
        myPlayer = new PlayerControl();

        Vector2 spawnPos = GetUniquePosition();

        GameObject go = Instantiate(aiPrefab, spawnPos, Quaternion.identity);
        BodyPart headBodyPart = new BodyPart
        {
            Sprite = go.GetComponent<SpriteRenderer>(),
            Transform = go.transform,
            Position = go.transform.position
        };

        myPlayer.head = headBodyPart;
        myPlayer.score = 0;
        myPlayer.maxScore = 0;

        names.setPlayerName();

        GameObject nameTxt = Instantiate(nameTxtPrefab, spawnPos, Quaternion.identity);
        myPlayer.nameTxt = nameTxt.GetComponent<Text>();


        myPlayer.nameTxt.transform.SetParent(nameCanvas);
        // SetParent keeps the world scale by default, so the local scale is reset to one
        // afterwards.
        myPlayer.nameTxt.transform.localScale = Vector3.one;

        myPlayer.name = names.getPlayerName();
        myPlayer.nameTxt.text = myPlayer.name;

        myPlayer.MyStart();


        // Uses integer division. For example, XP level 12 gives 12 / 5 = 2, then 2 * 10 + 80 =
        // 100, and a rewarded start adds 80 to make 180.
        int addLength = Items.currentXpLevel / 5 * 10 + 80;
        Debug.Log("isRewarded" + isRewarded.ToString());
        myPlayer.MyStart(spawnPos, isRewarded == false ? addLength : addLength + 80);


        gameState = GameState.InGame;

        allPlayers.Add(myPlayer);

        guiManager.SetStartGameUI();

        // Seeds the joystick with the player's current heading.
        MoveJoystick.direction = myPlayer.direction;

        AnalyticLogManager.ClassicModeStartCount();
        if (isRewarded)
            AnalyticLogManager.ClassicModeRewardedStartCount();
    }

    /// <summary>
    /// Linear search that returns null when no player has this ID, for example -1.
    /// </summary>
    public Player GetPlayerWithID(int id)
    {
        for (int i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i].playerID == id)
            {
                return allPlayers[i];
            }
        }
        return null;
    }



    void Update()
    {
        // Pressing M calls Loose(1, false) on whichever player is first in allPlayers.
        if (Input.GetKeyDown(KeyCode.M))
        {
            instance.allPlayers[0].Loose(1, false);
        }



        // The human is updated only while in game and alive. The AI loop below skips the human
        // through IsPlayer.
        if (gameState == GameState.InGame && !myPlayer.isDead)
        {
            myPlayer.MyUpdate();
            CameraUpdate();
        }


        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];

            if (!player.IsPlayer() && player.isDead == false)
            {
                player.MyUpdate();
            }
        }


        // Rotations and labels are aligned to the updated heads before collisions run.
        SetPlayers();


        CollisionSystem.instance.CheckPlayerCollisions(allPlayers);

        CollisionSystem.instance.PlayersToStaticCollision(allPlayers);

        // The death handling runs after both collision passes.
        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];

            if (player.isDead)
            {

                if (player.IsPlayer())
                {
                    Debug.Log("2020---Update-GameOver");
                    finalLength = myPlayer.maxScore;
                    Debug.Log("si wang hou" + myPlayer.maxScore);
                    // Removing the player shifts the next element into slot i, so i-- keeps the
                    // loop from skipping it.
                    allPlayers.Remove(myPlayer);
                    i--;

                    // Shows the revive popup unless the ads flag is set or revival is turned off.
                    // The no button stays hidden for 1.5 seconds.
                    if (MyAdsManager._instance.isAds_GG0 || isCanResurgence == false)
                        StartCoroutine("GameOver");

                    else
                    {
                        resurgencePopUp.SetActive(true);
                        no_But.SetActive(false);
                        Invoke("ShowNoResurgenceBut", 1.5f);
                    }
                }
                else
                {
                    // ReStartEnemy removes this player and appends a replacement to the end of the
                    // list, so i-- keeps the loop in step.
                    ReStartEnemy(player);
                    i--;
                }

            }
        }

        if (gameState == GameState.InGame)
        {
            leaderboard.MyUpdate();
        }
    }

    /// <summary>
    /// The -10 on z keeps the camera in front of the 2D sprites.
    /// </summary>
    void CameraUpdate()
    {
        myCamera.transform.position = myPlayer.head.Position + new Vector3(0f, 0f, -10f);

    }


    /// <summary>
    /// When txt is given, that existing label is reused instead of creating a new one. The starting
    /// length is a random int from 80 to 249.
    /// </summary>
    void SpawnAI(Text txt = null)
    {
        Player p = new EnemyControl();
        Vector2 spawnPos = GetUniquePosition();

        GameObject go = Instantiate(aiPrefab, spawnPos, Quaternion.identity);
        BodyPart headBodyPart = new BodyPart
        {
            Sprite = go.GetComponent<SpriteRenderer>(),
            Transform = go.transform,
            Position = go.transform.position
        };
        p.head = headBodyPart;

        p.name = names.getRandomName(false);


        if (txt == null)
        {
            GameObject nameTxt = Instantiate(nameTxtPrefab, spawnPos, Quaternion.identity);
            p.nameTxt = nameTxt.GetComponent<Text>();
            p.nameTxt.transform.SetParent(nameCanvas);
            p.nameTxt.transform.localScale = Vector3.one;
        }
        else
        {
            p.nameTxt = txt;
        }

        p.nameTxt.text = p.name;

        p.MyStart();
        p.MyStart(spawnPos, Random.Range(80, 250));

        allPlayers.Add(p);
    }


    /// <summary>
    /// The dead enemy is removed first, so GetUniquePosition no longer keeps new spawns away from
    /// its head.
    /// </summary>
    void ReStartEnemy(Player deadEnemy)
    {
        allPlayers.Remove(deadEnemy);
        deadEnemy.nameTxt.text = string.Empty;
        SpawnAI(deadEnemy.nameTxt);
    }



    public void OnResurgenceDeal()
    {
        MyAdsManager._instance.SetRewardAdsVideo(7);
    }
    /// <summary>
    /// Works like StartGame, except that it first destroys the old label. A rewarded revive
    /// restores finalLength, the maxScore saved at death, instead of adding 80.
    /// </summary>
    public void Resurgence(bool isRewarded)
    {
        myPlayer.nameTxt.text = string.Empty;
        Destroy(myPlayer.nameTxt.gameObject);
        XpManager.instance.ResetValuesForStart();

        myCamera.orthographicSize = 9;
        myPlayer = new PlayerControl();

        Vector2 spawnPos = GetUniquePosition();

        GameObject go = Instantiate(aiPrefab, spawnPos, Quaternion.identity);
        BodyPart headBodyPart = new BodyPart
        {
            Sprite = go.GetComponent<SpriteRenderer>(),
            Transform = go.transform,
            Position = go.transform.position
        };

        myPlayer.head = headBodyPart;
        myPlayer.score = 0;
        myPlayer.maxScore = 0;

        names.setPlayerName();

        GameObject nameTxt = Instantiate(nameTxtPrefab, spawnPos, Quaternion.identity);
        myPlayer.nameTxt = nameTxt.GetComponent<Text>();


        myPlayer.nameTxt.transform.SetParent(nameCanvas);
        myPlayer.nameTxt.transform.localScale = Vector3.one;

        myPlayer.name = names.getPlayerName();
        myPlayer.nameTxt.text = myPlayer.name;

        myPlayer.MyStart();


        int addLength = Items.currentXpLevel / 5 * 10 + 80;
        Debug.Log("isRewarded" + isRewarded.ToString());
        myPlayer.MyStart(spawnPos, isRewarded == false ? addLength : finalLength);

        guiManager.maxScoreInGameTxt.text = finalLength.ToString();
        guiManager.scoreInGameTxt.text = finalLength.ToString();

        gameState = GameState.InGame;

        allPlayers.Add(myPlayer);

        guiManager.SetStartGameUI();

        MoveJoystick.direction = myPlayer.direction;

        AnalyticLogManager.ClassicModeStartCount();
        if (isRewarded)
            AnalyticLogManager.ClassicModeRewardedStartCount();
    }

    public void OnNoResurgenceDeal()
    {
        StartCoroutine("GameOver");
    }

    public void ShowNoResurgenceBut()
    {
        no_But.SetActive(true);
    }

    /// <summary>
    /// Started by name, so the method must keep the name GameOver. It records the score and waits
    /// one second before calculating XP and showing the end screen.
    /// </summary>
    IEnumerator GameOver()
    {
        gameState = GameState.GameOver;

        myPlayer.nameTxt.text = string.Empty;
        Destroy(myPlayer.nameTxt.gameObject);

        
        guiManager.yourScore.text = myPlayer.maxScore.ToString();

        AnalyticLogManager.ClassicScore(myPlayer.maxScore);
        // The best score and its text change only when the record is beaten.
        if (Items.bestScore < myPlayer.maxScore)
        {
            guiManager.higheScoreEndGameTxt.text = myPlayer.maxScore.ToString();
            Items.bestScore = myPlayer.maxScore;
        }

        guiManager.InGameMenuPanel.SetActive(false);
        resurgencePopUp.SetActive(false);

        yield return new WaitForSeconds(1f);

        XpManager.instance.CalculateXPtoAdd();
        Debug.Log("GameManager---------GameOver");

        guiManager.SetEndGameUI();
        adController.current.showAd();
    }


    /// <summary>
    /// Tries up to 2500 random points between 10 and 90. It rejects any point closer than 6 units
    /// to a head, since 36 is 6 squared. If every try fails, it returns an unchecked integer point
    /// from 10 to 89.
    /// </summary>
    public Vector2 GetUniquePosition()
    {
        int i = 0;
        while (i < 50 * 50)
        {
            bool ok = true;

            Vector2 pos = new Vector2();

            pos.x = Random.Range(10f, 90f);
            pos.y = Random.Range(10f, 90f);



            for (int j = allPlayers.Count - 1; j >= 0; j--)
            {
                if (((Vector2)allPlayers[j].head.Position - pos).sqrMagnitude < 36)
                {
                    ok = false;
                    break;
                }
            }

            if (ok)
            {
                return pos;
            }

            i++;
        }

        return new Vector2(Random.Range(10, 90), Random.Range(10, 90));

    }


    /// <summary>
    /// Turns each head to ForwardAngle around z and puts its label bodySize / 2 + 0.5 above the
    /// head. For example, a bodySize of 2 places the label 1.5 units up.
    /// </summary>
    void SetPlayers()
    {
        for (int i = 0; i < allPlayers.Count; i++)
        {
            Player player = allPlayers[i];

            player.head.Transform.localEulerAngles = new Vector3(0, 0, player.ForwardAngle);

            player.nameTxt.transform.position = player.head.Position + new Vector3(0, player.bodySize / 2 + .5f, 0);

           
        }
    }
}
