// Plays the game as the stand-in player does: loads scene 0, sends frames, reads what the screen shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

//The stand-in's scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts with LoadGame, which lays out scene 0 again and sends Awake and Start, so each
/// one begins from a newly built board.
/// </summary>
public class CombinerTests
{
    static bool GameOver()
    {
        return GameObject.Find("gameovertext").GetComponent<Canvas>().enabled;
    }

    static Combiner.buttonclass Tile(string name)
    {
        Combiner combiner = GameObject.Find("Combiner").GetComponent<Combiner>();
        // GetField with no binding flags finds only public fields, so a tile's name lower-cased,
        // e.g. "A1" to a1, must name a public field; tests use it to read or set a tile's colour
        // and level directly.
        return (Combiner.buttonclass)typeof(Combiner).GetField(name.ToLower()).GetValue(combiner);
    }

    //Two tiles of one level and colour: 16 tiles in 3 colours always hold one
    static string[] Pair()
    {
        // Each tile is paired with every later and earlier tile of equal colour and level, and
        // First takes the earliest in tile order; the pigeonhole guarantee needs a board where all
        // tiles share one level, and First throws if nothing matches.
        return tiles.SelectMany(first => tiles.Where(second => second != first && Tile(second).color == Tile(first).color && Tile(second).buttonlevel == Tile(first).buttonlevel)
            .Select(second => new[] { first, second })).First();
    }

    static void Combine(string[] pair)
    {
        // Both frames pass a zero delta time, so the countdown only changes through the clicks
        // themselves.
        Frame(pair[0], 0);
        Frame(pair[1], 0);
    }

    [Fact]
    public void StartShowsAFreshBoard()
    {
        LoadGame();

        Color[] colors = { Color.red, Color.green, Color.blue };
        foreach (string tile in tiles)
        {
            Assert.Equal("1", Text(tile + "Text"));
            Assert.Contains(GameObject.Find(tile).GetComponent<Image>().color, colors);
        }
        Assert.Equal("30.00", Text("timetext"));
        Assert.Equal("0", Text("pointstext"));
        Assert.False(GameOver());
        Assert.Matches(@"^High Score: \d+$", Text("highscoretext"));
    }

    [Fact]
    public void CombiningAPairLevelsUpTheSecondTile()
    {
        LoadGame();
        string[] pair = Pair();

        Frame(pair[0], 0);
        Assert.Equal(pair[0] + " selected", Text("selectiontext"));
        Frame(pair[1], 0);

        Assert.Equal("Let's Go!", Text("selectiontext"));
        Assert.Equal("2", Text(pair[1] + "Text"));
        Assert.Equal("100", Text("pointstext"));
        // The 30.00 start plus 0.75 from the combine; zero delta times keep Update from lowering
        // it.
        Assert.Equal("30.75", Text("timetext"));
        Assert.Equal(1, Tile(pair[0]).buttonlevel);
    }

    //A refused pair scores nothing and ends the selection, so that the next click selects again
    [Theory]
    [InlineData("color")]
    [InlineData("level")]
    [InlineData("same tile")]
    public void RefusedPairIsInvalid(string difference)
    {
        LoadGame();
        string second = difference == "same tile" ? "A1" : "B1";
        // For a colour of 1, 2 or 3, c % 3 + 1 always gives a different one, e.g. 3 becomes 1 and
        // 1 becomes 2.
        Tile("B1").color = difference == "color" ? Tile("A1").color % 3 + 1 : Tile("A1").color;
        // Level 2 against A1's starting level 1 makes only the level differ; the other cases keep
        // both at 1.
        Tile("B1").buttonlevel = difference == "level" ? 2 : 1;

        Frame("A1", 0);
        Frame(second, 0);

        Assert.Equal("Invalid", Text("selectiontext"));
        Assert.Equal("0", Text("pointstext"));
        Frame("C1", 0);
        Assert.Equal("C1 selected", Text("selectiontext"));
    }

    [Fact]
    public void LevelFourScoresABonusAndReplacesBothTiles()
    {
        LoadGame();
        // Two level-3 tiles of one colour; the test expects 200 points and both tiles back at
        // level 1 after combining.
        Tile("A1").buttonlevel = 3;
        Tile("B1").buttonlevel = 3;
        Tile("B1").color = Tile("A1").color;

        Combine(new[] { "A1", "B1" });

        Assert.Equal("200", Text("pointstext"));
        Assert.Equal(1, Tile("A1").buttonlevel);
        Assert.Equal(1, Tile("B1").buttonlevel);
    }

    [Fact]
    public void CountdownEndsInGameOver()
    {
        LoadGame();

        Frame("", 1);
        Assert.Equal("29.00", Text("timetext"));
        Assert.False(GameOver());
        // From 29.00, a 29.5 second frame takes the clock below zero.
        Frame("", 29.5f);
        Assert.True(GameOver());

        Frame("A1", 0);
        // After game over a tile click selects nothing, so the selection text stays empty.
        Assert.Equal("", Text("selectiontext"));
    }

    [Fact]
    public void RestartGivesAFreshGame()
    {
        LoadGame();
        Combine(Pair());
        // Thirty-one seconds outlasts the 30.75 left after the combine.
        Frame("", 31);
        Assert.True(GameOver());

        Frame("r", 0);

        Assert.Equal("0", Text("pointstext"));
        Assert.Equal("30.00", Text("timetext"));
        Assert.False(GameOver());
    }

    [Fact]
    public void HighScoreOutlivesARestartAndANewLaunch()
    {
        // Deleting the stored prefs makes the first launch show a high score of 0.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        LoadGame();
        Assert.Equal("High Score: 0", Text("highscoretext"));

        Combine(Pair());
        Assert.Equal("High Score: 100", Text("highscoretext"));
        Frame("R", 0);
        Frame("A1", 0);
        Assert.Equal("0", Text("pointstext"));
        Assert.Equal("High Score: 100", Text("highscoretext"));
        // A new launch must read the 100 back from the stored prefs.
        LoadGame();
        Assert.Equal("High Score: 100", Text("highscoretext"));
    }
}
