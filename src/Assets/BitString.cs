/*
 * Holds a bit count and an integer value as serializable fields.
 */
using System;

[Serializable]
public class BitString
{

    public int len;

    public int val;
}
