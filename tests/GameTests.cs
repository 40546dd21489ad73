/*
 * xUnit tests that play the game through the engine's global state and read the console output
 * that Debug.Log and the sound calls write into a StringWriter. xUnit makes a new instance per
 * test, so the constructor resets that state each time. Helpers turn a piece into a screen tap
 * plus one frame, invoke win-panel buttons directly and run enough frames to reach Main or finish
 * a level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: each test starts in a freshly loaded Menu, with no stored
/// unlock, and posts taps at a piece's screen point, runs frames and clicks the win panel.
/// </summary>
public class GameTests
{
    const string ad = "ad: an interstitial ad would show";

    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // File.Delete raises no error when the file is absent; with it gone, PlayerPrefs.GetInt
        // gives 0 for every key.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Console.SetOut(log);
        SceneManager.LoadScene("Menu");
        // One frame finishes the pending load, so Menu's objects exist when the test body starts.
        Engine.Frame(1f / 60);
    }

    [Fact]
    public void startsInMenuAndKeepsTheManagerIntoMain()
    {
        Engine.Frame(1f / 60);
        GameManager manager = GameManager.Instance;
        Assert.Equal("TwoCamera", manager.boxCamera.name);
        manager.hideInstantiatebox();
        Assert.False(manager.instantiateBox.gameObject.activeSelf);
        manager.showInstantiatebox();
        Assert.True(manager.instantiateBox.gameObject.activeSelf);
        // 3.2 seconds at a 1/60 step rounds to 192 frames; the test expects Main to be loaded by
        // then.
        Engine.Run(3.2f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Same(manager, GameManager.Instance);
        manager.showboxCamera();
        Assert.True(manager.boxCamera.gameObject.activeSelf);
    }

    [Fact]
    public void bagAnimationLeadsIntoMain()
    {
        // 1.1 seconds passes the one-second wait in Scenes.playBagAnimation, so the bag's
        // animation event has run.
        Engine.Run(1.1f);
        GameObject bag = GameObject.Find("daiziPrefab(Clone)");
        Assert.Equal(-0.15f, bag.transform.position.z, 3);
        Assert.Equal(new[] { "zzzAnimatorEvent", ad, "sound: drops" }, lines());
        Engine.Run(1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Engine.Run(1f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.boxCamera.gameObject.activeSelf);
        Engine.Run(1f);
        // The engine's == is needed: a destroyed bag is not a null reference, so Assert.Null would
        // fail.
        Assert.True(bag == null);
    }

    [Fact]
    public void correctTapFliesThePieceIntoItsSlot()
    {
        toMain();
        block first = pieces()[0];
        Transform slot = first.m_Target.transform;
        tap(first);
        Assert.Equal(1, GameManager.Instance.Index);
        // This is the second piece's sprite: Scenes names sprites by tag with the unpadded
        // xiaoji_{0} pattern, numbered from 1.
        Assert.Equal("xiaoji_2", tips.Instance.tipsBg.sprite.name);
        Engine.Run(2f);
        // Vector3 equality allows 1e-5, but Quaternion compares field for field, so the flight
        // must end exactly on the slot's rotation.
        Assert.Equal(slot.position, first.transform.position);
        Assert.Equal(slot.rotation, first.transform.rotation);
        Assert.Equal(new Vector3(1, 1, 1), first.transform.localScale);
        Assert.Equal(new[] { "sound: down0", "sound: down" }, lines().Where(line => line.StartsWith("sound")));
    }

    [Fact]
    public void wrongTapWobblesOnePieceAtATime()
    {
        toMain();
        block[] all = pieces();
        Quaternion turned = Quaternion.Euler(new Vector3(0, 45, 0));
        all[2].transform.rotation = turned;
        tap(all[2]);
        Engine.Run(0.5f);
        Assert.NotEqual(turned, all[2].transform.rotation);
        // A second wrong tap while all[2] still wobbles is expected to leave all[3] unturned and
        // play no second downLose sound.
        tap(all[3]);
        Engine.Run(0.5f);
        Assert.Equal(Quaternion.identity, all[3].transform.rotation);
        Assert.Equal(1, lines().Count(line => line == "sound: downLose"));
        // The wobble turns about the piece's own pose: it keeps its 45 degrees about y.
        Assert.Equal(45f, all[2].transform.localEulerAngles.y, 1);
        // After 2.5 seconds more the wobble is over: the pose is back and a wrong tap sounds
        // again.
        Engine.Run(2.5f);
        Assert.Equal(turned, all[2].transform.rotation);
        tap(all[3]);
        Assert.Equal(2, lines().Count(line => line == "sound: downLose"));
        Assert.Equal(0, GameManager.Instance.Index);

        GameManager.Instance.isGameOver = true;
        tap(all[0]);
        Assert.Equal(0, GameManager.Instance.Index);
    }

    [Fact]
    public void lastPiecePlacedEndsTheLevel()
    {
        toMain();
        block[] all = pieces();
        foreach (block piece in all.SkipLast(1))
        {
            tap(piece);
        }

        Engine.Run(2f);
        Assert.False(GameManager.Instance.isGameOver);
        Assert.False(winPanel().gameObject.activeSelf);
        tap(all.Last());
        Engine.Run(2f);
        Assert.True(GameManager.Instance.isGameOver);
        Assert.True(winPanel().gameObject.activeSelf);
    }

    [Fact]
    public void closeHidesTheWinPanel()
    {
        completeLevel();
        click("Image/close");
        Assert.False(winPanel().gameObject.activeSelf);
        Assert.Equal("sound: Button", lines().Last());
    }

    [Fact]
    public void nextLevelUnlocksThenLoadsTheNextLevel()
    {
        completeLevel();
        click("nextLevel");
        Assert.Equal(1, PlayerPrefs.GetInt("7"));
        Assert.Equal((int) GameManager.Wan.xiaoji, GameManager.Instance.curLevel);
        click("nextLevel");
        Assert.Equal((int) GameManager.Wan.love, GameManager.Instance.curLevel);
        Assert.False(GameManager.Instance.isGameOver);
        block first = pieces()[0];
        Assert.Equal("Box001", first.tag);
        tap(first);
        Assert.Equal(1, GameManager.Instance.Index);
    }

    [Fact]
    public void homeLoadsTheMenuAndItsBagLeadsIntoMain()
    {
        completeLevel();
        click("home");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Engine.Run(3.2f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void adAfterEveryThirdCorrectPiece()
    {
        toMain();
        block[] all = pieces();
        // The ad count is read after each of the first six correct taps: one ad after the third
        // and one after the sixth, none between.
        int[] adsAfterEach = all.Take(6).Select(piece =>
        {
            tap(piece);
            return lines().Count(line => line == ad);
        }).ToArray();
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, adsAfterEach);
    }

    [Fact]
    public void pianoPiecesTakeTheSlotScaleAndGeneratedTags()
    {
        // Set before toMain so Main is built for piano: 36 pieces tagged gangqin_01 to gangqin_36,
        // so the tenth is gangqin_10.
        GameManager.Instance.curLevel = (int) GameManager.Wan.piano;
        toMain();
        block[] all = pieces();
        foreach (block piece in all.Take(10))
        {
            tap(piece);
        }

        Assert.Equal("gangqin_10", all[9].tag);
        Assert.Equal(10, GameManager.Instance.Index);
        // The test expects a placed piano piece to carry its slot's 1.2 scale, where the first
        // level's piece ends at 1.
        Assert.Equal(all[0].m_Target.transform.localScale, all[0].transform.localScale);
    }

    string[] lines() => log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);

    static block[] pieces() => Object.FindObjectsOfType<block>().OrderBy(piece => piece.number).ToArray();

    static Transform winPanel() => GameObject.Find("Canvas").transform.Find("gameWin");

    static void tap(block piece)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(piece.transform.position);
        Engine.Tap(point.x, point.y);
        // Tap only posts the point; this frame delivers it to the game's Update and then clears
        // the tap flag.
        Engine.Frame(1f / 60);
    }

    static void click(string button)
    {
        // Unlike the host's click, this invokes the listeners even when the button is hidden.
        winPanel().Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Frame(1f / 60);
    }

    void toMain()
    {
        Engine.Run(3.2f);
        log.GetStringBuilder().Clear();
    }

    void completeLevel()
    {
        toMain();
        foreach (block piece in pieces())
        {
            tap(piece);
        }

        Engine.Run(2f);
    }
}
