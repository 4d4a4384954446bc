/*
 * Plain serializable data: a single string array with no behavior of its own.
 */
using UnityEngine;

// 代码组件
[System.Serializable]
public class GOCodezhu
{
    public string[] code;

}
