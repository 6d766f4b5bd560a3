// The start: does Unity's part and the player's. It builds the scenes in code, as the scene files
// would, opens SelectLevel, plays the actions given as arguments and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game without a player. Start registers a builder for each scene name, sets a 1080 by
/// 1920 screen and loads SelectLevel; then each argument goes through Act, and Show prints the
/// level list or the board. Act turns an action into a tap or a SelectLevelScene call, and each
/// action ends in Wait. Wait runs Engine.Frame until the game is idle or 1200 frames pass, so Show
/// reads a settled state. Act and Show read scene singletons and static state such as
/// GameManager.m_state, so Start must run first.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        Console.WriteLine(Show());
        foreach (string action in args)
        {
            Act(action);
            Console.WriteLine("> " + action);
            Console.WriteLine(Show());
        }
    }

    public static void Start()
    {
        SceneManager.builders["SelectLevel"] = BuildSelectLevel;
        // MainMenu builds nothing, so after back Show prints just the scene name.
        SceneManager.builders["MainMenu"] = () => { };
        SceneManager.builders["GamePlay"] = BuildGamePlay;
        // The taps given to Act are in these portrait pixels; BallShooterManager turns them into
        // world points through the main camera.
        Screen.SetResolution(1080, 1920, true);
        SceneManager.LoadScene("SelectLevel");
        Wait();
    }

    /// <summary>
    /// "left", "right", "back" or a level number on SelectLevel; "x,y" a tap released at that screen
    /// point. Then frames until the game waits for the player again.
    /// </summary>
    public static void Act(string action)
    {
        // A tap needs exactly two parts, with '.' as the decimal point: "540.5,300" is a tap,
        // while "1,2,3" splits into three parts, falls through to the level branch and matches no
        // button.
        string[] xy = action.Split(',');
        SelectLevelScene select = SelectLevelScene.instance;
        if (xy.Length == 2)
        {
            Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
            // The release is raised for one frame only; leaving it set would let later frames read
            // more releases and shoot again once the next ball is ready.
            Input.mouseButtonUp = true;
            Engine.Frame();
            Input.mouseButtonUp = false;
        }
        else if (SceneManager.GetActiveScene().name != "SelectLevel")
            return;
        else if (action == "left")
            select.ButbbonLeft();
        else if (action == "right")
            select.ButbbonRight();
        else if (action == "back")
            select.ButbbonBack();
        else
        {
            // Only the first panel's buttons are searched, by m_level; a number not among them, or
            // a locked button, leaves the page as it was, though Wait still runs.
            SelectLevelButton button = select.m_panelMap1.m_buttonArray.FirstOrDefault(b => b.m_level.ToString() == action);
            if (button != null && button.GetComponent<Button>().interactable)
                button.ButtonSelect();
        }
        Wait();
    }

    /// <summary>
    /// Another scene than GamePlay waits after its first frame; GamePlay once the result shows, or
    /// once a ball can be shot, nothing is falling and the board had three seconds to swing.
    /// </summary>
    public static void Wait()
    {
        // The 1200 frames bound the wait, so a game that never settles still returns, and Show
        // prints the state it reached.
        for (int frame = 1; frame <= 1200; ++frame)
        {
            Engine.Frame();
            if (frame < 2)
                continue;
            if (SceneManager.GetActiveScene().name != "GamePlay" || GameManager.m_state == GameManager.STATE.STATE_LOSE_WIN)
                return;
            // Counting from frame 180 gives the board its swing time; balls still falling keep
            // m_CountBallNeedDestroy above zero and hold the wait.
            if (frame >= 180 && GameManager.m_state == GameManager.STATE.STATE_WAITING_SHOOT && LevelManager.m_CountBallNeedDestroy <= 0)
                return;
        }
    }

    public static string Show()
    {
        string scene = SceneManager.GetActiveScene().name;
        StringBuilder text = new StringBuilder(scene + "\n");
        if (scene == "SelectLevel")
        {
            SelectLevelScene select = SelectLevelScene.instance;
            text.Append("page " + select.m_TextPage.text + "; level:sprite, x when locked\n");
            foreach (SelectLevelButton b in select.m_panelMap1.m_buttonArray)
                text.Append(b.m_Text.text + ":" + Array.IndexOf(select.m_SpriteArray, b.m_Image.sprite) + (b.GetComponent<Button>().interactable ? " " : "x "));
        }
        else if (scene == "GamePlay")
        {
            LevelManager level = LevelManager.instance;
            for (int row = 1; row <= LevelManager.m_MaxRow; ++row)
            {
                // Even rows are indented by two spaces, half a printed cell, because odd rows sit
                // half a cell to the left on the board.
                text.Append(row % 2 == 0 ? "  " : "");
                for (int col = 1; col <= LevelManager.m_MaxCol; ++col)
                {
                    Ball ball = level.m_CellGridArray[row, col].m_objectBall;
                    // Each cell takes four characters: . for empty, @ for the core, otherwise the
                    // ball's number.
                    text.Append((ball == null ? "." : ball == level.m_BallCore ? "@" : ball.m_numBer.ToString()).PadLeft(4));
                }
                text.Append("\n");
            }
            text.Append("score " + ScoreControl.m_CurrentScore + ", " + GameManager.m_state);
            if (GuiManager.instance.m_PanelWin.activeSelf)
                text.Append(", WIN with " + GuiManager.instance.m_TextStar.text + " stars");
            if (GuiManager.instance.m_PanelLose.activeSelf)
                text.Append(", LOSE");
        }
        return text.ToString();
    }

    static void BuildSoundEngine()
    {
        GameObject go = new GameObject("SoundEngine");
        SoundEngine sound = go.AddComponent<SoundEngine>();
        sound.m_audioSource = go.AddComponent<AudioSource>();
        sound.m_audioSourceArray = Enumerable.Range(0, 6).Select(i => go.AddComponent<AudioSource>()).ToArray();
        // Each public AudioClip field of SoundEngine gets a clip named after the field, so fields
        // such as m_Shoot and m_Win are set before any script plays them.
        foreach (FieldInfo field in typeof(SoundEngine).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(sound, new AudioClip { name = field.Name });
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static void BuildSelectLevel()
    {
        BuildSoundEngine();
        SelectLevelScene select = new GameObject("SelectLevelScene").AddComponent<SelectLevelScene>();
        select.m_SpriteArray = Sprites("stars", 5);
        select.m_TextPage = new GameObject("TextPage").AddComponent<Text>();
        select.m_panelMap1 = BuildPanel();
        select.m_panelMap2 = BuildPanel();
    }

    static LevelPanelMap BuildPanel()
    {
        LevelPanelMap panel = new GameObject("LevelPanelMap").AddComponent<LevelPanelMap>();
        panel.m_buttonArray = new SelectLevelButton[20];
        for (int i = 0; i < 20; ++i)
        {
            // The buttons are named Level1 to Level20; Act and Show find each one's Button, Image
            // and Text on the same object.
            GameObject go = Child(panel.gameObject, "Level" + (i + 1), true);
            go.AddComponent<Button>();
            panel.m_buttonArray[i] = go.AddComponent<SelectLevelButton>();
            panel.m_buttonArray[i].m_Image = go.AddComponent<Image>();
            panel.m_buttonArray[i].m_Text = go.AddComponent<Text>();
        }
        return panel;
    }

    static void BuildGamePlay()
    {
        BuildSoundEngine();
        GameObject camera = new GameObject("Main Camera");
        // The camera, the board and the shooter share x 15.5, the centre between the side walls at
        // 6.5 and 24.5.
        camera.transform.position = new Vector3(15.5f, 0.5f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>();
        SpriteManager sprites = new GameObject("SpriteManager").AddComponent<SpriteManager>();
        sprites.m_BallSpriteStyle1 = Sprites("ball", 11);
        sprites.m_BirdSpriteStyle1 = Sprites("bird", 3);
        Arrow arrow = new GameObject("Arrow").AddComponent<Arrow>();
        // Number n gets red n/9 and green 1 - n/9: number 1 is (0.11, 0.89, 0.5) and number 9 is
        // (1, 0, 0.5).
        arrow.m_Color = Enumerable.Range(1, 9).Select(i => new Color(i / 9f, 1f - i / 9f, 0.5f)).ToArray();
        GameObject board = new GameObject("BallManager");
        // The centre row 8 is at this height and rows are 0.866 apart, so before the board swings
        // row 1 sits at y 10.06 and row 15 at -2.06, just above the line at -2.2.
        board.transform.position = new Vector3(15.5f, 4f, 0f);
        board.AddComponent<Utility>();
        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level.m_BallManager = board;
        level.m_BallPrefab = BuildBall();
        BallShooterManager shooter = new GameObject("BallShooterManager").AddComponent<BallShooterManager>();
        shooter.transform.position = new Vector3(15.5f, -11f, 0f);
        shooter.m_PosNext = new Vector3(12.5f, -12.5f, 0f);
        GuiManager gui = new GameObject("GuiManager").AddComponent<GuiManager>();
        gui.m_Slider = Child(gui.gameObject, "Slider", true).AddComponent<Slider>();
        gui.m_PanelWin = Child(gui.gameObject, "PanelWin", false);
        gui.m_TextStar = gui.m_PanelWin.AddComponent<Text>();
        gui.m_PanelLose = Child(gui.gameObject, "PanelLose", false);
        // The side and top walls bounce the shot; the lose line, the shooter line and the floor are triggers.
        foreach (GameObject wall in new[] { Box("WallLeft", 6.5f, 0f, 1f, 40f, false), Box("WallRight", 24.5f, 0f, 1f, 40f, false), Box("WallTop", 15.5f, 14.5f, 20f, 1f, false) })
            wall.layer = LayerMask.NameToLayer("Wall");
        Box("Wall", 15.5f, -2.2f, 17f, 0.2f, true).AddComponent<Wall>();
        Box("WallBottomShooter", 15.5f, -11f, 17f, 0.2f, true).AddComponent<WallBottom>();
        Box("WallBottom", 15.5f, -15f, 40f, 1f, true).AddComponent<WallBottom>().m_isCheckDestroy = true;
        // Falling balls pass through the board, the shot and each other; waiting balls don't meet.
        int drop = LayerMask.NameToLayer("BubbleDrop"), pre = LayerMask.NameToLayer("BubblePre");
        Physics2D.IgnoreLayerCollision(drop, LayerMask.NameToLayer("Bubble"));
        Physics2D.IgnoreLayerCollision(drop, drop);
        Physics2D.IgnoreLayerCollision(drop, pre);
        Physics2D.IgnoreLayerCollision(pre, pre);
    }

    /// <summary>
    /// The ball prefab, kept inactive; LevelManager and the shooter play its copies.
    /// </summary>
    static GameObject BuildBall()
    {
        // LevelManager moves its copies to the Bubble layer; the shooter's copies keep BubblePre,
        // which ignores BubblePre, so the current ball and the next ball never meet.
        GameObject go = new GameObject("Ball") { layer = LayerMask.NameToLayer("BubblePre"), tag = "Bubble" };
        go.SetActive(false);
        Ball ball = go.AddComponent<Ball>();
        ball.m_SpriteRenderer = go.AddComponent<SpriteRenderer>();
        // With a gravity scale of 0, Physics2D.Step adds no gravity, so a ball moves only by the
        // velocity it is given.
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        // With radius 0.45, two balls meet when their centres are less than 0.9 apart;
        // neighbouring cells are 1 apart, side by side or diagonally (0.5 across, 0.866 down), so
        // balls at rest in adjacent cells don't touch.
        go.AddComponent<CircleCollider2D>().radius = 0.45f;
        ball.m_physicMaterialDrop = new PhysicsMaterial2D();
        ball.m_particleDestroy = Child(go, "ParticleDestroy", false).AddComponent<ParticleSystem>();
        GameObject move = Child(go, "ParticleMove", true);
        ball.m_Particlr = move.AddComponent<ParticleSystem>();
        ball.m_particleMove = move.AddComponent<MyParticalSystemControl>();
        ball.m_particleMove.m_ParticleSystem = ball.m_Particlr;
        ball.m_ScoreEffect = Child(go, "ScoreEffect", false);
        ball.m_ScoreEffect.AddComponent<Animator>();
        GameObject bird = Child(go, "BallBird", true);
        ball.m_BallBird = bird.AddComponent<BallBird>();
        ball.m_BallBird.m_Anim = bird.AddComponent<Animator>();
        ball.m_BallBird.m_Anim.enabled = false;
        ball.m_BallBird.m_Renderer = bird.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool isTrigger)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Boxes get no Rigidbody2D, and Physics2D.Step skips any pair in which neither collider
        // has one, so walls never meet each other.
        box.isTrigger = isTrigger;
        return go;
    }
}
