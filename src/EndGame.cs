/*
 * Ends a level and draws the end-of-level and pause menus with IMGUI. A collision with this
 * object, or an outside call to EndLevel, copies time, score and fruit counts from the main
 * camera's ScoreAndControls, freezes time and, on victory, saves level results through Constants.
 * OnGUI then waits a short delay and shows the victory or fail window. While the level runs, it
 * shows the pause window whenever isPaused is set, and otherwise restores audio and hides the
 * camera tint. The window callbacks lay out boxes and buttons scaled to the window size and load
 * scenes on click.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
    [HideInInspector]
    public bool isPaused;
    GUISkin skinVictory;
    GUISkin skinFail;
    GUISkin skinPause;

    bool isEnded;
    bool isVictory;
    int totalScore;

    int totalFruits;
    int collectedFruits;
    int bonusPartNumber;

    /// <summary>
    /// Fruit count shown so far in the victory window; it climbs from 0 to collectedFruits one step
    /// at a time.
    /// </summary>
    int curFruit;
    /// <summary>
    /// Countdown between fruit steps, lowered by 0.02 per window callback, so each step takes about
    /// 16 callbacks (0.3 / 0.02 = 15 decrements, then one call to advance).
    /// </summary>
    float delay = 0.3f;
    float curDelay;

    /// <summary>
    /// Wait before any end window appears; at 0.02 per OnGUI call, a budget of 2 lasts about 100
    /// calls.
    /// </summary>
    float endDelay = 2f;
    float curEndDelay;

    /// <summary>
    /// Size of the window being drawn, set in OnGUI and read by the window callbacks to scale their
    /// spacing.
    /// </summary>
    float width, height;
    string showTime = "";

    Transform tint; // Camera tint

    bool isPlatformGame;

    void Start()
    {
        // Null when the camera has no child named Tint; every use below checks for that.
        tint = Camera.main.transform.FindChild("Tint");
        isPlatformGame = Constants.isPlatformGame;

        curDelay = delay;
        curEndDelay = endDelay;

        skinPause = Constants.PauseSkin;
        skinFail = Constants.FailSkin;
        skinVictory = Constants.VictorySkin;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The colliding object is expected to carry PlayerControl; it is stopped before the
        // victory is recorded.
        collision.transform.GetComponent<PlayerControl>().StopGame();
        EndLevel(true);
    }

    public void EndLevel(bool victory = false)
    {
        // Инициализация данных ---------------
        showTime = Camera.main.GetComponent<ScoreAndControls>().showTime;
        totalScore = Camera.main.GetComponent<ScoreAndControls>().totalScore;

        totalFruits = Camera.main.GetComponent<ScoreAndControls>().totalFruits;
        collectedFruits = Camera.main.GetComponent<ScoreAndControls>().collectedFruits;
        bonusPartNumber = Camera.main.GetComponent<ScoreAndControls>().bonusPartNumber;
        // ------------------------------------

        isVictory = victory;
        // Freezing time stops physics and makes Time.deltaTime zero, which is why the menu timers
        // below count down by a fixed 0.02 rather than by deltaTime.
        Time.timeScale = 0f;
        isEnded = true;

        // Сохранение данных при победе -------
        if (isVictory)
        {
            // Cleared so that GameManager.SpawnPlayer uses the normal spawn point, not the
            // checkpoint, on the next load.
            Constants.spawnOnCheckpoint = false;
            // The fruit percentage uses integer division, so it truncates before rounding. For
            // example, 7 of 9 fruits gives 700 / 9 = 77, and a level without fruits gives 0.
            Constants.SaveLevelData(showTime, totalScore, Mathf.RoundToInt(100 * collectedFruits / Mathf.Max(totalFruits, 1)));

            // Zero means no bonus part was collected.
            if (bonusPartNumber != 0)
            {
                Constants.SetBonusPart(bonusPartNumber);
            }
        }
        // ------------------------------------
    }

    void OnGUI()
    {
        // EndLevel has run, but the window is held back until curEndDelay drops below zero.
        if (isEnded && curEndDelay >= 0)
        {
            curEndDelay -= 0.02f;
            return;
        }

        if (isEnded && isVictory) // Вывод окна при Победе
        {
            if (tint != null && !tint.gameObject.activeSelf)
            {
                tint.gameObject.SetActive(true);
            }

            width = Constants.endMenuW;

            height = Constants.endMenuH;

            // Centres the window: for a 1280-pixel screen and a 600-pixel window, x = (1280 - 600)
            // / 2 = 340.
            Rect windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
            GUI.Window(0, windowRect, windowVictory, "", skinVictory.GetStyle("Window"));
            // --- Проверка клавиши выхода на экране Победы ---
            if (isPlatformGame && Input.GetKey(KeyCode.Escape))
            {
                // Escape leaves to the map only in platform mode; GetKey is true on every call
                // while the key is held.
                Application.LoadLevel("Map");
            }
            // --------------------------------------------
        }
        else if (isEnded && !isVictory) // Вывод окна при  Проигрыше
        {
            if (tint != null && !tint.gameObject.activeSelf)
            {
                tint.gameObject.SetActive(true);
            }

            width = Constants.endMenuW;

            height = Constants.endMenuH;

            Rect windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
            GUI.Window(0, windowRect, windowFail, "", skinFail.GetStyle("Window"));
            // --- Проверка клавиши выхода на экране Проигрыша ---
            if (isPlatformGame && Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel("Map");
            }
            // --------------------------------------------
        }
        else if (isPaused && !isEnded) // Вывод окна паузы
        {
            // The pause window mutes all audio; the last branch restores it once isPaused is
            // cleared.
            AudioListener.pause = true;

            if (tint != null && !tint.gameObject.activeSelf)
            {
                tint.gameObject.SetActive(true);
            }
            width = Constants.pauseMenuW;
            height = Constants.pauseMenuH;

            Rect windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
            GUI.Window(0, windowRect, windowPause, "", skinPause.GetStyle("Window"));
        }
        else if (!isPaused && !isEnded) // Возобновление игры при сбросе
        {
            // Audio stays paused when sound is turned off in Constants.
            AudioListener.pause = Constants.soundOn ? false : true;

            if (tint != null && tint.gameObject.activeSelf)
            {
                tint.gameObject.SetActive(false);
            }
        }
    }

    void windowVictory(int id)
    {
        GUILayout.Space(0.25f * height);
        // Advances the animated fruit counter while it is below collectedFruits; once it gets
        // there, the delay stops changing.
        if (curFruit < collectedFruits && curDelay <= 0)
        {
            curDelay = delay;
            curFruit++;
        }
        else if (curFruit < collectedFruits && curDelay > 0)
        {
            curDelay -= 0.02f;
        }
        // Float division here, so 7 of 9 fruits shows Floor(77.8) = 77%, the same figure EndLevel
        // saves; Max keeps a level without fruits at 0%.
        GUILayout.Box(Mathf.Floor(100f * curFruit / Mathf.Max(totalFruits, 1)) + "%", skinVictory.GetStyle("BoxFruits"));

        GUILayout.Space(0.07f * height);
        GUILayout.BeginHorizontal();
        GUILayout.Box(showTime, skinVictory.GetStyle("BoxTime"));
        GUILayout.FlexibleSpace();
        GUILayout.Box(totalScore.ToString(), skinVictory.GetStyle("BoxScore"));
        GUILayout.EndHorizontal();

        GUILayout.Space(0.188f * height);

        GUILayout.BeginHorizontal();
        // Offsets are fractions of the window size, so the layout scales with Constants.endMenuW
        // and endMenuH.
        GUILayout.Space(0.26f * width);
        GUILayout.BeginVertical();

        if (GUILayout.Button("", skinVictory.GetStyle("ButtonBack"), GUILayout.MinWidth(10)))
        {
            // Restarts by reloading the current scene by name.
            Application.LoadLevel(Application.loadedLevelName);
        }
        GUILayout.EndVertical();
        GUILayout.Space(0.087f * width);

        GUILayout.BeginVertical();
        GUILayout.Space(0.063f * height);
        if (GUILayout.Button("", skinVictory.GetStyle("ButtonMap"), GUILayout.MinWidth(10)))
        {
            Application.LoadLevel("Map");
        }
        GUILayout.EndVertical();
        GUILayout.Space(0.087f * width);

        GUILayout.BeginVertical();

        int levelNumber = Constants.loadLevelNumber;

        // The Next button is drawn only for level numbers from 1 to totalLevels.
        if (levelNumber >= 1 && levelNumber <= Constants.totalLevels)
        {
            if (GUILayout.Button("", skinVictory.GetStyle("ButtonNext"), GUILayout.MinWidth(10)))
            {
                if (levelNumber == Constants.totalLevels)
                {
                    // After the last level, the Outro scene is loaded in place of a next level.
                    Application.LoadLevel("Outro");
                }
                else
                {
                    string nextLevelName = "Level" + (levelNumber + 1);
                    // If the scene "Level" + (levelNumber + 1) cannot be loaded, the click does nothing
                    // and the level number is left unchanged.
                    if (Application.CanStreamedLevelBeLoaded(nextLevelName))
                    {
                        // The target scene name and number are stored in Constants before the
                        // Loading scene is loaded.
                        Constants.loadLevelName = nextLevelName;
                        Constants.loadLevelNumber = levelNumber + 1;
                        Application.LoadLevel("Loading");
                    }
                }
            }
        }
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    void windowFail(int id)
    {
        // Larger top space than the victory window, which puts its fruit box there.
        GUILayout.Space(0.42f * height);
        GUILayout.BeginHorizontal();
        GUILayout.Box(showTime, skinFail.GetStyle("BoxTime"));
        GUILayout.FlexibleSpace();
        GUILayout.Box(totalScore.ToString(), skinFail.GetStyle("BoxScore"));
        GUILayout.EndHorizontal();

        GUILayout.Space(0.188f * height);
        GUILayout.BeginHorizontal();
        GUILayout.Space(0.26f * width);
        GUILayout.BeginVertical();
        if (GUILayout.Button("", skinFail.GetStyle("ButtonBack"), GUILayout.MinWidth(10)))
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
        GUILayout.EndVertical();
        GUILayout.Space(0.087f * width);
        GUILayout.BeginVertical();
        GUILayout.Space(0.063f * height);
        if (GUILayout.Button("", skinFail.GetStyle("ButtonMap"), GUILayout.MinWidth(10)))
        {
            Application.LoadLevel("Map");
        }
        GUILayout.EndVertical();
        GUILayout.Space(0.087f * width);
        GUILayout.BeginVertical();
        if (GUILayout.Button("", skinFail.GetStyle("ButtonNext"), GUILayout.MinWidth(10)))
        {
        }
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    void windowPause(int id)
    {
        GUILayout.Space(0.709f * height);
        GUILayout.BeginHorizontal();
        GUILayout.Space(0.1145f * width);

        GUILayout.BeginVertical();
        if (GUILayout.Button("", skinPause.GetStyle("ButtonBack"), GUILayout.MinWidth(10)))
        {
            Application.LoadLevel(Application.loadedLevelName);
        }

        GUILayout.EndVertical();
        GUILayout.Space(0.14f * width);

        GUILayout.BeginVertical();
        GUILayout.Space(0.063f * height);
        if (GUILayout.Button("", skinPause.GetStyle("ButtonMap"), GUILayout.MinWidth(10)))
        {
            Application.LoadLevel("Map");
        }
        GUILayout.EndVertical();

        GUILayout.Space(0.14f * width);
        GUILayout.BeginVertical();
        if (GUILayout.Button("", skinPause.GetStyle("ButtonNext"), GUILayout.MinWidth(10)))
        {
            // This button calls Pause.SetPause(true) on the main camera and does not change
            // isPaused here.
            Camera.main.GetComponent<Pause>().SetPause(true);
        }
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
