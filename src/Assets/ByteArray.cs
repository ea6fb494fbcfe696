/*
 * Collects bytes one at a time into an in-memory stream through a binary writer, and copies all
 * bytes written so far out as one array.
 */
using System;
using System.IO;

[Serializable]
public class ByteArray
{
    MemoryStream stream;

    BinaryWriter writer;

    public ByteArray()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public virtual void writeByte(byte value)
    {
        writer.Write(value);
    }

    public virtual byte[] GetAllBytes()
    {
        byte[] output = new byte[(int)this.stream.Length];
        // Rewinding is needed because the writer leaves the position at the end.
        this.stream.Position = 0;
        stream.Read(output, 0, output.Length);
        return output;
    }
}
