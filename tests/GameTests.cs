using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The snake game's jobs, played through the example's scene and the stand-in's frames.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, and Build begins with Engine.NewScene, so no
    /// objects or tilt carry over between tests.
    /// </summary>
    readonly GameManager manager = GameScene.Build();

    static void Frames(int n)
    {
        for (; n > 0; n--)
            Engine.Frame();
    }

    // Five 0.02 s frames sum to just under 0.1 in floats, so the snake steps on every sixth frame.
    static void Steps(int n) => Frames(6 * n);

    Vector3 Head => manager.snake.transform.position;

    /// <summary>
    /// The Vector3 == operator allows for float noise. Assert.Equal would use Equals, which
    /// compares exactly and fails on sums such as 22 steps of 0.4.
    /// </summary>
    static void AssertAt(float x, float y, Vector3 position) =>
        Assert.True(position == new Vector3(x, y, 0), $"expected ({x}, {y}), was {position}");

    /// <summary>
    /// Only layer 10 counts here: food the snake has eaten is expected on layer 9 and is left out.
    /// </summary>
    static FoodItem[] Food() => Object.FindObjectsOfType<FoodItem>().Where(f => f.gameObject.layer == 10).ToArray();

    static void ClearFood()
    {
        foreach (var food in Food())
            Object.Destroy(food.gameObject);
    }

    bool[] MapsShown() => manager.地图.Select(m => m.activeSelf).ToArray();

    /// <summary>Eats one food, then drives up into the second map's wall at (-0.4, 2).</summary>
    void EatAndDie()
    {
        // 换地图(1) from the first map is expected to show the walled one. The first step should go
        // left onto the food, and ClearFood removes the food put in its place. Five steps up at
        // 0.4 each then reach y 2, inside the wall's box at x -1.8..1.8, y 1.9..2.1.
        manager.开始();
        manager.换地图(1);
        manager.正式开始();
        Food().Single().transform.position = new Vector3(-0.4f, 0, 0);
        Input.acceleration = new Vector3(0, 1, 0);
        Steps(1);
        ClearFood();
        Steps(5);
    }

    [Fact]
    public void StartKeepsTheScreenAwake()
    {
        Frames(1);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void MapSelectionStepsThroughTheMapsAndWrapsAtBothEnds()
    {
        manager.开始();
        Assert.Equal(new[] { true, false }, MapsShown());
        manager.换地图(1);
        Assert.Equal(new[] { false, true }, MapsShown());
        manager.换地图(1);
        Assert.Equal(new[] { true, false }, MapsShown());
        manager.换地图(-1);
        Assert.Equal(new[] { false, true }, MapsShown());
        manager.地图选择返回();
        Assert.Equal(new[] { false, false }, MapsShown());
    }

    [Fact]
    public void AGameStartsWithAHeadAtTheOriginJoinedToTheManager()
    {
        manager.正式开始();
        Assert.Contains(manager.snake, Object.FindObjectsOfType<Snake>());
        Assert.NotSame(manager.蛇头, manager.snake.gameObject);
        AssertAt(0, 0, Head);
        Assert.Same(manager, manager.snake.manager);
    }

    [Fact]
    public void TiltPicksTheDirectionQueuedTurnsComeNextAndAReversalIsIgnored()
    {
        manager.正式开始();
        ClearFood();
        Input.acceleration = new Vector3(1, 0, 0);
        // The snake is expected to start moving left, so this rightward tilt is a reversal and is
        // ignored. The steps on frames 6 and 12 reach -0.8.
        Frames(12);
        AssertAt(-0.8f, 0, Head);
        Input.acceleration = new Vector3(0, 1, 0);
        // Up is read for one frame only, yet the step on frame 18 is expected to turn up. The
        // right tilt then waits for the following step.
        Frames(1);
        Input.acceleration = new Vector3(1, 0, 0);
        Frames(5);
        AssertAt(-0.8f, 0.4f, Head);
        Steps(1);
        AssertAt(-0.4f, 0.4f, Head);
        Input.acceleration = new Vector3(0, -1, 0);
        Steps(1);
        AssertAt(-0.4f, 0, Head);
        Input.acceleration = new Vector3(-1, 0, 0);
        Steps(1);
        AssertAt(-0.8f, 0, Head);
    }

    [Fact]
    public void TheSnakeStepsOneCellWithItsBodyFollowingAndWrapsAtTheEdges()
    {
        manager.正式开始();
        Food().Single().transform.position = new Vector3(-0.4f, 0, 0);
        Input.acceleration = new Vector3(-1, 0, 0);
        // The first step falls on the sixth frame and eats the food at (-0.4, 0), adding one
        // segment. ClearFood then keeps the body at that length.
        Frames(5);
        AssertAt(0, 0, Head);
        Frames(1);
        ClearFood();
        Steps(21);
        AssertAt(-8.8f, 0, Head);
        AssertAt(-8.4f, 0, manager.snake.身体[0].transform.position);
        // A 23rd step left would reach -9.2. Instead, the head is expected at +8.8, with the
        // segment on the head's old cell.
        Steps(1);
        AssertAt(8.8f, 0, Head);
        AssertAt(-8.8f, 0, manager.snake.身体[0].transform.position);
        Input.acceleration = new Vector3(0, 1, 0);
        Steps(11);
        AssertAt(8.8f, 4.4f, Head);
        // Twelve 0.4 steps sum to just past 4.8 in floats, so the head wraps to the bottom.
        Steps(1);
        AssertAt(8.8f, -4.8f, Head);
    }

    [Fact]
    public void EatenFoodJoinsTheBodyScoresAndNewFoodIsPut()
    {
        manager.正式开始();
        FoodItem food = Food().Single();
        food.transform.position = new Vector3(-0.4f, 0, 0);
        Steps(1);
        Assert.Equal(1, manager.score);
        // The eaten food object itself is expected to be the segment, moved to layer 9, rather
        // than a copy of it.
        Assert.Same(food.gameObject, manager.snake.身体.Single());
        Assert.Equal(9, food.gameObject.layer);
        Assert.All(food.sprites, s => Assert.Equal(new Color(0, 0.9568627f, 1), s.color));
        Assert.Single(Food());
    }

    [Fact]
    public void NewFoodIsNeverPutOnTheHeadTheBodyOrAWall()
    {
        // A wall over every cell but the column x = 8.4, where the head and one segment stand.
        var wall = new GameObject("墙") { layer = 11 };
        wall.transform.position = new Vector3(-0.2f, 0, 0);
        // Centred at -0.2 and 16.6 wide, the box spans x -8.5..8.1 and y -5..5. A 0.38-wide box at
        // x 8.4 starts at 8.21, which is clear of it.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(16.6f, 10);
        manager.正式开始();
        manager.snake.transform.position = new Vector3(8.4f, 0, 0);
        GameObject segment = Food().Single().gameObject;
        // On layer 9 the old food drops out of Food(), so the count below covers only the 30 new
        // ones.
        segment.layer = 9;
        segment.transform.position = new Vector3(8.4f, 0.4f, 0);
        for (int i = 0; i < 30; i++)
            manager.Plus(false);
        Assert.Equal(30, Food().Length);
        // A y outside -0.2..0.6 rules out the cells at y 0 and 0.4, where the head and the segment
        // stand.
        Assert.All(Food(), f => Assert.True(Math.Abs(f.transform.position.x - 8.4f) < 1e-4f
            && (f.transform.position.y < -0.2f || f.transform.position.y > 0.6f), f.transform.position.ToString()));
    }

    [Fact]
    public void HittingAWallStopsTheSnakeMarksItAndShowsTheScore()
    {
        EatAndDie();
        Assert.False(manager.snake.go);
        AssertAt(-0.4f, 2, Head);
        var cross = Object.FindObjectsOfType<SpriteRenderer>().Single(s => s.gameObject.name.StartsWith("叉"));
        Assert.True(cross.transform.position == Head);
        Assert.Equal("得分:1", manager.得分显示.text);
        GameObject panel = manager.gameOverUI.GameObjec[0];
        Assert.True(panel.activeSelf);
        Frames(20);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
        Steps(1);
        AssertAt(-0.4f, 2, Head);
    }

    void AssertOldGameCleared(Snake old)
    {
        Assert.Equal(0, manager.score);
        Assert.DoesNotContain(old, Object.FindObjectsOfType<Snake>());
        Assert.Empty(Object.FindObjectsOfType<FoodItem>().Where(f => f.gameObject.layer == 9));
        Assert.Empty(Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.gameObject.name.StartsWith("叉")));
        Frames(25);
        Assert.False(manager.gameOverUI.GameObjec[0].activeSelf);
        Assert.Equal(0, manager.gameOverUI.GameObjec[0].GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ContinuingClearsTheOldGameAndStartsANewSnake()
    {
        EatAndDie();
        Snake old = manager.snake;
        manager.继续游戏();
        AssertOldGameCleared(old);
        Assert.NotSame(old, manager.snake);
        Assert.True(manager.snake.go);
    }

    [Fact]
    public void TheMainMenuHidesTheMapAndClearsTheGame()
    {
        EatAndDie();
        Snake old = manager.snake;
        manager.主菜单();
        Assert.Equal(new[] { false, false }, MapsShown());
        AssertOldGameCleared(old);
        Assert.Empty(Object.FindObjectsOfType<Snake>());
    }

    [Fact]
    public void QuittingEndsTheExample()
    {
        var output = new StringWriter();
        // Reading "run 1" would print another status line. Getting exactly two lines, the status
        // after 退出游戏 and then quit, shows that reading stopped.
        Console.SetIn(new StringReader("退出游戏\nrun 1\n"));
        Console.SetOut(output);
        try
        {
            Program.Main();
        }
        finally
        {
            // Later tests then write to the real standard output, not to this StringWriter.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, lines.Length);
        Assert.Equal("quit", lines[1]);
    }
}
