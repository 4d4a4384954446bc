using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>触发器GO's jobs, each on the few objects that a scene would hold for it.</summary>
public class TriggerTests
{
    public TriggerTests() => Engine.NewScene();

    static void Frames(int n)
    {
        for (; n > 0; n--)
            Engine.Frame();
    }

    static 触发器GO Trigger(GOconfig config, GameObject[] objects, params string[][] groups)
    {
        var trigger = new GameObject("触发器").AddComponent<触发器GO>();
        config.激活时 = new Return();
        config.停止时 = new Return();
        trigger.config = config;
        trigger.GameObjec = objects;
        trigger.code = groups.Select(lines => new GOCodezhu { code = lines }).ToArray();
        return trigger;
    }

    static GameObject Sprite()
    {
        var go = new GameObject("精灵");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Panel()
    {
        var go = new GameObject("面板");
        go.AddComponent<RectTransform>();
        go.AddComponent<CanvasGroup>();
        go.AddComponent<Image>();
        return go;
    }

    static string Log(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        return output.ToString();
    }

    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, was {actual}");

    [Fact]
    public void StartReadsEachCommandAndReportsAndSkipsTheLinesItCannotRead()
    {
        GameObject sprite = Sprite(), panel = Panel();
        Trigger(new GOconfig { 激活 = true }, new[] { sprite, panel }, new[] {
            "bad", "0.pos 1,x", "0.fly 1", "0.scale 2,3 1000s 1c", "0.color 00FF00FF xs",
            "0.pos 1,2 1000s 1c", "0.rot 0,0,90 10000s 1c", "0.color FF000080 1000s", "0.coll off",
            "1.rectPos 3,4,5 1000s 1c", "1.size 10,20 10000s 1c", "1.alpha 0.5 100s", "1.game off",
            "mess 0", "dmess 0", "null 0", "start 9", "next 9", "end 9", "stop 9" });
        string log = Log(() => Frames(1));
        Assert.Equal(4, log.Split("请检查").Length - 1);
        Near(new Vector3(1, 2, 0), sprite.transform.localPosition);
        Near(90, sprite.transform.localRotation.eulerAngles.z);
        Near(new Vector3(2, 3, 0), sprite.transform.localScale);
        Assert.Equal(new Color(1, 0, 0, 128 / 255f), sprite.GetComponent<SpriteRenderer>().color);
        Assert.False(sprite.GetComponent<Collider2D>().enabled);
        Near(new Vector3(3, 4, 5), panel.GetComponent<RectTransform>().anchoredPosition3D);
        Near(new Vector3(10, 20, 0), panel.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(0.5f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.False(panel.activeSelf);
    }
}
