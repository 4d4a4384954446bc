/*
 * Drives an array of scene objects through scripted state groups. Start parses each group's text
 * lines once, turning object lines into per-object target states and keeping control lines as raw
 * text. The public methods and 2D trigger contacts then switch the component on or off. While it
 * is on, FixedUpdate eases each object of the current group toward its targets, counts down queued
 * control commands that can change group, stop or end the component, and fires the activation
 * event after a delay. When it is switched off, FixedUpdate runs a 0.4 s stop sequence and then
 * fires the stop event after the same delay. sw() must follow every group change, so that the
 * group's on/off states and queued commands take effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs per-group command lists against the GameObjec array. Start parses every group once;
/// FixedUpdate animates the current group (config.状态组) while active and runs the delayed control
/// commands.
/// </summary>
public class 触发器GO : MonoBehaviour
{
    //主要调整
    public GOconfig config;
    /// <summary>
    /// The number before the dot in an object line indexes this array, and its length fixes how
    /// many slots every group's Tset gets.
    /// </summary>
    public GameObject[] GameObjec;
    /// <summary>
    /// Each element is one state group, and its code member is read as a sequence of text lines.
    /// Group numbers used by 手动切换指定组, "start" and "next" are indices into this array.
    /// </summary>
    public GOCodezhu[] code;

    /// <summary>
    /// One entry per code group, same index as code[]. Each entry's Tset has one slot per GameObjec
    /// element, so "3.pos" addresses GameObjec[3].
    /// </summary>
    private List<GO状态组> Zhu = new List<GO状态组> ();
    /// <summary>
    /// Snapshot taken in Start when config.停止恢复 is set.
    /// </summary>
    private List<GO状态> 停止状态保存 = new List<GO状态>();
    /// <summary>
    /// Parallel to 等待计时: index i of both lists is one pending command and its remaining seconds.
    /// Every add and remove must touch both lists.
    /// </summary>
    private List<string> 等待执行code = new List<string>();
    private List<float> 等待计时 = new List<float>();
    /// <summary>
    /// -1 means no stop sequence is running. 0 or more counts seconds since 手动关闭; above 0.4 the
    /// final state is snapped.
    /// </summary>
    private float stopTime = -1;
    /// <summary>
    /// Group index captured together with the snapshot; the 停止恢复 snap writes it back into
    /// config.状态组.
    /// </summary>
    private int 停止状态保存状态组ID;
    /// <summary>
    /// True from activation until 手动关闭. It selects which half of FixedUpdate runs, and
    /// OnTriggerEnter2D reads it to avoid re-triggering.
    /// </summary>
    private bool start;
    /// <summary>
    /// Set by a due "end" command and read only when the stop sequence finishes, where it removes
    /// this component.
    /// </summary>
    private bool end指令激活;
    /// <summary>
    /// Stays false until Start has built Zhu, so the entry points cannot index an empty list.
    /// </summary>
    private bool 初始化 = false;
    /// <summary>
    /// 用于激活时与停止时延迟
    /// </summary>
    private float InvokeTime = 0;
    /// <summary>
    /// The work happens in three steps: capture the optional snapshot, build one GO状态组 per code
    /// group, then allow the public entry points and optionally activate at once. Unity runs Start
    /// before this component's first FixedUpdate, so Zhu is filled before any animation reads it.
    /// </summary>
    private void Start()
    {
        //保存初始化状态
        if (config.停止恢复)
        {
            // The group index is stored with the snapshot, so a restore also returns to the
            // starting group.
            停止状态保存状态组ID = config.状态组;
            foreach (var go1 in GameObjec)
            {
                GO状态 SStart = new GO状态();
                // The stored transform is what the stop sequence eases and restores. A null
                // element in GameObjec would throw here.
                SStart.transform = go1.transform;
                SStart.pos = go1.transform.localPosition;
                // Rotation is kept as Euler angles and turned back into a quaternion with
                // Quaternion.Euler on restore.
                SStart.rot = go1.transform.localRotation.eulerAngles;
                SStart.scale = go1.transform.localScale;
                // The size is captured only when a RectTransform exists, and the restore checks
                // the same reference before writing sizeDelta back.
                SStart.rectTransform = go1.GetComponent<RectTransform>();
                if (SStart.rectTransform != null)
                {
                    SStart.RectSize = SStart.rectTransform.sizeDelta;
                }
                // A SpriteRenderer is preferred over an Image. The color command and both restore
                // paths use the same order, so the saved colour goes back to the same component.
                SStart.sprite = go1.GetComponent<SpriteRenderer>();
                if (SStart.sprite == null)
                {
                    SStart.image = go1.GetComponent<Image>();
                    if(SStart.image == null)
                    {

                    }
                    else
                    {
                        SStart.color = SStart.image.color;
                    }
                }
                else
                {
                    SStart.color = SStart.sprite.color;
                }
                // The CanvasGroup is kept so that its alpha can be eased back in the stop
                // sequence.
                SStart.alpha = go1.GetComponent<CanvasGroup>();
                if (SStart.alpha != null)
                {
                    SStart.alphaValue = SStart.alpha.alpha;
                }
                // Always true in the snapshot, so a restore always re-applies the saved
                // activeSelf.
                SStart.GameSetActiveOpen = true;
                SStart.GameSetActive = go1.activeSelf;

                // Only the enabled flag of the collider is saved. The restore writes it back only
                // when a collider was found here.
                SStart.collider2d = go1.GetComponent<Collider2D>();
                if (SStart.collider2d != null)
                {
                    SStart.collider2dstart = SStart.collider2d.enabled;
                }
                // Entries are added in GameObjec order, so snapshot index i matches GameObjec[i].
                停止状态保存.Add(SStart);
            }
        }
        //初始化

        for (int i = 0; i < code.Length; i++)
        {
            // Each group gets a fresh Tset sized to GameObjec.Length. Unused slots keep default
            // values and are skipped by the null checks in FixedUpdate.
            Zhu.Add(new GO状态组());

            // Tset and Code are created per group, so groups never share slot objects. A command
            // changes only the slot of its own group.
            Zhu[i].Tset = new List<GO状态> ();
            Zhu[i].Code = new List<string>();
            for (int h = 0; h < GameObjec.Length; h++)
            {
                Zhu[i].Tset.Add(new GO状态());
            }
            // Counts lines from 1, so the logged position matches the line's place within the
            // group.
            var runi = 0;
            foreach (var item1 in code[i].code)
            {
                runi++;
                int gameObjectid = -1;
                // Inside this loop body, code names this line's command word and not the field
                // array.
                string code;
                string[] Ntem;
                try
                {
                    // Every line must contain a space. A line without one makes IndexOf return -1,
                    // Substring throws, and the catch logs the line and skips it.
                    var temstring = item1.Substring(0, item1.IndexOf(" "));
                    // Control commands are kept as raw text for sw(). Their text after the first
                    // space must parse as a float delay, or float.Parse in sw() throws.
                    if (temstring == "start" || temstring == "next" || temstring == "mess" || temstring == "dmess" || temstring == "end" || temstring == "audio" || temstring == "stop" || temstring == "null")
                    {
                        Zhu[i].Code.Add(item1);
                        continue;

                    }
                    // Object commands have the form "<index>.<cmd> <args>", for example "2.pos 1,2
                    // 5s 1c". An index outside GameObjec throws outside this try and is not
                    // caught.
                    gameObjectid = int.Parse(item1.Substring(0, item1.IndexOf(".")));
                    // Worked example "2.pos 1,2 5s 1c": the dot is at 1 and the first space at 5,
                    // so gameObjectid is 2 and code is Substring(2, 3), which is "pos". Ntem
                    // becomes ["1,2", "5s", "1c"].
                    code = item1.Substring(item1.IndexOf(".") + 1, item1.IndexOf(" ") - item1.IndexOf(".") - 1);
                    // Ntem[0] is the value. Ntem[1] is the speed with an optional "s" suffix.
                    // Ntem[2] is the curve with an optional "c" suffix. Extra spaces are ignored.
                    Ntem = item1.Substring(item1.IndexOf(" ") + 1).Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
                }
                catch { Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 切割错误!"); continue; }
                Vector3 returnVector3 = Vector3.zero;
                // Each case fills only the fields of slot gameObjectid in group i. A later line
                // for the same slot and command overwrites the earlier values.
                switch (code)
                {
                    case "pos":
                        // Fetching the transform only once keeps the reference that pos, rot,
                        // scale and game share for this slot.
                        if (Zhu[i].Tset[gameObjectid].transform == null)
                        {
                            Zhu[i].Tset[gameObjectid].transform = GameObjec[gameObjectid].transform;

                        }
                        // x = speed, y = curve (0 Lerp, 1 MoveTowards), z = 1 enables this
                        // channel. A bad speed or curve resets the channel to zero, which disables
                        // it.
                        Vector3 temV31 = new Vector3(7.5f, 0, 1);
                        try
                        {
                            if (Ntem.Length > 1)
                            {
                                // float.Parse follows the current culture, so the decimal
                                // separator of these numbers depends on the machine's locale.
                                temV31.x = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                            if (Ntem.Length > 2)
                            {
                                temV31.y = float.Parse(Ntem[2].Replace("c", string.Empty));
                            }
                            // The channel is enabled before the value is parsed, so a bad value
                            // below still leaves the channel animating toward the slot's previous
                            // pos.
                            Zhu[i].Tset[gameObjectid].posSpeed_Curve_open = temV31;
                        }
                        catch
                        {
                            Zhu[i].Tset[gameObjectid].posSpeed_Curve_open = Vector3.zero;
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度或曲线填写不正确!");
                        }
                        try
                        {
                            // "1,2" gives (1, 2, 0) and "1,2,3" gives (1, 2, 3). A non-numeric
                            // part throws, and the catch leaves pos unchanged.
                            var poss = Ntem[0].Split(new char[] { ',' });
                            // With any other number of components, returnVector3 stays at its
                            // earlier value, which is zero for this line, so the target becomes
                            // the origin.
                            if (poss.Length == 2)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), 0);
                            }
                            else if (poss.Length == 3)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), float.Parse(poss[2]));
                            }
                            Zhu[i].Tset[gameObjectid].pos = returnVector3;
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 坐标填写不正确!");
                        }
                        break;
                    case "rectPos":
                        // rectPos drives anchoredPosition3D through the RectTransform. If the
                        // object has none, the field stays null and FixedUpdate skips this slot's
                        // rect block.
                        if (Zhu[i].Tset[gameObjectid].rectTransform == null)
                        {
                            Zhu[i].Tset[gameObjectid].rectTransform = GameObjec[gameObjectid].GetComponent<RectTransform>();

                        }
                        // The same defaults as pos apply: speed 7.5 and curve 0. With curve 0 and
                        // a 0.02 s step, the object closes 15% of the remaining distance per step.
                        Vector3 temV32 = new Vector3(7.5f, 0, 1);
                        try
                        {

                            if (Ntem.Length > 1)
                            {
                                temV32.x = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                            if (Ntem.Length > 2)
                            {
                                temV32.y = float.Parse(Ntem[2].Replace("c", string.Empty));
                            }
                            Zhu[i].Tset[gameObjectid].RectPosSpeed_Curve_open = temV32;
                        }
                        catch
                        {
                            Zhu[i].Tset[gameObjectid].RectPosSpeed_Curve_open = Vector3.zero;
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度或曲线填写不正确!");
                        }
                        try
                        {
                            var poss = Ntem[0].Split(new char[] { ',' });
                            if (poss.Length == 2)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), 0);
                            }
                            else if (poss.Length == 3)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), float.Parse(poss[2]));
                            }
                            Zhu[i].Tset[gameObjectid].RectPos = returnVector3;
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 坐标填写不正确!");
                        }
                        break;
                    case "rot":
                        if (Zhu[i].Tset[gameObjectid].transform == null)
                        {
                            Zhu[i].Tset[gameObjectid].transform = GameObjec[gameObjectid].transform;

                        }
                        // Rotation also accepts curve 2: rot is then used as a rate in degrees per
                        // second, multiplied by speed, and the rotation never reaches a target.
                        Vector3 temV33 = new Vector3(50, 0, 1);
                        try
                        {

                            if (Ntem.Length > 1)
                            {
                                temV33.x = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                            if (Ntem.Length > 2)
                            {
                                temV33.y = float.Parse(Ntem[2].Replace("c", string.Empty));
                            }
                            Zhu[i].Tset[gameObjectid].rotSpeed_Curve_open = temV33;
                        }
                        catch
                        {
                            Zhu[i].Tset[gameObjectid].rotSpeed_Curve_open = Vector3.zero;
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度或曲线填写不正确!");
                        }
                        try
                        {
                            var poss = Ntem[0].Split(new char[] { ',' });
                            if (poss.Length == 2)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), 0);
                            }
                            else if (poss.Length == 3)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), float.Parse(poss[2]));
                            }
                            Zhu[i].Tset[gameObjectid].rot = returnVector3;
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 坐标填写不正确!");
                        }
                        break;

                    case "scale":
                        if (Zhu[i].Tset[gameObjectid].transform == null)
                        {
                            Zhu[i].Tset[gameObjectid].transform = GameObjec[gameObjectid].transform;

                        }
                        // Scale defaults to speed 10 and curve 0, which is a Lerp factor of 0.2
                        // per 0.02 s step.
                        Vector3 temV34 = new Vector3(10f, 0, 1);
                        try
                        {

                            if (Ntem.Length > 1)
                            {
                                temV34.x = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                            if (Ntem.Length > 2)
                            {
                                temV34.y = float.Parse(Ntem[2].Replace("c", string.Empty));
                            }
                            Zhu[i].Tset[gameObjectid].scaleSpeed_Curve_open = temV34;
                        }
                        catch
                        {
                            Zhu[i].Tset[gameObjectid].scaleSpeed_Curve_open = Vector3.zero;
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度或曲线填写不正确!");
                        }
                        try
                        {
                            var poss = Ntem[0].Split(new char[] { ',' });
                            if (poss.Length == 2)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), 0);
                            }
                            else if (poss.Length == 3)
                            {
                                returnVector3 = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), float.Parse(poss[2]));
                            }
                            Zhu[i].Tset[gameObjectid].scale = returnVector3;
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 坐标填写不正确!");
                        }
                        break;
                    case "size":
                        // size writes sizeDelta, so it needs a RectTransform like rectPos does,
                        // and FixedUpdate reads it only inside the rect block.
                        if (Zhu[i].Tset[gameObjectid].rectTransform == null)
                        {
                            Zhu[i].Tset[gameObjectid].rectTransform = GameObjec[gameObjectid].GetComponent<RectTransform>();

                        }
                        Vector3 temV35 = new Vector3(10f, 0, 1);
                        try
                        {

                            if (Ntem.Length > 1)
                            {
                                temV35.x = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                            if (Ntem.Length > 2)
                            {
                                temV35.y = float.Parse(Ntem[2].Replace("c", string.Empty));
                            }
                            Zhu[i].Tset[gameObjectid].sizeSpeed_Curve_open = temV35;
                        }
                        catch
                        {
                            Zhu[i].Tset[gameObjectid].sizeSpeed_Curve_open = Vector3.zero;
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度或曲线填写不正确!");
                        }
                        try
                        {
                            var poss = Ntem[0].Split(new char[] { ',' });
                            // Three components leave returnVector3 at zero, so the target size
                            // becomes 0,0.
                            if (poss.Length == 2)
                            {
                                // Only "w,h" is accepted here. The Vector2 widens to a Vector3
                                // with z = 0.
                                returnVector3 = new Vector2(float.Parse(poss[0]), float.Parse(poss[1]));
                            }
                            Zhu[i].Tset[gameObjectid].RectSize = returnVector3;
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 坐标填写不正确!");
                        }
                        break;
                    case "color":
                        // The component is fetched again on every color line. A SpriteRenderer
                        // wins, and Image is looked up only when no SpriteRenderer exists.
                        Zhu[i].Tset[gameObjectid].sprite = GameObjec[gameObjectid].GetComponent<SpriteRenderer>();
                        if (Zhu[i].Tset[gameObjectid].sprite == null)
                        {
                            Zhu[i].Tset[gameObjectid].image = GameObjec[gameObjectid].GetComponent<Image>();
                            if(Zhu[i].Tset[gameObjectid].image == null)
                            {
                                Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 找不到颜色组件");
                            }
                        }
                        try
                        {
                            // Expects exactly 8 hex digits RRGGBBAA, each pair divided by 255, for
                            // example "FF000080" gives (1, 0, 0, about 0.5). Fewer digits throw
                            // and the colour stays at default.
                            Zhu[i].Tset[gameObjectid].color = new Color((System.Convert.ToInt32("0x" + Ntem[0].Substring(0, 2), 16) / 255f), (System.Convert.ToInt32("0x" + Ntem[0].Substring(2, 2), 16) / 255f), (System.Convert.ToInt32("0x" + Ntem[0].Substring(4, 2), 16) / 255f), (System.Convert.ToInt32("0x" + Ntem[0].Substring(6, 2), 16) / 255f));
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 十六进制颜色转RGBA失败");
                        }
                        // Reset on every color line, so a line without a speed goes back to 10, a
                        // Lerp factor of 0.2 per 0.02 s step.
                        Zhu[i].Tset[gameObjectid].colorSpeed = 10;
                        try
                        {
                            if (Ntem.Length > 1)
                            {
                                Zhu[i].Tset[gameObjectid].colorSpeed = float.Parse(Ntem[1].Replace("s", string.Empty));
                            }
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度填写不正确!");
                        }
                        break;
                    case "coll":
                        // The collider reference is what OnandOff checks. While it is null, the
                        // on/off value below is stored but never applied.
                        Zhu[i].Tset[gameObjectid].collider2d = GameObjec[gameObjectid].GetComponent<Collider2D>();
                        if (Zhu[i].Tset[gameObjectid].collider2d == null)
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 找不到Collider2D组件，因此无法控制碰撞器或触发器");
                        }
                        // The default is off. A value containing neither "on" nor "off" disables
                        // the collider. "off" is tested first.
                        Zhu[i].Tset[gameObjectid].collider2dstart = false;
                        // The match is by substring, so a value such as "onoff" counts as off.
                        if (Ntem[0].Contains("off"))
                        {
                            Zhu[i].Tset[gameObjectid].collider2dstart = false;

                        }
                        else if (Ntem[0].Contains("on"))
                        {
                            Zhu[i].Tset[gameObjectid].collider2dstart = true;
                        }
                        break;
                    case "alpha":
                        // The slot animates only while this reference is non-null. Without a
                        // CanvasGroup, the alpha value below is parsed but has no effect.
                        Zhu[i].Tset[gameObjectid].alpha = GameObjec[gameObjectid].GetComponent<CanvasGroup>();
                        if (Zhu[i].Tset[gameObjectid].alpha == null)
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 找不到CanvasGroup组件，因此无法控制透明度");
                        }
                        // The default step is 150/150 = 1 per physics step, an instant jump. Speed
                        // 15 gives 0.1 per step, about 10 steps from 0 to 1.
                        Zhu[i].Tset[gameObjectid].alphaSpeed = 150f;
                        try
                        {
                            // Written before the speed is parsed, so a bad speed still keeps the
                            // new value and leaves alphaSpeed at 150.
                            Zhu[i].Tset[gameObjectid].alphaValue = float.Parse(Ntem[0]);
                            if (Ntem.Length > 1)
                            {
                                Zhu[i].Tset[gameObjectid].alphaSpeed = float.Parse(Ntem[1].Replace("s", string.Empty));
                                // These range checks only log. Out-of-range values stay stored and
                                // are used as they are.
                                if (float.Parse(Ntem[0]) > 1f || float.Parse(Ntem[0]) < 0)
                                {
                                    Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 透明度填写不正确!范围应在0-1之间");
                                }
                                if (float.Parse(Ntem[1].Replace("s", string.Empty)) > 100 || float.Parse(Ntem[1].Replace("s", string.Empty)) < 1)
                                {
                                    Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 速度填写不正确!150<速度值>1,大于1小于150");
                                }
                            }
                        }
                        catch
                        {
                            Debug.Log("请检查" + i.ToString() + "组,第" + runi.ToString() + "个 值（0~1）或者速度填写不正确!");
                        }
                        break;
                    case "game":
                        // The transform is needed because OnandOff reaches the GameObject through
                        // it.
                        if (Zhu[i].Tset[gameObjectid].transform == null)
                        {
                            Zhu[i].Tset[gameObjectid].transform = GameObjec[gameObjectid].transform;
                        }
                        // This flag is what makes OnandOff touch the slot. A value containing
                        // neither "on" nor "off" leaves GameSetActive at whatever the slot held
                        // before.
                        Zhu[i].Tset[gameObjectid].GameSetActiveOpen = true;
                        if (Ntem[0].Contains("off"))
                        {
                            Zhu[i].Tset[gameObjectid].GameSetActive = false;

                        }
                        else if (Ntem[0].Contains("on"))
                        {
                            Zhu[i].Tset[gameObjectid].GameSetActive = true;
                        }
                        break;
                    case "null":
                        // An object line whose command is null is accepted and changes nothing
                        // beyond the checks already made.
                        break;

                    default:
                        // An unknown command is logged and skipped. Later lines of the group still
                        // parse.
                        Debug.Log("找不到命令!请检查" + i.ToString() + "组, 第" + runi.ToString() + "个");

                        break;
                }
            }
        }
        // Public entry points return early until this is set, so calls made before Start are
        // ignored.
        初始化 = true;
        // With 激活 set, the first group starts at once instead of waiting for a trigger contact or
        // a manual call.
        if (config.激活)
        {
            手动触发();
        }

    }
    /// <summary>
    /// 判断是否激活
    /// </summary>
    public bool 触发器是否激活()
    {
        // Reports the start flag, which is true from activation or a group switch until 手动关闭.
        return start;
    }
    /// <summary>
    /// 激活触发器
    /// </summary>
    public void 手动触发()
    {
        if (!初始化)
        {
            return;
        }
        // Setting start moves FixedUpdate into its animating half from the next physics step.
        start = true;
        // sw() queues the group's delayed commands on top of any already pending. Only 手动切换指定组
        // clears the queue first.
        sw();
        // Restarting the timer makes 激活时 fire 延迟触发 seconds after this call.
        InvokeTime = 0;
    }
    /// <summary>
    /// 手动关闭触发器
    /// </summary>
    public void 手动关闭()
    {
        if (!初始化)
        {
            return;
        }
        // From here FixedUpdate counts toward 停止时 and runs the stop sequence.
        start = false;
        // Starts the 0.4 s stop sequence in FixedUpdate. Pending delayed commands are dropped
        // here.
        stopTime = 0;
        等待执行code.Clear();
        等待计时.Clear();
        // Restarting the timer makes 停止时 fire 延迟触发 seconds after this call, even when it already
        // fired once before.
        InvokeTime = 0;
    }
    /// <summary>
    /// 手动切换状态组
    /// </summary>
    public void 手动切换指定组(int 组)
    {
        if (!初始化)
        {
            return;
        }
        // A switch also activates the trigger. Unlike 手动触发, it first drops every pending command,
        // so only the new group's commands stay queued.
        start = true;
        等待执行code.Clear();
        等待计时.Clear();
        // No range check. A group index outside Zhu throws in sw().
        config.状态组 = 组;
        sw();
        // The activation event fires again 延迟触发 seconds after the switch.
        InvokeTime = 0;
    }

    /// <summary>
    /// 初始化时启用需要延迟的指令初始化, 可手动清除
    /// </summary>
    public void codeClear()
    {
        // Only the pending commands are dropped. start and the animation of the current group are
        // unchanged.
        等待执行code.Clear();
        等待计时.Clear();
    }
    /// <summary>
    /// Applies the current group's on/off states at once, plays audio, and queues timed commands.
    /// "mess" and "dmess" are accepted but do nothing here.
    /// </summary>
    private void sw()
    {
        // On/off states take effect immediately on every switch, before any delayed command is
        // queued.
        OnandOff();
        bool useCodes = false;
        string code;
        string zhixingtime;
        foreach (var item1 in Zhu[config.状态组].Code)
        {
            // Every stored control line passed the space check in Start, so IndexOf(" ") is not -1
            // here.
            code = item1.Substring(0, item1.IndexOf(" "));
            zhixingtime = item1.Substring(item1.IndexOf(" ") + 1);
            // Reset for each line, so the decision depends only on the current command word.
            useCodes = false;
            switch (code)
            {
                case "mess":
                case "dmess":
                    break;
                case "audio":
                    // Needs an AudioSource on this object; without one, GetComponent returns null
                    // and this throws.
                    GetComponent<AudioSource>().Play();
                    break;

                default:
                    useCodes = true;
                    break;
            }

            if (!useCodes)
            {
                continue;
            }
            // Only the command word is queued. The FixedUpdate switch later acts on this word
            // alone.
            等待执行code.Add(code);
            // Example: "next 1.5" queues "next" with 1.5 s, which is about 75 physics steps at
            // 0.02 s.
            等待计时.Add(float.Parse(zhixingtime));
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (config.忽略触发器)
        {
            return;
        }
        // Only colliders on layers 8 and 12 start or stop the trigger; one entering while it is
        // active queues nothing again.
        if ((other.gameObject.layer == 8 || other.gameObject.layer == 12) && !start)
        {
            手动触发();
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (config.忽略触发器)
        {
            return;
        }
        // With 激活后不再停止 set, leaving the trigger never stops it, and only 手动关闭 or a due "stop" or
        // "end" command can.
        if (config.激活后不再停止)
        {
            return;
        }
        // There is no start check here, so an exit while inactive still restarts the stop sequence
        // and the 停止时 timer.
        if (other.gameObject.layer == 8 || other.gameObject.layer == 12)
        {
            手动关闭();
        }

    }
    /// <summary>
    /// The inactive half runs the 停止时 timer and the stop sequence. The active half runs the 激活时
    /// timer, eases the current group's slots, and counts down pending commands, in that order.
    /// </summary>
    private void FixedUpdate()
    {
        if (!start)
        {
            // -1 marks the event as already fired. InvokeTime starts at 0, so before any
            // activation the count also runs and 停止时 fires once after the delay.
            if (InvokeTime >= 0)
            {
                // Time.deltaTime inside FixedUpdate returns the fixed timestep, so timers advance
                // in fixed steps.
                InvokeTime += Time.deltaTime;
            }
            // The event fires on the first step that passes 延迟触发, and InvokeTime = -1 keeps it
            // from repeating.
            if (InvokeTime > config.延迟触发)
            {
                InvokeTime = -1;
                config.停止时.Invoke();
            }
            if (stopTime < 0)
            {
                return;
            }

            if (stopTime >= 0)
            {
                stopTime += Time.deltaTime;
            }

            // For 0.4 s the objects ease toward the snapshot, then values are set exactly. Without
            // 停止恢复 the current group's targets are snapped instead, because the easing loop is
            // empty.
            if (stopTime > 0.4f)
            {
                // Setting -1 ends the stop sequence, so later steps return early at the stopTime
                // check above.
                stopTime = -1;
                if (config.停止恢复)
                {
                    config.状态组 = 停止状态保存状态组ID;
                    // Each saved value is written back exactly, undoing any residue left by the
                    // easing.
                    foreach (var item2 in 停止状态保存)
                    {
                        item2.transform.localPosition = item2.pos;
                        item2.transform.localRotation = Quaternion.Euler(item2.rot);
                        item2.transform.localScale = item2.scale;
                        if (item2.rectTransform != null)
                        {
                            item2.rectTransform.sizeDelta = item2.RectSize;
                        }

                        if(item2.sprite != null)
                        {
                            item2.sprite.color = item2.color;
                        }
                        else if(item2.image != null)
                        {
                            item2.image.color = item2.color;
                        }

                        if (item2.alpha != null)
                        {
                            item2.alpha.alpha = item2.alphaValue;
                        }
                        if (item2.GameSetActiveOpen)
                        {
                            item2.transform.gameObject.SetActive(item2.GameSetActive);
                        }
                        if (item2.collider2d != null)
                        {
                            item2.collider2d.enabled = item2.collider2dstart;
                        }

                    }
                }
                else
                {
                    // Slots whose channel flag z is 1 are set exactly to their target, whatever
                    // their curve. Colour, alpha, active state and collider are applied whenever
                    // their references are set.
                    foreach (var item3 in Zhu[config.状态组].Tset)
                    {
                        if (item3.posSpeed_Curve_open.z == 1f)
                        {
                            item3.transform.localPosition = item3.pos;
                        }
                        if (item3.rotSpeed_Curve_open.z == 1f)
                        {
                            item3.transform.localRotation = Quaternion.Euler(item3.rot);
                        }
                        if (item3.scaleSpeed_Curve_open.z == 1f)
                        {
                            item3.transform.localScale = item3.scale;
                        }
                        if (item3.RectPosSpeed_Curve_open.z == 1f)
                        {
                            item3.rectTransform.anchoredPosition3D = item3.RectPos;
                        }
                        if (item3.sprite != null)
                        {
                            item3.sprite.color = item3.color;
                        }
                        else if (item3.image != null)
                        {
                            item3.image.color = item3.color;
                        }
                        if (item3.alpha != null)
                        {
                            item3.alpha.alpha = item3.alphaValue;
                        }
                        if (item3.GameSetActiveOpen)
                        {
                            item3.transform.gameObject.SetActive(item3.GameSetActive);
                        }
                        if (item3.collider2d != null)
                        {
                            item3.collider2d.enabled = item3.collider2dstart;
                        }
                    }
                }
                // Checked only here, after the final values are written.
                if (end指令激活)
                {
                    // Removes only this component, after the final snap, so an "end" still gets
                    // its stop sequence.
                    Destroy(this);

                }
                // The return keeps this step from also running the easing loop after the snap.
                return;
            }
            // With a 0.02 s step, the factor 10 × 0.02 = 0.2 leaves 0.8 of the gap each step.
            // After the roughly 20 steps in 0.4 s, about 1% is left for the snap to close.
            foreach (var item2 in 停止状态保存)
            { 

                item2.transform.localPosition = Vector3.Lerp(item2.transform.localPosition,item2.pos,10 * Time.deltaTime);
                item2.transform.localRotation = Quaternion.Lerp(item2.transform.localRotation, Quaternion.Euler(item2.rot), 10 * Time.deltaTime) ;
                item2.transform.localScale = Vector3.Lerp(item2.transform.localScale, item2.scale, 10 * Time.deltaTime);
                if (item2.rectTransform != null)
                {
                    item2.rectTransform.sizeDelta = Vector3.Lerp(item2.rectTransform.sizeDelta, item2.RectSize, 10 * Time.deltaTime);
                }

                if (item2.sprite != null)
                {
                    item2.sprite.color = Color.Lerp(item2.sprite.color, item2.color, 10 * Time.deltaTime);
                }
                else if (item2.image != null)
                {
                    item2.image.color = Color.Lerp(item2.image.color, item2.color, 10 * Time.deltaTime);
                }
                if (item2.alpha != null)
                {
                    if (item2.alpha.alpha > item2.alphaValue)
                    {
                        // A fixed 0.05 step with no clamp, so within the 0.4 s it can overshoot
                        // and swing around the saved value.
                        item2.alpha.alpha -= 0.05f;
                    }
                    else
                    {
                        item2.alpha.alpha += 0.05f;
                    }
                }

            }
            return;
        }
        else
        {
            // While active, the same timer drives 激活时 instead of 停止时.
            if (InvokeTime >= 0)
            {
                InvokeTime += Time.deltaTime;
            }
            if (InvokeTime > config.延迟触发)
            {
                InvokeTime = -1;
                // It fires once per activation, because the timer is reset only by 手动触发, 手动切换指定组
                // and 手动关闭.
                config.激活时.Invoke();
            }
        }
        // The loop runs only while start is true, and only for the current group, so other groups'
        // slots stay idle.
        for (var i = 0; i < Zhu[config.状态组].Tset.Count; i++)
        {
            // Both rect channels sit inside this null check, so rectPos and size lines for an
            // object without a RectTransform do nothing here.
            if (Zhu[config.状态组].Tset[i].rectTransform != null)
            {
                if (Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.z == 1f)
                {
                    if (Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.y == 0)
                    {
                        // Curve 0 moves a fixed fraction of the remaining gap per step.
                        // Vector3.Lerp clamps its factor to 1, so speed × step ≥ 1 jumps straight
                        // to the target.
                        Zhu[config.状态组].Tset[i].rectTransform.anchoredPosition3D = Vector3.Lerp(Zhu[config.状态组].Tset[i].rectTransform.anchoredPosition3D, Zhu[config.状态组].Tset[i].RectPos, Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.y == 1)
                    {
                        // Curve 1 moves at a constant speed in units per second. At speed 100 and
                        // a 0.02 s step, it moves 2 units per step and stops exactly on the
                        // target.
                        Zhu[config.状态组].Tset[i].rectTransform.anchoredPosition3D = Vector3.MoveTowards(Zhu[config.状态组].Tset[i].rectTransform.anchoredPosition3D, Zhu[config.状态组].Tset[i].RectPos, Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.x * Time.deltaTime);
                    }
                }
                if (Zhu[config.状态组].Tset[i].sizeSpeed_Curve_open.z == 1f)
                {
                    if (Zhu[config.状态组].Tset[i].sizeSpeed_Curve_open.y == 0)
                    {
                        Zhu[config.状态组].Tset[i].rectTransform.sizeDelta = Vector3.Lerp(Zhu[config.状态组].Tset[i].rectTransform.sizeDelta, Zhu[config.状态组].Tset[i].RectSize, Zhu[config.状态组].Tset[i].sizeSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].sizeSpeed_Curve_open.y == 1)
                    {
                        Zhu[config.状态组].Tset[i].rectTransform.sizeDelta = Vector3.MoveTowards(Zhu[config.状态组].Tset[i].rectTransform.sizeDelta, Zhu[config.状态组].Tset[i].RectSize, Zhu[config.状态组].Tset[i].sizeSpeed_Curve_open.x * Time.deltaTime);
                    }
                }
            }

            // The transform is set only by pos, rot, scale or game lines, so slots without one
            // skip all three channels.
            if (Zhu[config.状态组].Tset[i].transform != null)
            {
                // rectPos takes precedence: when both are set, only anchoredPosition3D is driven.
                if (Zhu[config.状态组].Tset[i].posSpeed_Curve_open.z == 1f && Zhu[config.状态组].Tset[i].RectPosSpeed_Curve_open.z != 1)
                {
                    
                    // Curves other than 0 or 1 leave the channel enabled but unmoved, and only the
                    // non-restore stop snap then sets the target.
                    if (Zhu[config.状态组].Tset[i].posSpeed_Curve_open.y == 0)
                    {
                        Zhu[config.状态组].Tset[i].transform.localPosition = Vector3.Lerp(Zhu[config.状态组].Tset[i].transform.localPosition, Zhu[config.状态组].Tset[i].pos, Zhu[config.状态组].Tset[i].posSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].posSpeed_Curve_open.y == 1)
                    {
                        Zhu[config.状态组].Tset[i].transform.localPosition = Vector3.MoveTowards(Zhu[config.状态组].Tset[i].transform.localPosition, Zhu[config.状态组].Tset[i].pos, Zhu[config.状态组].Tset[i].posSpeed_Curve_open.x * Time.deltaTime);
                    }
                }

                if (Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.z == 1f)
                {
                    
                    if (Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.y == 2)
                    {
                        // Example: rot 0,0,90 with speed 1 adds 90 × 1 × 0.02 = 1.8 degrees around
                        // z each 0.02 s step, forever.
                        Zhu[config.状态组].Tset[i].transform.localRotation = Quaternion.Euler(Zhu[config.状态组].Tset[i].transform.localRotation.eulerAngles + Zhu[config.状态组].Tset[i].rot * Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.y == 0f)
                    {
                        // Quaternion.Lerp clamps its factor to 1, so a factor of speed × step ≥ 1
                        // snaps the rotation.
                        Zhu[config.状态组].Tset[i].transform.localRotation = Quaternion.Lerp(Zhu[config.状态组].Tset[i].transform.localRotation, Quaternion.Euler(Zhu[config.状态组].Tset[i].rot), Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.y == 1f)
                    {
                        // Curve 1 turns at most speed degrees per second and stops on the target
                        // rotation.
                        Zhu[config.状态组].Tset[i].transform.localRotation = Quaternion.RotateTowards(Zhu[config.状态组].Tset[i].transform.localRotation, Quaternion.Euler(Zhu[config.状态组].Tset[i].rot), Zhu[config.状态组].Tset[i].rotSpeed_Curve_open.x * Time.deltaTime);
                    }
                }
                if (Zhu[config.状态组].Tset[i].scaleSpeed_Curve_open.z == 1f)
                {
                    if (Zhu[config.状态组].Tset[i].scaleSpeed_Curve_open.y == 0)
                    {
                        // Scale uses the same curves as position: 0 is Lerp by speed × step and 1
                        // is MoveTowards by speed units per second.
                        Zhu[config.状态组].Tset[i].transform.localScale = Vector3.Lerp(Zhu[config.状态组].Tset[i].transform.localScale, Zhu[config.状态组].Tset[i].scale, Zhu[config.状态组].Tset[i].scaleSpeed_Curve_open.x * Time.deltaTime);
                    }
                    else if (Zhu[config.状态组].Tset[i].scaleSpeed_Curve_open.y == 1)
                    {
                        Zhu[config.状态组].Tset[i].transform.localScale = Vector3.MoveTowards(Zhu[config.状态组].Tset[i].transform.localScale, Zhu[config.状态组].Tset[i].scale, Zhu[config.状态组].Tset[i].scaleSpeed_Curve_open.x * Time.deltaTime);
                    }
                }
            }
            // Colour has no enable flag. Every slot with a SpriteRenderer or Image eases toward
            // its stored color each step.
            if (Zhu[config.状态组].Tset[i].sprite != null)
            {
                Zhu[config.状态组].Tset[i].sprite.color = Color.Lerp(Zhu[config.状态组].Tset[i].sprite.color, Zhu[config.状态组].Tset[i].color, Zhu[config.状态组].Tset[i].colorSpeed * Time.deltaTime);
            }
            else if (Zhu[config.状态组].Tset[i].image != null)
            {
                Zhu[config.状态组].Tset[i].image.color = Color.Lerp(Zhu[config.状态组].Tset[i].image.color, Zhu[config.状态组].Tset[i].color, Zhu[config.状态组].Tset[i].colorSpeed * Time.deltaTime);
            }
            if (Zhu[config.状态组].Tset[i].alpha != null)
            {
                // Exact comparison: once the clamp below snaps alpha to the target, this slot
                // stops moving.
                if (Zhu[config.状态组].Tset[i].alpha.alpha != Zhu[config.状态组].Tset[i].alphaValue)
                {
                    if (Zhu[config.状态组].Tset[i].alpha.alpha > Zhu[config.状态组].Tset[i].alphaValue)
                    {
                        // The step is alphaSpeed/150 per fixed step. The clamp threshold uses
                        // /145, a little wider than the step, so a value within about one step
                        // snaps to the target instead of swinging around it.
                        Zhu[config.状态组].Tset[i].alpha.alpha -= Zhu[config.状态组].Tset[i].alphaSpeed / 150;
                        if (Zhu[config.状态组].Tset[i].alphaValue + Zhu[config.状态组].Tset[i].alphaSpeed / 145 > Zhu[config.状态组].Tset[i].alpha.alpha)
                        {
                            Zhu[config.状态组].Tset[i].alpha.alpha = Zhu[config.状态组].Tset[i].alphaValue;
                        }
                    }
                    else
                    {
                        // Worked example for speed 15, from 0 to 1: each step adds 0.1, and the
                        // snap fires once alpha exceeds 1 − 15/145, about 0.897. That happens at
                        // 0.9 on step 9. Speed 150 adds 1 per step and snaps on the first step.
                        Zhu[config.状态组].Tset[i].alpha.alpha += Zhu[config.状态组].Tset[i].alphaSpeed / 150;
                        if (Zhu[config.状态组].Tset[i].alphaValue - Zhu[config.状态组].Tset[i].alphaSpeed / 145 < Zhu[config.状态组].Tset[i].alpha.alpha)
                        {
                            Zhu[config.状态组].Tset[i].alpha.alpha = Zhu[config.状态组].Tset[i].alphaValue;
                        }
                    }
                }

            }
        }
        // Entries whose timer reaches zero but are not handled below stay in the list and run
        // again every step. Only "start" and "next" remove their entry.
        // Entries that sw() appends wait for the next step.
        int 本步条数 = 等待计时.Count;
        // i < 等待计时.Count stops the loop once "end" or "stop" has cleared both lists.
        for (var i = 0; i < 本步条数 && i < 等待计时.Count; i++)
        {
            // Timers count down only here, in the active half, and 手动关闭 clears them, so no delayed
            // command outlives a stop.
            等待计时[i] -= Time.deltaTime;
            if (等待计时[i] <= 0)
            {
                switch (等待执行code[i])
                {
                    case "start":
                        // Jumps back to group 0. The sw() below applies group 0's on/off states
                        // and queues its control commands.
                        config.状态组 = 0;
                        等待计时.RemoveAt(i);
                        等待执行code.RemoveAt(i);
                        // Steps back so that the entry moved into slot i is not skipped.
                        i--;
                        本步条数--;
                        sw();
                        continue;
                    case "next":
                        // Wraps to group 0 after the last group.
                        if (config.状态组 >= Zhu.Count-1)
                        {
                            config.状态组 = 0;
                        }
                        else
                        {
                            config.状态组 += 1;
                        }
                        等待计时.RemoveAt(i);
                        等待执行code.RemoveAt(i);
                        i--;
                        本步条数--;
                        sw();
                        continue;
                    case "end":
                        // The flag takes effect when the stop sequence finishes, and the collider
                        // removal ends further trigger contacts.
                        end指令激活 = true;
                        try
                        {
                            // The try/catch covers a missing collider. Destroy(null) only logs, so
                            // the catch is a precaution.
                            Destroy(gameObject.GetComponent<Collider2D>());
                        }
                        catch
                        {

                        }
                        // 手动关闭 clears both lists, so the loop ends after this entry.
                        手动关闭();
                        break;
                    case "stop":
                        // The group is set after 手动关闭, so without 停止恢复 the final snap uses group
                        // 0's targets. With 停止恢复, the snap restores the saved group instead.
                        手动关闭();
                        config.状态组 = 0;
                        break;
                    // Any other word, such as "null", reaches here and stays queued.
                    default:
                        break;
                }
            }
        }

    }
    /// <summary>
    /// 用于状态组激活和关闭指令执行
    /// </summary>
    private void OnandOff()
    {
        //初始化激活判断
        for (var i = 0; i < Zhu[config.状态组].Tset.Count; i++)
        {
            // Collider states come first, then active states. Slots without a collider reference
            // are skipped.
            if (Zhu[config.状态组].Tset[i].collider2d != null)
            {
                // This applies the value from the last coll line for this slot, or the default off
                // when the line held neither "on" nor "off".
                Zhu[config.状态组].Tset[i].collider2d.enabled = Zhu[config.状态组].Tset[i].collider2dstart;
            }
        }
        // Runs on every group switch, so a game command takes effect at the switch, not eased over
        // time.
        for (var i = 0; i < Zhu[config.状态组].Tset.Count; i++)
        {
            if (Zhu[config.状态组].Tset[i].GameSetActiveOpen)
            {
                // Slots without a game command keep GameSetActiveOpen false and are left alone.
                Zhu[config.状态组].Tset[i].transform.gameObject.SetActive(Zhu[config.状态组].Tset[i].GameSetActive);
            }
        }
    }
}
