/*
 * Serializable settings holding a state-group index, four flags, a delay value and two
 * parameterless UnityEvent fields for activation and stop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[System.Serializable]
public class GOconfig
{
    public int 状态组;  // 设置状态组序号
    public bool 激活;  // 激活状态
    public bool 忽略触发器;  // 忽略触发器
    public bool 停止恢复;  // 停止后不恢复
    public bool 激活后不再停止;  // 激活后不再停止
    public float 延迟触发;  // 延迟触发状态组

    public Return 激活时;  // 激活时事件
    public Return 停止时;  // 停止时事件
}

[System.Serializable]

public class Return : UnityEvent
{
}
