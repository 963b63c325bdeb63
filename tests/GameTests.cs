/*
 * Drives the whole game through the host. The constructor deletes the saved prefs file, loads a
 * fresh scene and runs its first frame. Each test then presses Space, runs frames and checks the
 * screen line, positions or the manager's fields. Press holds Space for exactly one frame,
 * StartRun waits 80 frames before that press, Rolled measures how far the ball moves, and Steer,
 * with the left flag it keeps, turns the ball along the generated path one frame at a time. The
 * static properties read through GameManager.instance and Scene, so they always see the current
 * scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
    private static GameManager game => GameManager.instance;
    private static Vector3 ballAt => Scene.ball.transform.position;
    private static Vector3 cameraAt => Scene.follower.transform.position;
    /// <summary>
    /// Which way Steer last turned the ball; false means heading along +z, the way a run starts.
    /// </summary>
    private bool left;

    public GameTests()
    {
        // PlayerPrefs reads this file on every call, so deleting it gives each test the defaults,
        // such as the best score of 5.
        File.Delete("playerprefs.txt");
        Scene.Load();
        Host.Frame();
    }

    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    private static void Press()
    {
        Input.Press(KeyCode.Space);
        Host.Frame();
    }

    private static void StartRun()
    {
        // 80 frames are 1.6 seconds at a Time.deltaTime of 0.02 s; a press in the first frame
        // after loading does not start a run, as SpaceStartsARunOnlyOnTheGround shows.
        Run(80);
        Press();
    }

    // Lets the last key's velocity settle for a frame, then tells how far the ball rolls in three frames.
    private static Vector3 Rolled()
    {
        Run(1);
        Vector3 from = ballAt;
        Run(3);
        Vector3 d = ballAt - from;
        // y is left unrounded, so a ball that sinks or rises at all fails the check; at speed 3,
        // three 0.02 s frames roll 0.18.
        return new Vector3(MathF.Round(d.x, 2), d.y, MathF.Round(d.z, 2));
    }

    private static int TileOfBall()
    {
        Vector3 b = ballAt;
        // Gives -1 when the ball is over no tile of the path, for example after falling off.
        return LevelGenerator.instance.blocks.FindIndex(k => Math.Abs(k.transform.position.x - b.x) < 0.5f && Math.Abs(k.transform.position.z - b.z) < 0.5f);
    }

    // Presses Space where the next tile of the path lies the other way.
    private void Steer()
    {
        var path = LevelGenerator.instance.blocks;
        int at = TileOfBall();
        if (at >= 0)
        {
            Vector3 here = path[at].transform.position;
            bool nextLeft = path[at + 1].transform.position.x < here.x;
            // Turns only once the ball has reached the tile's centre line in its current heading:
            // x at or past it going left, z at or past it going forward.
            if (nextLeft != left && (left ? ballAt.x <= here.x : ballAt.z >= here.z))
            {
                left = nextLeft;
                Input.Press(KeyCode.Space);
            }
        }
        Host.Frame();
    }

    [Fact]
    public void StartShowsTheMenuWithDefaults()
    {
        Assert.StartsWith("Tap to play | 0 | 5 | 0 $ | 0 games! |", Scene.Screen());
    }

    [Fact]
    public void SecondCopiesDestroyThemselves()
    {
        GameManager first = game;
        LevelGenerator level = LevelGenerator.instance;
        new GameObject().AddComponent<GameManager>();
        new GameObject().AddComponent<LevelGenerator>();
        Run(2);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<GameManager>());
        Assert.Equal(new[] { level }, Object.FindObjectsOfType<LevelGenerator>());
    }

    [Fact]
    public void LevelIsAZigzagFromTheStartTile()
    {
        var path = LevelGenerator.instance.blocks;
        Assert.Equal(10, path.Count);
        Assert.Equal(Vector3.zero, path[0].transform.position);
        for (int i = 1; i < path.Count; i++)
        {
            Vector3 step = path[i].transform.position - path[i - 1].transform.position;
            Assert.True(step == new Vector3(0, 0, 1) || step == new Vector3(-1, 0, 0));
        }
        Block start = Assert.Single(Object.FindObjectsOfType<Block>().Except(path));
        Assert.Equal(new Vector3(0, 0, -1), start.transform.position);
        foreach (Crystal c in Object.FindObjectsOfType<Crystal>())
        {
            Assert.Contains(path, b => b.transform.position + Vector3.up == c.transform.position);
        }
    }

    [Fact]
    public void SpaceStartsARunOnlyOnTheGround()
    {
        Press();
        Assert.False(game.hasStarted);
        StartRun();
        Assert.True(game.hasStarted);
        Assert.Equal(1, game.nbGame);
        Assert.StartsWith("1 | 5 | ball", Scene.Screen());
    }

    [Fact]
    public void BallRollsAndEachSpaceTurnsIt()
    {
        StartRun();
        Assert.Equal(new Vector3(0, 0, 0.18f), Rolled());
        Press();
        Assert.Equal(new Vector3(-0.18f, 0, 0), Rolled());
        Press();
        Assert.Equal(new Vector3(0, 0, 0.18f), Rolled());
    }

    [Fact]
    public void TilesScoreDropAndAreReplacedAhead()
    {
        Block first = LevelGenerator.instance.blocks[0];
        StartRun();
        var path = LevelGenerator.instance.blocks;
        // At least 200 steered frames, then more until the ball is within 0.3, counted as |dx| +
        // |dz|, of its tile's centre.
        for (int i = 0; i < 200 || path[TileOfBall()].transform.position - ballAt is var d && Math.Abs(d.x) + Math.Abs(d.z) > 0.3f; i++) Steer();
        int at = TileOfBall();
        Vector3 tile = path[at].transform.position;
        // For a tile at x -3, z 5 the expected score is 2 + 3 + 5 = 10.
        Assert.Equal(2 - tile.x + tile.z, game.score);
        // The ball's tile plus ten more ahead remain in the path list.
        Assert.Equal(11, path.Count - at);
        Assert.Equal(0f, path[at - 1].transform.position.y);
        Assert.Contains(path, b => b.transform.position.y < 0);
        Assert.DoesNotContain(first, path);
        Assert.DoesNotContain(first, Object.FindObjectsOfType<Block>());
    }

    [Fact]
    public void CrystalAddsTwoMoneyAndGoes()
    {
        // One unit above the first path tile, where the run heads first.
        GameObject crystal = Object.Instantiate(Scene.crystal, new Vector3(0, 1, 0), Quaternion.identity);
        StartRun();
        Run(20);
        Assert.Equal(2, game.money);
        Assert.DoesNotContain(crystal.GetComponent<Crystal>(), Object.FindObjectsOfType<Crystal>());
    }

    [Fact]
    public void FallingOffResetsTheGame()
    {
        // Far from the path, so only the reset can remove it.
        GameObject crystal = Object.Instantiate(Scene.crystal, new Vector3(50, 1, 50), Quaternion.identity);
        StartRun();
        // An immediate turn sends the ball along -x, away from the path, which runs along +z from
        // the start tile.
        Press();
        Run(30);
        Assert.False(Scene.ball.isAllowed);
        Vector3 camera = cameraAt;
        Run(5);
        Assert.Equal(camera, cameraAt);
        for (int i = 0; i < 200 && game.hasStarted; i++) Host.Frame();
        Assert.StartsWith("Tap to play | 0 | 5 | 0 $ | 1 games! | ball 0.00", Scene.Screen());
        // After the reset the ball is back over the start tile, and the camera is above it.
        Assert.Equal(new Vector3(0, 0, -1), ballAt with { y = 0 });
        Assert.Equal(ballAt with { y = 0 }, cameraAt with { y = 0 });
        Assert.DoesNotContain(crystal.GetComponent<Crystal>(), Object.FindObjectsOfType<Crystal>());
        Assert.Equal(Vector3.zero, LevelGenerator.instance.blocks[0].transform.position);
    }

    [Fact]
    public void BestScoreIsRaisedOnlyWhenBeaten()
    {
        // The default best is 5, so 4 leaves it and 8 replaces it.
        game.score = 4;
        game.ResetGame();
        Assert.Equal(5, game.highscore);
        game.score = 8;
        game.ResetGame();
        Assert.Equal(8, game.highscore);
    }

    [Fact]
    public void CameraFollowsAtAFixedHeight()
    {
        float height = cameraAt.y;
        StartRun();
        Run(10);
        Assert.Equal(ballAt with { y = height }, cameraAt);
    }

    [Fact]
    public void QuitSavesAndTheNextStartLoads()
    {
        StartRun();
        game.money = 4;
        game.highscore = 9;
        // Scene.Load calls Host.Reset, which clears the quitting handler, so the values shown come
        // from the prefs file, which nothing deletes between the two loads.
        Application.Quit();
        Scene.Load();
        Host.Frame();
        Assert.StartsWith("Tap to play | 0 | 9 | 4 $ | 1 games!", Scene.Screen());
    }

    [Fact]
    public void HudShowsScoreAndBestEveryFrame()
    {
        game.score = 42;
        game.highscore = 50;
        // One frame is enough for the HUD to show fields set directly.
        Host.Frame();
        Assert.StartsWith("Tap to play | 42 | 50 |", Scene.Screen());
    }
}
