/*
 * Runs a tube-runner game from one static instance that holds the ball, the scrolling tube, a
 * container of helix obstacles and every menu panel; other scripts read its state through that
 * static field. StartGame begins endless mode (level 0), where Update replaces each helix that
 * reaches local z -10 and slides the random prefab range every ten spawns. PlayLevel begins a
 * numbered challenge that spawns a fixed count of helixes from that level's row of prefab indices,
 * then a finish line. Coins, best score, owned balls, selected ball and unlocked levels persist in
 * PlayerPrefs, with integer arrays stored through PlayerPrefsX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; coinsc, controlball and finish reach the ball, the run flags, lastpos and
    /// timeSpawn through it.
    /// </summary>
    public static GameManager game;
    /// <summary>
    /// Exclusive upper bound of the prefab index drawn for endless spawns; starts at 5 and rises by
    /// one every ten spawns up to 22.
    /// </summary>
    private int helixNumb = 5;
    public GameObject Helixes;//cha bào hình
    public GameObject Ball;
    public GameObject Tube;//ống
    public GameObject deadPart;//trôi đáy
    public GameObject OverUI;
    public GameObject pauseText;//pause game text

    public GameObject pauseBtn;
    public GameObject coinUI;
    public GameObject startUI;
    public GameObject soundBtn;
    public GameObject ballUI;
    public GameObject coinStore;

    public GameObject challengeUI;
    public GameObject unlockUI;
    public GameObject levelBtn;

    public GameObject finishLine;
    public GameObject exitUI;
    public GameObject buyTag;
    public GameObject icoin;
    public GameObject promoAds;

    /// <summary>
    /// Tube collider midpoint in x and y, at the ball's z; controlball rotates the ball around this
    /// point.
    /// </summary>
    public Vector3 center;
    /// <summary>
    /// Local position given to each replacement helix and finish line; coins also place themselves
    /// 10 units before its z.
    /// </summary>
    public Vector3 lastpos;
    Vector3 startpos;
    /// <summary>
    /// Backward speed, in units per second, of coins and the finish line; set to 36 when a run
    /// starts, raised by one every ten endless score updates, and zeroed when there is no ball or
    /// on replay.
    /// </summary>
    public float timeSpawn;
    public float speed;//tốc độ
    public float pos;
    /// <summary>
    /// Inclusive lower bound of the endless prefab range; it rises alongside helixNumb, so the
    /// range stays five wide and slides from [0,5) to [17,22) after seventeen coin spawns.
    /// </summary>
    int firstHelix = 0;
    /// <summary>
    /// Endless spawns since the last coin; a coin appears and the count resets when it reaches 10.
    /// </summary>
    int nextHelix;
    public int score;
    public int best = 0;
    public GameObject[] HelixPrefabs;//hình cha giống nhau
    public GameObject[] Balls;
    /// <summary>
    /// Counts endless score updates; every tenth one raises timeSpawn.
    /// </summary>
    int nextSpeed;
    /// <summary>
    /// Helix removals left in the current challenge before the finish line replaces the next spawn;
    /// set by levelData.
    /// </summary>
    int scoreLevel;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI scoreOVText;
    public TextMeshProUGUI bestText;
    public TextMeshProUGUI price1Text;
    public TextMeshProUGUI price2Text;
    public TextMeshProUGUI price3Text;


    /// <summary>
    /// 0 means endless mode; 1 to 39 is the challenge being played and selects the row of
    /// leveldata.
    /// </summary>
    public static int level;
    public bool start;
    public bool win;
    bool pause;
    bool shop;
    /// <summary>
    /// Set once the finish line has spawned so Update stops spawning helixes for the rest of the
    /// challenge.
    /// </summary>
    bool finished;
    bool exit;
    public Material[] tubeMaterials;
    /// <summary>
    /// One row of five prefab indices per level number, rebuilt by levelData.
    /// </summary>
    int[,] leveldata;
    public Sprite[] BallImages;

    public Purchaser purchase;

    /// <summary>
    /// Starting balance used only when no "coin" key has been saved.
    /// </summary>
    public static int coin = 2000;
    public static int noads = 0;

    void Awake()
    {
        // Set in Awake so the instance exists before any other script's Start or Update reads
        // GameManager.game.
        game = this;
        if (PlayerPrefs.HasKey("coin"))
        {
            coin = PlayerPrefs.GetInt("coin");
        }
    }
    void Start()
    {

        soundBtn.GetComponent<Toggle>().onValueChanged.AddListener(delegate
        {
            sound.sd.MuteSound();
        });
        // The ball must exist before center is computed, because center takes the ball's z.
        SpawnBall();
        SetCoinUI();
        // Recorded once so Update can offset the tube from its original position every frame.
        startpos = Tube.transform.position;
        center = new Vector3(Tube.GetComponent<MeshCollider>().bounds.center.x, Tube.GetComponent<MeshCollider>().bounds.center.y, Ball.transform.position.z);
    }
    void Update()
    {
        if (Ball && start == true && win == false)
        {
            // Mathf.Repeat wraps the travelled distance into the tube's length so the scroll
            // loops; with speed 10 and a 50-unit tube, at 7 seconds 70 wraps to 20.
            float distance = Mathf.Repeat(Time.time * speed, Tube.GetComponent<Renderer>().bounds.size.z);
            Tube.transform.position = startpos + Vector3.back * distance;

            // Destroy takes effect after the frame, so removing children inside this loop does not
            // disturb the iteration.
            foreach (Transform helix in Helixes.transform)
            {
                if (helix.localPosition.z <= -10f)
                {
                    Destroy(helix.gameObject);
                    if (level == 0)
                    {
                        nextHelix++;
                        // Random.Range on ints excludes its upper bound, so the index runs from
                        // firstHelix to helixNumb - 1.
                        GameObject helixGO = Instantiate(HelixPrefabs[UnityEngine.Random.Range(firstHelix, helixNumb)], Helixes.transform);
                        helixGO.transform.localPosition = lastpos;
                        // Every tenth replacement also spawns a coin and moves both range bounds
                        // up until their caps.
                        if (nextHelix == 10)
                        {
                            GameObject icoingo = Instantiate(icoin);
                            icoingo.name = "icoin";
                            nextHelix = 0;
                            if (firstHelix < 17)
                            {
                                firstHelix++;
                            }
                            if (helixNumb < 22)
                            {
                                helixNumb++;
                            }
                        }

                    }
                    else
                    {
                        if (level > 0 && finished == false)
                        {
                            // With scoreLevel 25, the first 24 removals each spawn a replacement
                            // and the 25th spawns the finish line instead.
                            scoreLevel--;
                            if (scoreLevel > 0)
                            {
                                GameObject helixGO = Instantiate(HelixPrefabs[leveldata[level, UnityEngine.Random.Range(0, leveldata.GetLength(1))]], Helixes.transform);
                                helixGO.transform.localPosition = lastpos;
                            }
                            else
                            {
                                GameObject finishgo = Instantiate(finishLine, Helixes.transform);
                                finishgo.transform.localPosition = lastpos;
                                finished = true;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (Ball == null)
            {
                // Zeroing timeSpawn halts coins and the finish line once the ball has been
                // destroyed.
                timeSpawn = 0;
            }
        }
        // Escape toggles the exit panel only between runs.
        if (start == false && win == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowCloseExit();
            }
        }
    }

    public void ShowCloseExit()
    {
        sound.sd.PlayClickSd();
        // The same method both opens and closes the panel by flipping the flag.
        exit = !exit;
        exitUI.SetActive(exit);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void PauseGame()
    {
        sound.sd.PlayClickSd();
        pause = !pause;
        pauseText.SetActive(pause);
        // A time scale of 0 stops Time.time and Time.deltaTime, freezing the tube scroll and the
        // timeSpawn-driven movers.
        Time.timeScale = pause ? 0 : 1;

    }
    void SpawnBall()
    {
        if (PlayerPrefs.HasKey("selectball"))
        {
            // The saved value indexes Balls directly; without a saved choice the first ball is
            // used.
            Ball = Instantiate(Balls[PlayerPrefs.GetInt("selectball")]);
        }
        else
        {
            Ball = Instantiate(Balls[0]);
        }
    }
    /// <summary>
    /// Places five helixes 25 units apart: pos grows before each use, so offsets are 25, 50, 75,
    /// 100 and 125 on top of each prefab's own local z. lastpos takes the third one's position, so
    /// every later spawn lands at that depth. Callers reset pos to 0 first because it is a field
    /// and keeps growing otherwise.
    /// </summary>
    void SpawnHelixes()
    {
        if (level == 0)
        {
            List<GameObject> helix = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                // Endless runs open with prefabs 0 to 4, matching the starting range.
                GameObject helixGO = Instantiate(HelixPrefabs[UnityEngine.Random.Range(0, 5)], Helixes.transform);
                pos += 25f;
                helixGO.transform.localPosition = new Vector3(0, 0, helixGO.transform.localPosition.z + pos);
                helix.Add(helixGO);
            }
            lastpos = helix[2].transform.localPosition;
        }
        else
        {
            List<GameObject> helix = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                // Challenge helixes pick a random column of the current level's row, so levelData
                // must already have run.
                GameObject helixGO = Instantiate(HelixPrefabs[leveldata[level, UnityEngine.Random.Range(0, leveldata.GetLength(1))]], Helixes.transform);
                pos += 25f;
                helixGO.transform.localPosition = new Vector3(0, 0, helixGO.transform.localPosition.z + pos);
                helix.Add(helixGO);
            }
            lastpos = helix[2].transform.localPosition;
        }
    }
    public void SetCoinUI()
    {
        coinText.text = coin.ToString();
    }
    /// <summary>
    /// Resets the endless-mode counters before spawning, because a previous run may have raised the
    /// range and level.
    /// </summary>
    public void StartGame()
    {
        sound.sd.PlayCoinSd();
        score = 0;
        level = 0;
        pos = 0;
        firstHelix = 0;
        helixNumb = 5;
        win = false;
        startUI.SetActive(false);
        scoreText.gameObject.SetActive(true);
        pauseBtn.SetActive(true);
        start = true;
        // Starting backward speed for coins and the finish line.
        timeSpawn = 36;
        SpawnHelixes();
        coinUI.SetActive(false);
        SetScoreText();
    }
    public void CollectCoin()
    {
        coin++;
        // Saved on every coin so the balance survives a quit mid-run.
        PlayerPrefs.SetInt("coin", coin);
        PlayerPrefs.Save();
    }
    public void SetScoreText()
    {
        if (level == 0)
        {
            scoreText.text = score.ToString();
            // Each endless call counts toward the next speed step: ten calls raise timeSpawn by
            // one.
            nextSpeed++;
            if (nextSpeed >= 10)
            {
                timeSpawn++;
                nextSpeed = 0;
            }
        }
        else
        {
            // Challenges show the level padded to two digits, e.g. level 7 shows "LEVEL 07".
            scoreText.text = "LEVEL " + level.ToString("00");
            scoreText.fontSize = 12;
        }
    }
    /// <summary>
    /// Spawns a falling piece at the hit point with the given material for two seconds. A challenge
    /// returns to the level grid after 1.5 seconds; endless mode shows the over board after 2
    /// seconds through Invoke, which looks the method up by name.
    /// </summary>
    public void GameOver(Vector3 pos, Material mate)
    {
        GameObject deadgo = Instantiate(deadPart);
        deadgo.GetComponent<Renderer>().material = mate;
        deadgo.transform.position = pos;
        StartCoroutine(ShowAds());
        Destroy(deadgo, 2f);
        if (level > 0)
        {
            StartCoroutine(NextLevel());
        }
        else
        {
            Invoke("ShowOverBoard", 2f);
        }

    }
    IEnumerator ShowAds()
    {
        // Waits 1.5 seconds and shows an interstitial only when a promoAds object is assigned.
        yield return new WaitForSeconds(1.5f);
        if (promoAds)
        {
            Ads.ad.ShowInterstitialAds();
        }
    }
    public void ShowOverBoard()
    {
        // Clears the remaining helixes so the next run starts from an empty container.
        foreach (Transform helix in Helixes.transform)
        {
            Destroy(helix.gameObject);
        }
        scoreText.gameObject.SetActive(false);
        pauseBtn.SetActive(false);
        OverUI.SetActive(true);
        scoreOVText.text = score.ToString();
        // Keeps the saved best when it is higher; otherwise the current score becomes the best and
        // is saved, including on a first game with no saved value.
        if (PlayerPrefs.HasKey("Best"))
        {
            best = PlayerPrefs.GetInt("Best");
            if (best > score)
            {
                bestText.text = best.ToString();
            }
            else
            {
                best = score;
                bestText.text = best.ToString();
                PlayerPrefs.SetInt("Best", best);

            }
        }
        else
        {
            best = score;
            bestText.text = best.ToString();
            PlayerPrefs.SetInt("Best", best);
        }
        PlayerPrefs.Save();
    }
    public void Replay()
    {
        sound.sd.PlayClickSd();
        // The coroutine runs up to its first yield at once, so the new ball spawns and start turns
        // false before timeSpawn and score are reset below.
        StartCoroutine(RestartGame());
        timeSpawn = 0;
        score = 0;
    }
    IEnumerator RestartGame()
    {
        SpawnBall();
        start = false;
        // The panels swap only at the end of the frame.
        yield return new WaitForEndOfFrame();
        OverUI.SetActive(false);
        startUI.SetActive(true);
        coinUI.SetActive(true);
        SetCoinUI();
    }
    /// <summary>
    /// Removes the preview ball and opens the ball shop. The ten tags are built only while their
    /// container is empty, and the balls list is filled only then, so button listeners are attached
    /// only in the call that builds the tags. On each tag, child 0 is the image, 1 the label, 2 the
    /// select button and 3 the buy button.
    /// </summary>
    public void ShowBallUI()
    {
        sound.sd.PlayClickSd();
        if (Ball)
        {
            Destroy(Ball);
        }
        ballUI.SetActive(true);
        List<GameObject> balls = new List<GameObject>();
        if (ballUI.transform.GetChild(2).GetChild(0).transform.childCount <= 0)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject ball = Instantiate(buyTag, ballUI.transform.GetChild(2).GetChild(0).transform);
                ball.name = i.ToString();
                ball.transform.GetChild(0).GetComponent<Image>().sprite = BallImages[i];
                ball.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Ball " + i.ToString();
                balls.Add(ball);
            }
        }
        // Owned balls lose their buy button; the rest get a purchase handler. Every ball can be
        // selected.
        if (PlayerPrefs.HasKey("balls"))
        {
            int[] ownedBalls = PlayerPrefsX.GetIntArray("balls");
            foreach (GameObject b in balls)
            {
                if (ownedBalls.Contains(int.Parse(b.name)))
                {
                    b.transform.GetChild(3).gameObject.SetActive(false);
                }
                else
                {
                    b.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate
                    {
                            BuyBall(int.Parse(b.name), b);
                    });
                }
                b.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
                {
                        SelectBall(int.Parse(b.name));
                });

            }
        }
        else
        {
            foreach (GameObject b in balls)
            {
                // With no purchase saved, only ball 0 counts as owned.
                if (int.Parse(b.name) == 0)
                {
                    b.transform.GetChild(3).gameObject.SetActive(false);
                }
                else
                {
                    b.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate
                    {
                            BuyBall(int.Parse(b.name), b);
                    });
                }
                b.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
                {
                        SelectBall(int.Parse(b.name));
                });

            }
        }
    }
    void SelectBall(int i)
    {
        sound.sd.PlayClickSd();
        // The choice is saved before SpawnBall, which reads it back from PlayerPrefs.
        PlayerPrefs.SetInt("selectball", i);
        ballUI.SetActive(false);
        SpawnBall();
    }
    void BuyBall(int i, GameObject b)
    {
        // A ball costs 50 coins; with fewer, the store panel is toggled instead.
        if (coin >= 50)
        {
            sound.sd.PlayCoinSd();
            coin -= 50;
            PlayerPrefs.SetInt("coin", coin);
            SetCoinUI();
            if (PlayerPrefs.HasKey("balls"))
            {
                List<int> ownedBalls = PlayerPrefsX.GetIntArray("balls").ToList();
                ownedBalls.Add(i);
                PlayerPrefsX.SetIntArray("balls", ownedBalls.ToArray());

            }
            else
            {
                // The first purchase also records ball 0, so the default ball stays owned.
                List<int> ownedBalls = new List<int>();
                ownedBalls.Add(0);
                ownedBalls.Add(i);
                PlayerPrefsX.SetIntArray("balls", ownedBalls.ToArray());
            }
            // Hides the buy button once the ball is owned.
            b.transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            ShowCloseStoreUI();
        }


    }
    public void CloseBallUI()
    {
        sound.sd.PlayClickSd();
        ballUI.SetActive(false);
        SpawnBall();
    }

    public void ShowChallengeLevels()
    {
        sound.sd.PlayClickSd();
        challengeUI.SetActive(true);
        startUI.SetActive(false);
        coinUI.SetActive(true);
        // Rebuilds the level grid; a ball left in the scene is removed while the grid is shown.
        StartCoroutine(SpawnButtons());
        if (Ball)
        {
            Destroy(Ball);
        }
    }
    IEnumerator SpawnButtons()
    {
        // Old buttons are destroyed and the coroutine waits a frame so they are gone before new
        // ones are added.
        foreach (Transform child in challengeUI.transform.GetChild(2).GetChild(0).transform)
        {
            Destroy(child.gameObject);
        }
        yield return new WaitForEndOfFrame();


        List<GameObject> list = new List<GameObject>();
        // Builds buttons for levels 1 to 39, each named by its number so the handlers can parse it
        // back.
        for (int i = 0; i < 39; i++)
        {
            GameObject levelGo = Instantiate(levelBtn, challengeUI.transform.GetChild(2).GetChild(0).transform);
            levelGo.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (i + 1).ToString("00");
            levelGo.name = (i + 1).ToString();
            list.Add(levelGo);
        }

        foreach (GameObject lev in list)
        {
            if (PlayerPrefs.HasKey("levels"))
            {
                int[] unlockedLevels = PlayerPrefsX.GetIntArray("levels");
                // The highest unlocked level is tinted red (240, 97, 97); lower unlocked levels
                // are yellow.
                var max = unlockedLevels.Max();
                if (unlockedLevels.Contains(int.Parse(lev.name)))
                {
                    // Unlocked levels start play; locked ones open the unlock panel.
                    lev.AddComponent<Button>().onClick.AddListener(delegate
                    {
                        level = int.Parse(lev.name);
                        PlayLevel();
                    });
                    if (int.Parse(lev.name) < max)
                    {
                        lev.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.yellow;
                    }
                    else
                    {
                        lev.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color32(240, 97, 97, 255);
                    }
                }
                else
                {
                    lev.AddComponent<Button>().onClick.AddListener(delegate
                    {
                        ShowUnlockUI(int.Parse(lev.name));
                    });
                }
            }
            else
            {
                // Without saved progress, only level 1 is playable.
                if (int.Parse(lev.name) == 1)
                {
                    lev.AddComponent<Button>().onClick.AddListener(delegate
                    {
                        level = int.Parse(lev.name);
                        PlayLevel();
                    });
                    lev.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.yellow;
                }
                else
                {
                    lev.AddComponent<Button>().onClick.AddListener(delegate
                    {
                        ShowUnlockUI(int.Parse(lev.name));
                    });
                }
            }
        }

    }
    void PlayLevel()
    {
        score = 0;
        // levelData must run before SpawnHelixes, which reads leveldata and scoreLevel.
        levelData();
        coinUI.SetActive(false);
        challengeUI.SetActive(false);
        SpawnBall();
        foreach (Transform helix in Helixes.transform)
        {
            Destroy(helix.gameObject);
        }
        // Resets the spacing counter so the new helixes start again at 25 units.
        pos = 0;
        SpawnHelixes();
        StartCoroutine(StartLevel());
        sound.sd.PlayCoinSd();

    }

    public void ShowCloseStoreUI()
    {
        sound.sd.PlayClickSd();
        // Toggles the store; local prices are fetched and shown only when it opens.
        shop = !shop;
        coinStore.SetActive(shop);
        if (shop)
        {
            purchase.GetLocalPrices();
            price1Text.text = purchase.price1;
            price2Text.text = purchase.price2;
            price3Text.text = purchase.price3;

        }
    }
    IEnumerator StartLevel()
    {
        win = false;
        finished = false;
        scoreText.gameObject.SetActive(true);
        pauseBtn.SetActive(true);
        SetScoreText();
        // Half a second passes before the helixes appear and the run starts.
        yield return new WaitForSeconds(.5f);
        Helixes.SetActive(true);

        start = true;

        timeSpawn = 36;
    }

    void ShowUnlockUI(int i)
    {
        challengeUI.SetActive(false);
        unlockUI.SetActive(true);
        unlockUI.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = i.ToString("00");
        Button unlockBtn = unlockUI.transform.GetChild(0).GetChild(2).GetComponent<Button>();
        // Clears earlier handlers so one click unlocks only the level currently shown.
        unlockBtn.onClick.RemoveAllListeners();
        unlockBtn.onClick.AddListener(delegate
        {
            sound.sd.PlayClickSd();
            UnlockLevel(i);
        });
    }
    void UnlockLevel(int i)
    {
        challengeUI.SetActive(false);
        unlockUI.SetActive(true);
        // Unlocking costs 100 coins; with fewer, the store panel is toggled instead.
        if (coin < 100)
        {
            ShowCloseStoreUI();
        }
        else
        {
            sound.sd.PlayCoinSd();
            coin = coin - 100;
            SetCoinUI();
            PlayerPrefs.SetInt("coin", coin);
            if (PlayerPrefs.HasKey("levels"))
            {
                List<int> unlockedLevels = PlayerPrefsX.GetIntArray("levels").ToList();
                unlockedLevels.Add(i);
                PlayerPrefsX.SetIntArray("levels", unlockedLevels.ToArray());

            }
            else
            {
                // The first unlock also records level 1 so it stays playable.
                List<int> unlockedLevels = new List<int>();
                unlockedLevels.Add(1);
                unlockedLevels.Add(i);
                PlayerPrefsX.SetIntArray("levels", unlockedLevels.ToArray());
            }
            unlockUI.SetActive(false);
            // Reopens the grid so the new level's button becomes playable.
            ShowChallengeLevels();
        }
        PlayerPrefs.Save();
    }
    public void CloseUnlockUI()
    {
        sound.sd.PlayClickSd();
        challengeUI.SetActive(true);
        unlockUI.SetActive(false);
    }
    public void CloseChallengeUI()
    {
        sound.sd.PlayClickSd();
        startUI.SetActive(true);
        challengeUI.SetActive(false);
        SpawnBall();
        coinUI.SetActive(true);
        SetCoinUI();
    }
    public void LevelCompleted()
    {
        // Appends the next level number to the saved unlock list; with no list yet, levels 1 and 2
        // are written.
        if (PlayerPrefs.HasKey("levels"))
        {
            List<int> unlockedLevels = PlayerPrefsX.GetIntArray("levels").ToList();
            unlockedLevels.Add(level + 1);
            PlayerPrefsX.SetIntArray("levels", unlockedLevels.ToArray());
        }
        else
        {
            List<int> unlockedLevels = new List<int>();
            unlockedLevels.Add(1);
            unlockedLevels.Add(2);
            PlayerPrefsX.SetIntArray("levels", unlockedLevels.ToArray());
        }

        StartCoroutine(NextLevel());
    }
    /// <summary>
    /// Hides the HUD, waits 1.5 seconds, then clears the ball and helixes and returns to the level
    /// grid.
    /// </summary>
    IEnumerator NextLevel()
    {
        scoreText.gameObject.SetActive(false);
        pauseBtn.SetActive(false);

        yield return new WaitForSeconds(1.5f);
        Destroy(Ball);
        foreach (Transform helix in Helixes.transform)
        {
            Destroy(helix.gameObject);
        }
        ShowChallengeLevels();
        start = false;
    }
    public void GotoGameUrl()
    {
        Application.OpenURL("");
    }

    void levelData()
    {
        // Helixes per challenge: 25 for levels 1 to 13, 35 for 14 to 28, and 55 otherwise.
        if ((level > 0) && (level <= 13))
        {
            scoreLevel = 25;
        }
        else if ((level > 13) && (level <= 28))
        {
            scoreLevel = 35;
        }
        else
        {
            scoreLevel = 55;
        }
        // Forty rows of five prefab indices; row n belongs to level n.
        leveldata = new int[,]{ {0,1,2,3,23},   {5,6,7,8,9},   {0,1,5,7,9},   {2,3,4,12,1},   {0,6,16,16,17}
                            , {0,1,2,14,15}  ,{15,16,17,18,19}, {0,7,11,13,14}, {15,16,15,16,15},{13,14,14,13,14}
                            , {17,18,19,17,19},{14,15,14,15,14},{19,20,21,22,18},{20,21,22,21,20},{10,10,11,11,17}
                            , {0,10,11,14,13},{4,12,4,4,12}   ,{2,3,13,14,4}   ,{11,11,11,14,14}, {13,13,20,21,22}
                            , {15,16,20,21,14},{10,11,13,14,17},{19,20,19,20,23},{23,23,23,23,22},{13,14,14,13,18}
                            , {11,11,11,11,11},{12,13,14,14,12},{13,14,15,16,17},{21,21,21,21,18},{6,7,8,19,18}
                            , {9,9,10,10,10}  ,{19,19,19,15,15},{15,7,8,9,10}  ,{14,13,20,21,22},{19,19,19,22,22}
                            , {18,18,22,22,22},{16,15,15,16,23},{21,21,21,21,18},{16,16,18,19,19},{21,23,23,21,23} };
    }
}
