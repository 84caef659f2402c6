/*
 * Tests that drive the game as a player would: Example.Boot and Example.Tap run engine frames, and
 * the tests then read the scene's texts, colours and square states and the score saved in
 * PlayerPrefs. The helpers locate objects by name in Engine.objects, so they see the scene that is
 * running now. A round is played by tapping the squares whose state differs from the first
 * square's until the manager leaves the Playing state.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using GameState = GameManagerScript.GameState;

// The engine's state is static: the tests of this one class run one at a time, each with its own prefs file
public class GameTests
{
    /// <summary>
    /// Screen point for taps that only move the game on; in world units it is (0, 740), because the
    /// camera subtracts half the 1080 by 1920 screen.
    /// </summary>
    const float BesideX = 540, BesideY = 1700;

    public GameTests()
    {
        // UseFile also drops cached values, so a score saved by one test never reaches another.
        PlayerPrefs.UseFile(Path.GetTempFileName());
    }

    /// <summary>
    /// Find searches only the running scene, which is replaced after a scene load, so each call
    /// returns the current scene's manager.
    /// </summary>
    static GameManagerScript Manager => GameObject.Find("GameManager").GetComponent<GameManagerScript>();

    static SquareScript[] Squares => Engine.objects.Select(o => o.GetComponent<SquareScript>()).Where(s => s != null).ToArray();

    static TextMeshPro Text(string name) => GameObject.Find(name).GetComponent<TextMeshPro>();

    static void StartGame()
    {
        Example.Boot();
        // The screen centre is world (0, 0), inside the 400 by 200 play button. The scene it loads
        // is built on the lift frame that Tap runs next.
        Example.Tap(540, 960);
    }

    // One round: the start tap, then the squares that differ, then the tap that deals the next.
    // A deal that comes out solved ends at the start tap.
    static void PlayRound()
    {
        Example.Tap(BesideX, BesideY);
        while (Manager.gameState == GameState.Playing)
        {
            // Adding 540 and 960 turns the square's world centre back into screen pixels for the
            // tap.
            var odd = Squares.First(s => s.state != Squares[0].state).transform.position;
            Example.Tap(odd.x + 540, odd.y + 960);
        }
        if (Manager.gameState == GameState.GameOver)
        {
            Example.Tap(BesideX, BesideY);
        }
    }

    static void PlayRounds(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayRound();
        }
    }

    [Fact]
    public void MenuShowsSavedPointsAndPlayButtonLoadsGame()
    {
        PlayerConfig.SaveScore(7);
        Example.Boot();
        Assert.Equal("Points: 7", Text("PointsText").text);

        // Screen y 1200 is world y 240, above the button's half height of 100, so the tap misses
        // it and the menu stays.
        Example.Tap(540, 1200);
        Assert.Equal("Menu", Engine.scene);

        Example.Tap(540, 960);
        Assert.Equal("GameScene", Engine.scene);
    }

    [Fact]
    public void RoundEndsWhenAllSquaresAlikeAndNextTapSavesAndDeals()
    {
        StartGame();
        while (Manager.gameState == GameState.Start)
        {
            Example.Tap(BesideX, BesideY);
        }
        Assert.All(Squares, s => Assert.True(s.sr.enabled));
        Assert.Equal("", Text("QuoteText").text);

        PlayRound();
        Assert.All(Squares, s => Assert.False(s.sr.enabled));
        Assert.NotEqual("", Text("QuoteText").text);
        Assert.NotEqual("", Text("LevelText").text);
        Assert.Equal(GameState.Start, Manager.gameState);
        // The saved score is the shown level plus one; two rounds show level "1" and save 2.
        Assert.Equal(uint.Parse(Text("LevelText").text) + 1, PlayerConfig.LoadScore());
    }

    [Fact]
    public void SpeedShownFromFourthRound()
    {
        StartGame();
        PlayRounds(3);
        Assert.Equal("", Text("SpeedText").text);

        Example.Tap(BesideX, BesideY);
        Assert.Matches(@"^\d+\.\d\ds$", Text("SpeedText").text);
    }

    [Fact]
    public void RoundsFiveToEightAreDark()
    {
        StartGame();
        PlayRounds(4);
        Assert.Equal(Color.black, Camera.main.backgroundColor);
        Assert.All(new[] { "QuoteText", "SpeedText", "LevelText" }, name => Assert.Equal(Color.white, Text(name).color));

        PlayRound();
        var dark = new[] { "negQuotes", "philQuotes" }
            .SelectMany(name => (System.Collections.Generic.List<string>)typeof(Quotes).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        Assert.Contains(Text("QuoteText").text, dark);

        PlayRounds(3);
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        Assert.Equal(Color.black, Text("QuoteText").color);
    }

    [Fact]
    public void LevelRisesByOneEachRound()
    {
        StartGame();
        PlayRound();
        Assert.Equal("0", Text("LevelText").text);

        PlayRound();
        Assert.Equal("1", Text("LevelText").text);
        Assert.Equal(2u, PlayerConfig.LoadScore());
    }

    [Fact]
    public void FirstDarkRoundOpensWithBlackOffSquares()
    {
        StartGame();
        PlayRounds(4);
        Assert.All(Squares.Where(s => !s.state), s => Assert.Equal(Color.black, s.sr.color));
    }

    // Counts how often one square toggles itself in three seconds
    static int TogglesInThreeSeconds()
    {
        var square = Squares[0];
        int toggles = 0;
        // 180 frames of 1/60 s each make three seconds. A toggle every half second gives 5 or 6
        // toggles, depending on where the count starts.
        for (int frame = 0; frame < 180; frame++)
        {
            bool state = square.state;
            Engine.Frame();
            toggles += state != square.state ? 1 : 0;
        }
        return toggles;
    }

    [Fact]
    public void HardModeTogglesSquaresEveryHalfSecondAfterRoundHundred()
    {
        StartGame();
        PlayRounds(100);
        Assert.InRange(TogglesInThreeSeconds(), 5, 6);

        PlayRound();
        Assert.InRange(TogglesInThreeSeconds(), 5, 6);
    }
}
