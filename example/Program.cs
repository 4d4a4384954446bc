/*
 * Runs the game from text: Main builds the scene, then handles one command per input line until
 * input ends or Application.Quit fires the quitting event. A line is a tilt, a frame count, or the
 * name of a public GameManager method followed by its arguments. After each line, known or not,
 * Status prints the score, snake, food, map, end panel and screen state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part: builds the game's scene, then reads typed commands, one a line, and prints
/// the game's state after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameManager manager = GameScene.Build();
        bool quit = false;
        Application.quitting += () => quit = true;
        string line;
        // The flag is tested before each read, so no line after a quitting command is read.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // DeclaredOnly keeps inherited members such as GetComponent from running as commands.
            MethodInfo method = typeof(GameManager).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            try
            {
                if (words[0] == "tilt" && words.Length == 3)
                    Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
                else if (words[0] == "run" && words.Length == 2)
                    for (int i = int.Parse(words[1]); i > 0; i--)
                        Engine.Frame();
                else if (method != null && method.GetParameters().Length == words.Length - 1)
                    method.Invoke(manager, method.GetParameters()
                        .Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                else
                    Console.WriteLine("unknown command: " + line);
            }
            catch (FormatException)
            {
                Console.WriteLine("unknown command: " + line);
            }
            Console.WriteLine(Status(manager));
        }
        if (quit)
            Console.WriteLine("quit");
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static string Status(GameManager manager)
    {
        // Build keeps the head out of the scene, so before a game starts no Snake is found and the
        // line shows head none.
        Snake snake = Object.FindObjectsOfType<Snake>().FirstOrDefault();
        var food = Object.FindObjectsOfType<FoodItem>().Where(f => f.gameObject.layer == 10).Select(f => f.transform.position.ToString());
        // FindIndex gives -1 when no map is active. Otherwise the index is printed counting from
        // 1, so index 1 shows as map 2.
        int map = Array.FindIndex(manager.地图, m => m.activeSelf);
        GameObject panel = manager.gameOverUI.GameObjec[0];
        return $"score {manager.score} | head {(snake == null ? "none" : snake.transform.position + (snake.go ? "" : " stopped"))}"
            + $" | body {(snake == null ? 0 : snake.身体.Count)} | food {string.Join(" ", food)} | map {(map < 0 ? "none" : (map + 1).ToString())}"
            + $" | game over {(panel.activeSelf ? "shown" : "hidden")} alpha {panel.GetComponent<CanvasGroup>().alpha:0.##} | text \"{manager.得分显示.text}\""
            + $" | screen {(Screen.sleepTimeout == SleepTimeout.NeverSleep ? "kept awake" : "may sleep")}";
    }
}
