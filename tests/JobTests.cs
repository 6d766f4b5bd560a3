/*
 * Plays the game's scenes as xUnit tests on top of the stub engine. Before each test, the
 * constructor points PlayerPrefs at a new temp file, calls Program.Start and clears the record of
 * sounds played, so no saves or sounds carry over from an earlier test. The helpers write a custom
 * level as level 500, turn a world point into a screen tap, and run frames. The tests drive play
 * through Program.Act, Program.Wait and Engine.Frame, then read state from the game's static
 * instances. Parallel runs are switched off because the engine's object list, the PlayerPrefs path
 * and those instances are all static and shared.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/JOBS.md, played through the example's scene builders and frame loop, each
/// test with its own PlayerPrefs file.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The stub PlayerPrefs reloads whenever PLAYERPREFS_FILE names a different path, so setting it
    /// to a new empty temp file before Program.Start gives every test a blank save.
    /// </summary>
    public JobTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        Program.Start();
        // The sources are cleared after Start, so the later checks on played clips see only sounds
        // that the test itself causes.
        foreach (AudioSource source in SoundEngine.instance.m_audioSourceArray.Append(SoundEngine.instance.m_audioSource))
        {
            source.played.Clear();
            source.isPlaying = false;
        }
    }

    static LevelManager Level => LevelManager.instance;

    static BallShooterManager Shooter => BallShooterManager.instance;

    static SelectLevelButton[] Buttons => SelectLevelScene.instance.m_panelMap1.m_buttonArray;

    /// <summary>
    /// Gives the button's sprite as its position in m_SpriteArray, or -1 if the sprite is not in
    /// the array; the tests expect 0 for an open level and 4 for a locked one.
    /// </summary>
    static int Sprite(SelectLevelButton b) => Array.IndexOf(SelectLevelScene.instance.m_SpriteArray, b.m_Image.sprite);

    static Ball At(int row, int col) => Level.m_CellGridArray[row, col].m_objectBall;

    static Vector3 Cell(int row, int col) => Level.m_CellGridArray[row, col].transform.position;

    /// <summary>
    /// Cast flattens the 2D grid row by row; empty cells and cells without a ball are skipped, and
    /// the core ball is counted too.
    /// </summary>
    static int[] Numbers => Level.m_CellGridArray.Cast<CellGrid>().Where(c => c != null && c.m_objectBall != null).Select(c => c.m_objectBall.m_numBer).ToArray();

    /// <summary>
    /// Opens a level written for the test: rows of ball numbers centred on the core at (8, 8), as level 500.
    /// </summary>
    static void Play(string rows)
    {
        // Writes the rows into Resources/Levels beside the build, the folder the stub
        // Resources.Load reads. The scene load itself only happens at the end of an Engine.Frame.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "level500.txt"), rows);
        ScoreControl.m_LevelCurrent = 500;
        SceneManager.LoadScene("GamePlay");
        Program.Wait();
    }

    /// <summary>
    /// Taps the screen over a world point.
    /// </summary>
    static void Shoot(Vector3 at)
    {
        Camera camera = Camera.main;
        float h = camera.orthographicSize * 2f;
        // Inverts Camera.ScreenToWorldPoint. With orthographicSize 15 on a 1080x1920 screen, h =
        // 30 and the visible width is 16.875, so a point level with the camera maps to the centre,
        // (540, 960).
        float x = ((at.x - camera.transform.position.x) / (h * Screen.width / Screen.height) + 0.5f) * Screen.width;
        float y = ((at.y - camera.transform.position.y) / h + 0.5f) * Screen.height;
        // Invariant culture keeps the decimal separator a point whatever the machine's locale is.
        Program.Act(x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture));
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
            Engine.Frame();
    }

    [Fact]
    public void SelectLevelOpensOnTheFirstPageWithOnlyLevelOneOpen()
    {
        Assert.Equal("1/21", SelectLevelScene.instance.m_TextPage.text);
        Assert.Equal(Enumerable.Range(1, 20), Buttons.Select(b => int.Parse(b.m_Text.text)));
        Assert.Equal(0, Sprite(Buttons[0]));
        Assert.True(Buttons[0].GetComponent<Button>().interactable);
        Assert.All(Buttons.Skip(1), b => Assert.Equal((4, false), (Sprite(b), b.GetComponent<Button>().interactable)));
    }

    [Fact]
    public void PagesWrapBetweenOneAndTwentyOne()
    {
        Program.Act("left");
        Assert.Equal("21/21", SelectLevelScene.instance.m_TextPage.text);
        // There are 20 levels on each of 21 pages, so page 21 starts at (21 - 1) * 20 + 1 = 401.
        Assert.Equal(401, Buttons[0].m_level);
        Program.Act("right");
        Assert.Equal("1/21", SelectLevelScene.instance.m_TextPage.text);
    }

    [Fact]
    public void BackGoesToTheMainMenu()
    {
        Program.Act("back");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OnlyAnUnlockedLevelOpensGamePlayWithAClick()
    {
        AudioSource source = SoundEngine.instance.m_audioSource;
        // Level 2 is still locked, so the tap must leave the scene unchanged and play no click.
        Program.Act("2");
        Assert.Equal("SelectLevel", SceneManager.GetActiveScene().name);
        Assert.Empty(source.played);
        Program.Act("1");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(1, ScoreControl.m_LevelCurrent);
        Assert.Equal(new[] { SoundEngine.instance.m_click }, source.played);
    }

    [Fact]
    public void ProgressSavedIsReadAgainInANewRun()
    {
        // Level 45 is unlocked and levels 41 and 44 get 3 and 2 stars. After saving, the file is
        // copied to a new path so that PlayerPrefs must reload from disk, and the statics are
        // cleared so the checks after Program.Start rest only on what is read back.
        ScoreControl.m_LevelUnlock.NUM = 45;
        ScoreControl.m_StarLevel.NUM[41] = 3;
        ScoreControl.m_StarLevel.NUM[44] = 2;
        ScoreControl.saveGame();
        string copy = Path.GetTempFileName();
        File.Copy(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), copy, true);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", copy);
        ScoreControl.m_LevelUnlock = null;
        ScoreControl.m_StarLevel = null;
        Program.Start();
        // With level 45 unlocked the list opens on page 3, levels 41 to 60. Buttons 0 to 5 are
        // levels 41 to 46: 41 and 44 show their stars, 45 is the open one, and 46 is locked.
        Assert.Equal("3/21", SelectLevelScene.instance.m_TextPage.text);
        Assert.Equal(new[] { 3, 1, 1, 2, 0, 4 }, Buttons.Take(6).Select(Sprite));
        Assert.True(Buttons[4].GetComponent<Button>().interactable);
        Assert.False(Buttons[5].GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheChosenLevelIsLaidAroundItsCore()
    {
        Program.Act("1");
        string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "level1.txt"));
        // The board holds every non-zero number of the file plus the core ball, hence Length - 1;
        // the three-star score expected is 400 per ball.
        int count = rows.SelectMany(r => r.Split(' ')).Count(n => n != "0");
        Assert.Equal(count, Numbers.Length - 1);
        Assert.Equal(400 * count, ScoreControl.m_MaxScore3Star);
        Assert.Same(Level.m_BallCore, At(8, 8));
        Ball bird = At(7, 7), copy = At(7, 9);
        Assert.Equal((11, 10), (bird.m_numBer, copy.m_numBer));
        Assert.Equal("bird0", bird.m_BallBird.m_Renderer.sprite.name);
        Assert.Equal("ball9", copy.m_SpriteRenderer.sprite.name);
        Assert.True(copy.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal((LayerMask.NameToLayer("Bubble"), "Bubble"), (copy.gameObject.layer, copy.gameObject.tag));
        // The 3 is the number of decimal places compared.
        Assert.Equal(Cell(7, 9).x, copy.transform.position.x, 3);
    }

    [Fact]
    public void TheCameraFitsATallScreen()
    {
        Program.Act("1");
        Assert.Equal(15f, Camera.main.orthographicSize);
        Assert.Equal(0f, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void AShotSticksInTheNearestFreeCellAndSwingsTheBoard()
    {
        // Three rows and three columns centred on the core at (8, 8) cover rows 7 to 9 and columns
        // 7 to 9, so the single 1 sits at (9, 8), just below the core. A shot aimed 0.3 to the
        // right of it is expected to stick at (10, 8).
        Play("0 0 0\n0 0 0\n0 1 0");
        Ball shot = Shooter.m_BallCurrent;
        Shoot(Cell(9, 8) + new Vector3(0.3f, 0f, 0f));
        Assert.Equal((10, 8), (shot.m_row, shot.m_col));
        Assert.Same(shot, At(10, 8));
        Assert.Equal(Cell(10, 8).y, shot.transform.position.y, 3);
        Assert.Same(Level.m_BallManager.transform, shot.transform.parent);
        Assert.True(Level.m_BallManager.transform.rotation != Quaternion.identity);
    }

    [Fact]
    public void ThreeOfAColourLeaveTwoStickAndWhatNoLongerHangsFromTheCoreDrops()
    {
        // Here the bird ball 11 is at (9, 7), the 1 at (9, 8) and the 2 at (7, 8), next to the
        // core. The first shot of colour 1 makes only two 1s. The second makes three, which clears
        // them, and the bird then has nothing holding it to the core.
        Play("0 2 0\n0 0 0\n11 1 0");
        Ball bird = At(9, 7), two = At(7, 8);
        Ball first = Shooter.m_BallCurrent;
        first.m_numBer = 1;
        Shoot(Cell(9, 8));
        Assert.Equal(new[] { 1, 1 }, Numbers.Where(n => n == 1));
        Assert.Equal(0, LevelManager.m_CountBallNeedDestroy);
        Shooter.m_BallCurrent.m_numBer = 1;
        Shoot(first.transform.position);
        Assert.DoesNotContain(1, Numbers);
        Assert.Equal(Ball.BALL_STATE.STATE_DROP, bird.m_State);
        Assert.Same(two, At(7, 8));
        Assert.Equal(GameManager.STATE.STATE_WAITING_SHOOT, GameManager.m_state);
    }

    [Fact]
    public void FallingBallsScoreOnTheFloorAndAreRemoved()
    {
        Play("0 0 0\n0 0 0\n0 1 1");
        // The destroyed balls compare equal to null through the stub's operator, but their fields
        // can still be read for the checks below.
        Ball[] balls = { At(9, 8), At(9, 9), Shooter.m_BallCurrent };
        Shoot(Cell(9, 8) + new Vector3(0.5f, 0f, 0f));
        // 100 frames are 100/60 of a second, or about 1.67 s, of game time.
        Frames(100);
        Assert.All(balls, b => Assert.True(b == null && b.m_ScoreEffect.activeSelf && !b.m_SpriteRenderer.enabled));
        // Each ball's score is read from the digits after the 14th character of the state its
        // score effect played.
        Assert.Equal(ScoreControl.m_CurrentScore, balls.Sum(b => int.Parse(b.m_ScoreEffect.GetComponent<Animator>().playedState.Substring(14))));
        Assert.Equal((float)ScoreControl.m_CurrentScore / ScoreControl.m_MaxScore3Star, GuiManager.instance.m_Slider.value, 3);
    }

    [Fact]
    public void TheColourCopyBallTakesTheColourOfTheShot()
    {
        // The 10 is the colour copy ball. After the hit it must take the shot's number and the
        // matching "ball" sprite, numbered one lower.
        Play("0 0 0\n0 0 0\n0 10 0");
        Ball shot = Shooter.m_BallCurrent;
        Shoot(Cell(9, 8));
        Assert.Equal(shot.m_numBer, At(9, 8).m_numBer);
        Assert.Equal("ball" + (shot.m_numBer - 1), At(9, 8).m_SpriteRenderer.sprite.name);
    }

    [Fact]
    public void AHitBirdBallFreesItsBirdAndLeavesTheBoard()
    {
        Play("0 0 0\n0 0 0\n0 11 0");
        Ball ball = At(9, 8);
        BallBird bird = ball.m_BallBird;
        Shoot(Cell(9, 8));
        Assert.Null(bird.transform.parent);
        Assert.Equal("Anim1", bird.m_Anim.playedState);
        Assert.Contains(SoundEngine.instance.m_bird, SoundEngine.instance.m_audioSourceArray.SelectMany(s => s.played));
        Assert.Equal((0, Ball.BALL_STATE.STATE_DROP), (ball.m_numBer, ball.m_State));
        // 300 frames are five seconds of game time, enough for the freed bird to be destroyed.
        Frames(300);
        Assert.True(bird == null);
    }

    [Fact]
    public void TheNextBallComesToTheShooterInAColourStillOnTheBoard()
    {
        Play("0 2 0\n0 0 0\n0 1 1");
        // Both shooter balls are made colour 1. Once the 1s are cleared only the 2 is left on the
        // board, so the next ball is expected to turn 2.
        Ball next = Shooter.m_BallNext;
        Shooter.m_BallCurrent.m_numBer = 1;
        next.m_numBer = 1;
        Shoot(Cell(9, 8) + new Vector3(0.5f, 0f, 0f));
        Assert.Same(next, Shooter.m_BallCurrent);
        Assert.Equal(Shooter.transform.position.x, next.transform.position.x);
        Assert.Equal(Shooter.m_PosNext.x, Shooter.m_BallNext.transform.position.x);
        Assert.Equal((2, 2), (next.m_numBer, Shooter.m_BallNext.m_numBer));
        Assert.Equal(GameManager.STATE.STATE_WAITING_SHOOT, GameManager.m_state);
    }

    [Fact]
    public void AShotThatFallsBackAcrossTheShooterLineDropsAndPlayGoesOn()
    {
        Play("0 0 0\n0 0 0\n0 1 1");
        Ball shot = Shooter.m_BallCurrent, next = Shooter.m_BallNext;
        Shoot(new Vector3(9f, 14f, 0f));
        Assert.Equal((Ball.BALL_STATE.STATE_DROP, LayerMask.NameToLayer("BubbleDrop")), (shot.m_State, shot.gameObject.layer));
        Assert.Equal(new[] { 1, 1 }, Numbers.Where(n => n == 1));
        Assert.Same(next, Shooter.m_BallCurrent);
        Assert.Equal(GameManager.STATE.STATE_WAITING_SHOOT, GameManager.m_state);
    }

    [Fact]
    public void ClearingTheBoardWinsWithStarsUnlocksTheNextLevelAndSaves()
    {
        Play("0 0 0\n0 0 0\n0 1 1");
        Shoot(Cell(9, 8) + new Vector3(0.5f, 0f, 0f));
        Assert.Equal(GameManager.STATE.STATE_LOSE_WIN, GameManager.m_state);
        Assert.True(GuiManager.instance.m_PanelWin.activeSelf);
        Assert.Equal(0, LevelManager.m_CountBallNeedDestroy);
        int star = ScoreControl.m_StarLevel.NUM[500];
        Assert.InRange(star, 1, 3);
        Assert.Equal(star.ToString(), GuiManager.instance.m_TextStar.text);
        Assert.Equal(501, ScoreControl.m_LevelUnlock.NUM);
        Assert.Contains("UNBLOCK=501", File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
        Assert.Equal(SoundEngine.instance.m_Win, SoundEngine.instance.m_audioSource.played.Last());
    }

    [Fact]
    public void AStuckBallOnTheLoseLineLosesAndSavesNothing()
    {
        // An arm of 1s hangs down to the left; a shot at the arm of 2s on the right swings it down.
        Play(string.Concat(Enumerable.Repeat("0 0 0 0 0 0 0\n", 6)) + "0 0 0 0 2 2 2\n0 0 0 1 0 0 0\n0 0 1 0 0 0 0\n0 0 1 0 0 0 0\n0 1 0 0 0 0 0\n0 1 0 0 0 0 0\n1 0 0 0 0 0 0");
        // The 13 rows and 7 columns sit on rows 2 to 14 and columns 5 to 11, so the core at (8, 8)
        // is the 0 in the fourth place of the seventh row. The 2s fill (8, 9) to (8, 11), and the
        // arm of 1s runs from (9, 8) down to (14, 5). Colour 9 matches nothing, so the shot only
        // swings the board.
        Shooter.m_BallCurrent.m_numBer = 9;
        Shoot(Cell(8, 11));
        Assert.Equal(GameManager.STATE.STATE_LOSE_WIN, GameManager.m_state);
        Assert.True(GuiManager.instance.m_PanelLose.activeSelf);
        Assert.False(GuiManager.instance.m_PanelWin.activeSelf);
        Assert.Equal(1, ScoreControl.m_LevelUnlock.NUM);
        // A lost level must write nothing, so the temp file stays empty.
        Assert.Empty(File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
        Assert.Equal(SoundEngine.instance.m_lose, SoundEngine.instance.m_audioSource.played.Last());
    }

    [Fact]
    public void OneSoundEngineIsKeptAcrossScenesAndUsesAFreeSource()
    {
        SoundEngine sound = SoundEngine.instance;
        Program.Act("1");
        Assert.Same(sound, SoundEngine.instance);
        Assert.False(sound == null);
        // Marking source 0 as busy means the shot sound must go to the next source that is free.
        sound.m_audioSourceArray[0].isPlaying = true;
        Shoot(Cell(11, 8));
        Assert.DoesNotContain(sound.m_Shoot, sound.m_audioSourceArray[0].played);
        Assert.Contains(sound.m_Shoot, sound.m_audioSourceArray[1].played);
    }

    [Fact]
    public void TransformDataClonesAPose()
    {
        // The parent at (1, 2) is turned 90 degrees about Vector3.back. The child's world offset
        // (0, 3) is rotated back by the inverse, which gives the local position (-3, 0). Because
        // SetParent keeps the world rotation, the child's local rotation becomes the parent's
        // inverse, AngleAxis(-90, back).
        Transform parent = new GameObject("Parent").transform, child = new GameObject("Child").transform;
        parent.position = new Vector3(1f, 2f, 0f);
        parent.localRotation = Quaternion.AngleAxis(90f, Vector3.back);
        child.position = new Vector3(1f, 5f, 0f);
        child.SetParent(parent);
        child.localScale = new Vector3(-1f, 1f, 1f);
        TransformData data = TransformData.Clone(child);
        Assert.Equal(5f, data.m_position.y, 3);
        Assert.Equal(-3f, data.m_localPosition.x, 3);
        Assert.Equal(0f, data.m_localPosition.y, 3);
        Assert.True(data.m_rotation == Quaternion.identity && data.m_localRotation == Quaternion.AngleAxis(-90f, Vector3.back));
        Assert.Equal(-1f, data.m_localScale.x);
        Assert.Same(parent, data.m_parent);
    }
}
