using System;
using System.Net.Mime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class XMLNodeList : UnityScript.Lang.Array
{
}
