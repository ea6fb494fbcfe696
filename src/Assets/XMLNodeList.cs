/*
 * A UnityScript Array subtype, with no added members, for node lists.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class XMLNodeList : UnityScript.Lang.Array
{
}
