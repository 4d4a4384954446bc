using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the game's Unity scene holds, with the values its Inspector would set,
/// and puts the first food on the board.
/// </summary>
public static class GameScene
{
    public static GameManager Build()
    {
        // The engine's scene and device state are static, so clearing them lets Build run again,
        // once per test, with nothing left from an earlier build.
        Engine.NewScene();
        // Prefab removes the object from the scene, so it gets no frames or contacts and
        // FindObjectsOfType skips it.
        GameObject head = Engine.Prefab(new GameObject("蛇头") { layer = 8 });
        head.AddComponent<BoxCollider2D>().size = new Vector2(0.38f, 0.38f);
        Snake snake = head.AddComponent<Snake>();
        snake.speed = 0.1f;
        snake.吃层 = 1 << 10;
        // 1 << 9 | 1 << 11 is 2560, which sets bits 9 and 11. Layer 11 is the walled map's layer,
        // while the mask above, 1 << 10, selects only the food's layer.
        snake.撞层 = 1 << 9 | 1 << 11;

        GameObject food = Engine.Prefab(new GameObject("食物") { layer = 10 });
        food.AddComponent<BoxCollider2D>().size = new Vector2(0.38f, 0.38f);
        food.AddComponent<FoodItem>().sprites = new[] { food.AddComponent<SpriteRenderer>(), food.AddComponent<SpriteRenderer>() };

        GameObject cross = Engine.Prefab(new GameObject("叉"));
        cross.AddComponent<SpriteRenderer>();

        GameObject open = new GameObject("地图1");
        open.SetActive(false);
        // The second map has a wall over the cells x -1.6..1.6 at y 2.
        GameObject walled = new GameObject("地图2") { layer = 11 };
        walled.transform.position = new Vector3(0, 2, 0);
        walled.AddComponent<BoxCollider2D>().size = new Vector2(3.6f, 0.2f);
        walled.SetActive(false);

        GameObject panel = new GameObject("结束面板");
        panel.AddComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -600, 0);
        panel.AddComponent<CanvasGroup>().alpha = 0;
        panel.SetActive(false);
        触发器GO gameOver = new GameObject("gameOverUI").AddComponent<触发器GO>();
        gameOver.config = new GOconfig { 停止恢复 = true, 忽略触发器 = true, 激活时 = new Return(), 停止时 = new Return() };
        gameOver.GameObjec = new[] { panel };
        gameOver.code = new[] { new GOCodezhu { code = new[] { "0.game on", "0.alpha 1 15s", "0.rectPos 0,0 10s" } } };

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.头 = 1 << 8;
        manager.撞层 = 1 << 9 | 1 << 11;
        manager.蛇头 = head;
        manager.食物 = food;
        manager.叉 = cross;
        manager.地图 = new[] { open, walled };
        manager.得分显示 = new GameObject("得分").AddComponent<Text>();
        manager.gameOverUI = gameOver;
        manager.snake = snake;
        manager.Plus(false);
        return manager;
    }
}
