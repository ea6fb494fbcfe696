using System;
using System.Net.Mime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BitString
{

    public int len;

    public int val;
}
