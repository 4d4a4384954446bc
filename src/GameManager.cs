/*
 * Runs a tilt-controlled snake round. Each frame it reads the accelerometer to steer the snake. It
 * places food on free grid cells, keeps the score, and handles game over, restart, map cycling and
 * quitting. Snake calls Plus after each meal and Die on a collision. 正式开始 spawns the snake and
 * hands it this manager, while 继续游戏 and 主菜单 destroy the current snake, its segments and the 叉
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public Snake snake;
    public LayerMask 头;
    public LayerMask 撞层;
    public GameObject 蛇头;
    public GameObject 食物;
    public GameObject 叉;
    GameObject 叉1;
    public GameObject[] 地图;
    int 地图id;
    public 触发器GO gameOverUI;
    public Text 得分显示;
    public int score;
    Collider2D[] r = new Collider2D[1];
    // Use this for initialization
    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void Update() {
        // The tilt angle is shifted by -90 degrees so that tilting toward +y gives 0, which means
        // up. For example, acceleration (1,0) gives -90, which Snake reads as right.
        float aim = (Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg -90);
        snake.SetDirectionFromAngle(aim);
    }
    public void Plus(bool truePlus)
    {
        if (truePlus)
            score++;
        // Picks a cell on the 0.4-unit grid, with x from -8.4 to 8.4 and y from -4.4 to 4.4. It
        // then tests a 0.25-unit box around that cell against both layer masks.
        Vector2 sjput = new Vector2(Random.Range(-21, 22), Random.Range(-11, 12))*0.4f;
        Physics2D.OverlapAreaNonAlloc(sjput + new Vector2(0.125f, 0.125f), sjput + new Vector2(-0.125f, -0.125f),r,头);
        Physics2D.OverlapAreaNonAlloc(sjput + new Vector2(0.125f, 0.125f), sjput + new Vector2(-0.125f, -0.125f), r, 撞层);
        if (r[0] == null)
            Instantiate(食物,sjput,Quaternion.Euler(0,0,0));
        else
        {
            // Clears the buffer before retrying at a new random cell. Passing false keeps the
            // retry from adding to the score again.
            r[0] = null;
            Plus(false);
        }
    }
    public void Die()
    {
        // Clearing go stops Snake from taking further steps.
        snake.go = false;
        叉1= Instantiate(叉, snake.transform.position, Quaternion.Euler(0, 0, 45));
        得分显示.text = "得分:" + score.ToString();
        gameOverUI.手动触发();
    }
    public void 开始()
    {
        地图[0].SetActive(true);
        地图id = 0;
    }
    public void 正式开始()
    {
        snake = Instantiate(蛇头, Vector3.zero, Quaternion.Euler(0,0,0)).GetComponent<Snake>();
        snake.manager = this;
    }
    public void 换地图(int shng)
    {
        地图[地图id].SetActive(false);
        // Wraps one step past either end: with three maps, id 2 plus 1 becomes 0, and id 0 minus 1
        // becomes 2.
        地图id += shng;
        if (地图id < 0)
            地图id = 地图.Length - 1;
        else if (地图id >= 地图.Length)
            地图id = 0;
        地图[地图id].SetActive(true);
    }
    public void 地图选择返回()
    {
        地图[地图id].SetActive(false);
    }
    public void 继续游戏()
    {
        gameOverUI.手动关闭();
        score = 0;
        foreach(GameObject q in snake.身体)
        {
            Destroy(q);
        }
        Destroy(snake.gameObject);
        Destroy(叉1);
        正式开始();
    }
    public void 主菜单()
    {
        地图[地图id].SetActive(false);
        gameOverUI.手动关闭();
        score = 0;
        foreach (GameObject q in snake.身体)
        {
            Destroy(q);
        }
        Destroy(snake.gameObject);
        Destroy(叉1);
    }
    public void 退出游戏()
    {
        Application.Quit();
    }
}
