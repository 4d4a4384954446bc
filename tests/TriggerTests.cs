/*
 * Tests how 触发器GO reads its command groups and drives its GameObjects. Each test builds a fresh
 * scene with a few sprite and panel objects, attaches a trigger whose groups hold text commands,
 * and steps Engine frames. It then asserts on transforms, colours, alpha, active flags, the
 * current group and events. Console output is captured to check reported lines and played audio.
 * Most assertions depend on exact frame counts, so adding or removing a Frames call changes the
 * expected values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>触发器GO's jobs, each on the few objects that a scene would hold for it.</summary>
public class TriggerTests
{
    /// <summary>
    /// Every test starts from an empty scene, so objects made by one test never reach another.
    /// </summary>
    public TriggerTests() => Engine.NewScene();

    static void Frames(int n)
    {
        // Counts n down to zero, so zero or negative n runs no frame.
        for (; n > 0; n--)
            Engine.Frame();
    }

    /// <summary>
    /// Each string array in groups becomes one command group, indexed from 0 in the order given. In
    /// a command, the leading number picks an entry of objects.
    /// </summary>
    static 触发器GO Trigger(GOconfig config, GameObject[] objects, params string[][] groups)
    {
        var trigger = new GameObject("触发器").AddComponent<触发器GO>();
        // Fresh instances replace whatever the config held, so tests can attach listeners with
        // AddListener.
        config.激活时 = new Return();
        config.停止时 = new Return();
        trigger.config = config;
        trigger.GameObjec = objects;
        trigger.code = groups.Select(lines => new GOCodezhu { code = lines }).ToArray();
        return trigger;
    }

    static GameObject Sprite()
    {
        // Gives a sprite the renderer and the 2D collider that the sprite commands and the coll
        // and layer tests work on.
        var go = new GameObject("精灵");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Panel()
    {
        // Gives a panel the RectTransform, CanvasGroup and Image that the rectPos, size and alpha
        // commands act on.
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
            // The finally block restores standard output even when the action throws, so later
            // tests still print to the console.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        return output.ToString();
    }

    /// <summary>
    /// Allows 0.001 either way, because eased values and Euler angles are floats that rarely land
    /// on exact numbers.
    /// </summary>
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
        // One frame is enough both to parse every line and to finish each change whose speed and
        // count are large.
        string log = Log(() => Frames(1));
        // Splitting on the marker yields one more piece than there are matches, so this expects
        // exactly four reports among the lines.
        Assert.Equal(4, log.Split("请检查").Length - 1);
        Near(new Vector3(1, 2, 0), sprite.transform.localPosition);
        Near(90, sprite.transform.localRotation.eulerAngles.z);
        Near(new Vector3(2, 3, 0), sprite.transform.localScale);
        // The later, valid color line wins. Its alpha byte 0x80 gives 128/255.
        Assert.Equal(new Color(1, 0, 0, 128 / 255f), sprite.GetComponent<SpriteRenderer>().color);
        Assert.False(sprite.GetComponent<Collider2D>().enabled);
        Near(new Vector3(3, 4, 5), panel.GetComponent<RectTransform>().anchoredPosition3D);
        Near(new Vector3(10, 20, 0), panel.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(0.5f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ActivationSwitchesAtOnceThenMovesEachChannelTowardItsTarget()
    {
        // Each of the three objects exercises eased motion, steady motion or panel channels.
        GameObject eased = Sprite(), steady = Sprite(), panel = Panel();
        eased.SetActive(false);
        panel.GetComponent<CanvasGroup>().alpha = 0;
        触发器GO trigger = Trigger(new GOconfig(), new[] { eased, steady, panel }, new[] {
            "0.game on", "0.pos 10,0 5s", "0.rot 0,0,100 1s 2c", "0.color 000000FF 5s",
            "1.coll off", "1.pos 10,0 5s 1c", "1.rot 0,0,90 100s 1c", "1.scale 3,3,3 5s",
            "2.rectPos 10,0 5s 1c", "2.size 10,0 5s", "2.alpha 1 15s" });
        // This call comes before any frame has run, and the next assertions expect it to leave the
        // trigger inactive.
        trigger.手动触发();
        Frames(1);
        Assert.False(trigger.触发器是否激活());
        Assert.False(eased.activeSelf);

        // After a frame, the call activates the trigger, and game on and coll off apply at once,
        // with no frame needed.
        trigger.手动触发();
        Assert.True(trigger.触发器是否激活());
        Assert.True(eased.activeSelf);
        Assert.False(steady.GetComponent<Collider2D>().enabled);
        Frames(5);
        // Without the c part, a 5s speed is expected to close 10% of the remaining gap each frame.
        // After five frames that is 1 − 0.9⁵ ≈ 0.4095, so x ≈ 4.095.
        float lerped = 1 - MathF.Pow(0.9f, 5);
        Near(10 * lerped, eased.transform.localPosition.x);
        Near(10, eased.transform.localRotation.eulerAngles.z);
        Near(1 - lerped, eased.GetComponent<SpriteRenderer>().color.r);
        // With c, motion is steady. The test expects 0.1 per frame for this position, so five
        // frames give 0.5.
        Near(0.5f, steady.transform.localPosition.x);
        Near(10, steady.transform.localRotation.eulerAngles.z);
        Near(1 + 2 * lerped, steady.transform.localScale.x);
        Near(0.5f, panel.GetComponent<RectTransform>().anchoredPosition3D.x);
        Near(10 * lerped, panel.GetComponent<RectTransform>().sizeDelta.x);
        Near(0.5f, panel.GetComponent<CanvasGroup>().alpha);
        Frames(50);
        // The eased rotation is expected to settle at 110 rather than its written 100, while the
        // steady one stops exactly at 90.
        Near(110, eased.transform.localRotation.eulerAngles.z);
        Near(90, steady.transform.localRotation.eulerAngles.z);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ClosingWithRestoreEasesBackToTheStartingStateAndGroup()
    {
        GameObject sprite = Sprite(), panel = Panel();
        sprite.transform.localPosition = new Vector3(1, 1, 0);
        panel.GetComponent<CanvasGroup>().alpha = 0;
        panel.SetActive(false);
        // Group 0 is empty, so the trigger starts with nothing to do. Group 1 holds the changes
        // that closing should undo.
        触发器GO trigger = Trigger(new GOconfig { 停止恢复 = true }, new[] { sprite, panel },
            new string[0], new[] { "0.pos 5,5 1000s 1c", "0.color 000000FF 1000s", "1.game on", "1.alpha 1 100s" });
        Frames(1);
        trigger.手动切换指定组(1);
        Frames(2);
        Near(new Vector3(5, 5, 0), sprite.transform.localPosition);

        trigger.手动关闭();
        Assert.False(trigger.触发器是否激活());
        Frames(1);
        // Easing back from (5,5) toward (1,1) covers 0.8 of the 4-unit gap in one frame, which is
        // 20%, giving 4.2.
        Near(new Vector3(4.2f, 4.2f, 0), sprite.transform.localPosition);
        Frames(24);
        // After 25 frames in all, the values are expected to equal the start exactly, not just
        // come near it. Active state, alpha and the group number are restored too.
        Assert.Equal(new Vector3(1, 1, 0), sprite.transform.localPosition);
        Assert.Equal(Color.white, sprite.GetComponent<SpriteRenderer>().color);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, trigger.config.状态组);
    }

    [Fact]
    public void ClosingWithoutRestoreSetsTheGroupsTargetsExactly()
    {
        GameObject sprite = Sprite(), panel = Panel();
        触发器GO trigger = Trigger(new GOconfig(), new[] { sprite, panel },
            new[] { "0.pos 5,5 1s", "0.color 000000FF 1s", "1.rectPos 3,4 1s", "1.alpha 0.5 1s" });
        Frames(1);
        trigger.手动触发();
        Frames(1);
        trigger.手动关闭();
        // Without 停止恢复, closing is expected to leave group 0's targets in place exactly once the
        // frames have run.
        Frames(25);
        Assert.Equal(new Vector3(5, 5, 0), sprite.transform.localPosition);
        Assert.Equal(new Color(0, 0, 0, 1), sprite.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Vector3(3, 4, 0), panel.GetComponent<RectTransform>().anchoredPosition3D);
        Assert.Equal(0.5f, panel.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void SwitchingGroupsDropsTheTimedCommandsWaiting()
    {
        GameObject sprite = Sprite();
        触发器GO trigger = Trigger(new GOconfig { 激活 = true }, new[] { sprite },
            new[] { "next 0.1" }, new[] { "0.pos 5,0 1000s 1c" }, new[] { "0.pos 0,5 1000s 1c" });
        Frames(1);
        // Moving to group 2 before the 0.1 delay runs out must cancel the pending next. Otherwise,
        // the group would move on during the ten frames.
        trigger.手动切换指定组(2);
        Frames(10);
        Assert.Equal(2, trigger.config.状态组);
        Assert.True(trigger.触发器是否激活());
        Near(new Vector3(0, 5, 0), sprite.transform.localPosition);
    }

    [Fact]
    public void TimedControlCommandsRunAfterTheirDelay()
    {
        var none = new GameObject[0];
        // With three groups, next is expected to cycle 0→1→2→0, one step per delay.
        触发器GO next = Trigger(new GOconfig { 激活 = true }, none, new[] { "next 0.03" }, new[] { "next 0.03" }, new[] { "next 0.03" });
        触发器GO start = Trigger(new GOconfig { 激活 = true, 状态组 = 1 }, none, new[] { "null 0" }, new[] { "start 0.03" });
        // The stop is queued with the group's next, and after five frames it is expected to
        // deactivate the trigger and put it back in group 0.
        触发器GO stop = Trigger(new GOconfig { 激活 = true }, none, new[] { "next 0.03", "stop 0.09" }, new[] { "null 0" });
        触发器GO cleared = Trigger(new GOconfig { 激活 = true }, none, new[] { "stop 0.03" });
        触发器GO end = Trigger(new GOconfig { 激活 = true }, none, new[] { "end 0.03" });
        end.gameObject.AddComponent<BoxCollider2D>();
        触发器GO audio = Trigger(new GOconfig { 激活 = true }, none, new[] { "audio 5" });
        audio.gameObject.AddComponent<AudioSource>();

        Assert.Contains("AudioSource plays", Log(() => Frames(1)));
        // codeClear drops the pending stop, so this trigger stays active later.
        cleared.codeClear();
        Frames(1);
        // After two frames, each 0.03 command has fired once.
        Assert.Equal(1, next.config.状态组);
        Assert.Equal(0, start.config.状态组);
        Assert.Null(end.GetComponent<Collider2D>());
        Assert.False(end.触发器是否激活());
        Frames(2);
        Assert.Equal(2, next.config.状态组);
        Frames(1);
        Assert.False(stop.触发器是否激活());
        Assert.Equal(0, stop.config.状态组);
        Frames(1);
        Assert.Equal(0, next.config.状态组);
        Assert.True(cleared.触发器是否激活());
        Assert.NotNull(end.GetComponent<触发器GO>());
        Frames(20);
        // end removes the collider at once. It is expected to remove the 触发器GO component itself
        // only some frames later.
        Assert.Null(end.GetComponent<触发器GO>());
    }

    [Fact]
    public void EventsComeTheirDelayAfterActivatingAndStopping()
    {
        触发器GO trigger = Trigger(new GOconfig { 延迟触发 = 0.1f }, new GameObject[0], new string[0]);
        int activated = 0, stopped = 0;
        trigger.config.激活时.AddListener(() => activated++);
        trigger.config.停止时.AddListener(() => stopped++);
        Frames(10);
        trigger.手动触发();
        Frames(4);
        Assert.Equal(0, activated);
        Frames(2);
        Assert.Equal(1, activated);
        // stopped is read here instead of being assumed zero, so a stop event raised during the
        // first ten frames does not upset the check.
        int before = stopped;
        trigger.手动关闭();
        Frames(4);
        // Four frames are too few for the 0.1 delay and six are enough, and the counts stay the
        // same afterwards.
        Assert.Equal(before, stopped);
        Frames(2);
        Assert.Equal(before + 1, stopped);
        Frames(10);
        Assert.Equal(1, activated);
        Assert.Equal(before + 1, stopped);
    }

    [Fact]
    public void ALayer8ColliderActivatesOnEnteringAndClosesOnLeaving()
    {
        触发器GO Placed(float x, GOconfig config)
        {
            触发器GO trigger = Trigger(config, new GameObject[0], new string[0]);
            trigger.transform.position = new Vector3(x, 0, 0);
            trigger.gameObject.AddComponent<BoxCollider2D>();
            return trigger;
        }
        触发器GO plain = Placed(0, new GOconfig()), kept = Placed(10, new GOconfig { 激活后不再停止 = true });
        触发器GO ignoring = Placed(20, new GOconfig { 忽略触发器 = true });
        // Only the layer 8 object is expected to activate triggers. The layer 9 object checks that
        // other layers are ignored.
        var player = new GameObject("玩家") { layer = 8 };
        // The player starts outside all three triggers, so nothing is active before it moves.
        player.transform.position = new Vector3(5, 0, 0);
        player.AddComponent<BoxCollider2D>();
        var other = new GameObject("其他") { layer = 9 };
        other.transform.position = new Vector3(5, 5, 0);
        other.AddComponent<BoxCollider2D>();
        Frames(1);

        player.transform.position = new Vector3(0, 0, 0);
        Frames(1);
        Assert.True(plain.触发器是否激活());
        player.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        Assert.False(plain.触发器是否激活());
        Assert.True(kept.触发器是否激活());
        player.transform.position = new Vector3(20, 0, 0);
        Frames(1);
        // 激活后不再停止 keeps this trigger active after the player leaves, and 忽略触发器 keeps the third one
        // from activating on contact.
        Assert.True(kept.触发器是否激活());
        Assert.False(ignoring.触发器是否激活());
        other.transform.position = new Vector3(0, 0, 0);
        Frames(1);
        Assert.False(plain.触发器是否激活());
    }
}
