using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class GO状态
{
    // 对象
    public Transform transform;  // 变换状态
    /// <summary>
    /// Unity saves these values only while the fields stay public in a Serializable class.
    /// </summary>
    public Vector3 pos;  // 全局状态 坐标
    public Vector3 rot;  // 全局状态 旋转
    public Vector3 scale;  // 全局状态 缩放
    public Vector3 posSpeed_Curve_open;  // 全局状态 坐标速度曲线位置组
    public Vector3 rotSpeed_Curve_open;  // 全局状态 旋转速度曲线位置组
    public Vector3 scaleSpeed_Curve_open;  // 全局状态 缩放速度曲线位置组
    public RectTransform rectTransform;  // UI 变换状态
    public Vector3 RectPos;  // UI 坐标
    public Vector2 RectSize;  // UI 大小
    public Vector3 RectPosSpeed_Curve_open;  // UI 坐标速度曲线位置组
    public Vector3 sizeSpeed_Curve_open;  // UI 大小速度曲线位置组
    public SpriteRenderer sprite;  // 渲染器
    public Image image;  // UI 渲染器
    public Color color;  // 颜色
    /// <summary>
    /// Plain floats with no range enforced here, so zero or negative values are accepted.
    /// </summary>
    public float colorSpeed;  // 颜色速度
    public Collider2D collider2d;  // 碰撞体
    public bool collider2dstart;  // 激活碰撞体
    public CanvasGroup alpha;  // 透明度
    public float alphaValue;  // 设置透明度值
    public float alphaSpeed;  // 透明度速度

    // 开关
    public bool GameSetActiveOpen;  // GameObject 激活开关
    /// <summary>
    /// Works as a pair: the open flag enables the switch, and this flag holds the target state.
    /// </summary>
    public bool GameSetActive;  // 激活 GameObject

}
