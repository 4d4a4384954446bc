/*
 * Serializable pairing of a GO状态 list, Tset, with a string list, Code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class GO状态组
{
    public List<GO状态> Tset;
    public List<string> Code;

}
