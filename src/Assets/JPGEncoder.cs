/*
 * Turns a Texture2D into the bytes of a JPEG file. The constructor first fills yQuant and uvQuant
 * from the quality and builds the four symbol-to-code tables, and Encode needs all of them.
 * WriteHeaders writes the quantisation and Huffman tables; then each 8x8 block is converted to Y,
 * Cb and Cr and passed through ProcessDU, which transforms, quantises and entropy-codes it. Every
 * coded bit goes through WriteBits, which uses bytenew and bytepos as a one-byte buffer and
 * appends finished bytes to byteout, while headers go straight to byteout through writeByte and
 * WriteWord. Each component carries its previous DC value from block to block, because only the
 * difference is coded.
 */
using System;
using UnityEngine;

// A baseline JPEG (JFIF) encoder of a texture: YCbCr 4:4:4, quantisation tables scaled by the quality
// (IJG scaling), the standard Huffman tables of the JPEG standard (Annex K). The whole encoding is done
// in the constructor; isDone is then true and GetBytes() gives the file.
[Serializable]
public class JPGEncoder
{
    /// <summary>
    /// Set only at the end of the constructor; GetBytes returns null while it is false.
    /// </summary>
    public bool isDone;

    /// <summary>
    /// Receives every output byte in file order: the headers, then the entropy-coded data, then
    /// EOI.
    /// </summary>
    ByteArray byteout = new ByteArray();

    /// <summary>
    /// The partly filled output byte, built from its most significant bit down.
    /// </summary>
    int bytenew;

    /// <summary>
    /// Index of the next bit to set in bytenew, counting down from 7; when it passes 0 the byte is
    /// flushed and it goes back to 7.
    /// </summary>
    int bytepos = 7;

    // Natural (row-major) index of each zigzag position.
    static readonly int[] ZigZag = {
        0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
        12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
        35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
        58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

    /// <summary>
    /// Base luminance divisors in natural row-major order; ScaleQuantTables scales them into
    /// yQuant.
    /// </summary>
    static readonly int[] LuminanceQuant = {
        16, 11, 10, 16, 24, 40, 51, 61,
        12, 12, 14, 19, 26, 58, 60, 55,
        14, 13, 16, 24, 40, 57, 69, 56,
        14, 17, 22, 29, 51, 87, 80, 62,
        18, 22, 37, 56, 68, 109, 103, 77,
        24, 35, 55, 64, 81, 104, 113, 92,
        49, 64, 78, 87, 103, 121, 120, 101,
        72, 92, 95, 98, 112, 100, 103, 99 };

    /// <summary>
    /// Base chrominance divisors in row-major order, scaled into uvQuant and shared by Cb and Cr.
    /// </summary>
    static readonly int[] ChrominanceQuant = {
        17, 18, 24, 47, 99, 99, 99, 99,
        18, 21, 26, 66, 99, 99, 99, 99,
        24, 26, 56, 99, 99, 99, 99, 99,
        47, 66, 99, 99, 99, 99, 99, 99,
        99, 99, 99, 99, 99, 99, 99, 99,
        99, 99, 99, 99, 99, 99, 99, 99,
        99, 99, 99, 99, 99, 99, 99, 99,
        99, 99, 99, 99, 99, 99, 99, 99 };

    /// <summary>
    /// Each Bits array gives the number of codes of length 1 to 16, and its Values array lists the
    /// symbols in code order, so the counts must add up to the length of Values (12 for DC, 162 for
    /// AC).
    /// </summary>
    static readonly byte[] DCLuminanceBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
    static readonly byte[] DCLuminanceValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
    static readonly byte[] DCChrominanceBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
    static readonly byte[] DCChrominanceValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

    static readonly byte[] ACLuminanceBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
    static readonly byte[] ACLuminanceValues = {
        0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
        0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0,
        0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
        0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
        0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
        0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
        0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7,
        0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5,
        0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
        0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
        0xf9, 0xfa };

    static readonly byte[] ACChrominanceBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
    static readonly byte[] ACChrominanceValues = {
        0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71,
        0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0,
        0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
        0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48,
        0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68,
        0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
        0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5,
        0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3,
        0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
        0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
        0xf9, 0xfa };

    // cos((2x+1)u*pi/16) * C(u)/2, indexed [u*8+x].
    static readonly double[] DctCos = MakeDctCos();

    /// <summary>
    /// Quality-scaled divisors in natural order: DctQuantize divides by them, and the DQT segment
    /// writes them in zigzag order.
    /// </summary>
    int[] yQuant = new int[64];

    int[] uvQuant = new int[64];

    /// <summary>
    /// Codes indexed by symbol byte; entries for symbols that are absent from the Values array stay
    /// null.
    /// </summary>
    BitString[] ydcHuffman;
    BitString[] uvdcHuffman;
    BitString[] yacHuffman;
    BitString[] uvacHuffman;

    public JPGEncoder(Texture2D texture, float quality)
    {
        // The tables are built before Encode because WriteHeaders writes the quantisation tables
        // and ProcessDU reads both kinds of table.
        ScaleQuantTables(quality);
        ydcHuffman = ComputeHuffmanTable(DCLuminanceBits, DCLuminanceValues);
        uvdcHuffman = ComputeHuffmanTable(DCChrominanceBits, DCChrominanceValues);
        yacHuffman = ComputeHuffmanTable(ACLuminanceBits, ACLuminanceValues);
        uvacHuffman = ComputeHuffmanTable(ACChrominanceBits, ACChrominanceValues);
        Encode(texture);
        isDone = true;
    }

    public virtual byte[] GetBytes()
    {
        if (!isDone) return null;
        return byteout.GetAllBytes();
    }

    /// <summary>
    /// Row u holds the 1-D DCT basis with its scale folded in; the row and column passes both use
    /// it, so a flat block of value 10 gives DC = 64 * 10 * (sqrt(0.5) * 0.5)^2 = 80, which is the
    /// block sum divided by 8.
    /// </summary>
    static double[] MakeDctCos()
    {
        double[] c = new double[64];
        for (int u = 0; u < 8; u++)
            for (int x = 0; x < 8; x++)
                c[u * 8 + x] = (u == 0 ? Math.Sqrt(0.5) : 1.0) * 0.5 * Math.Cos((2 * x + 1) * u * Math.PI / 16.0);
        return c;
    }

    void ScaleQuantTables(float quality)
    {
        // The quality is truncated and clamped to 1..100. Below 50 the scale is 5000/q, otherwise
        // 200 - 2q: q = 50 gives 100 (16 stays (1600+50)/100 = 16), q = 75 gives 50 (16 becomes
        // 8), q = 10 gives 500 (16 becomes 80), and q = 100 gives 0, which the clamp raises to 1.
        int q = (int)quality;
        if (q < 1) q = 1;
        if (q > 100) q = 100;
        int scale = q < 50 ? 5000 / q : 200 - q * 2;
        for (int i = 0; i < 64; i++)
        {
            // The clamp to 1..255 keeps divisors non-zero and within the single byte per entry
            // that the DQT segment writes.
            yQuant[i] = Math.Clamp((LuminanceQuant[i] * scale + 50) / 100, 1, 255);
            uvQuant[i] = Math.Clamp((ChrominanceQuant[i] * scale + 50) / 100, 1, 255);
        }
    }

    // Canonical Huffman codes (JPEG Annex C), indexed by symbol.
    static BitString[] ComputeHuffmanTable(byte[] bits, byte[] values)
    {
        BitString[] table = new BitString[256];
        int code = 0;
        int k = 0;
        // Codes count up within one length and are shifted left when the length grows. With the DC
        // luminance counts, symbol 0 gets 00, symbols 1 to 5 get 010 to 110, and symbol 6 gets
        // 1110.
        for (int length = 1; length <= 16; length++)
        {
            for (int i = 0; i < bits[length - 1]; i++)
            {
                BitString bs = new BitString();
                bs.len = length;
                bs.val = code;
                table[values[k++]] = bs;
                code++;
            }
            code <<= 1;
        }
        return table;
    }

    /// <summary>
    /// Writes the low len bits of val, most significant first, into the shared byte buffer.
    /// </summary>
    void WriteBits(BitString bs)
    {
        int value = bs.val;
        int posval = bs.len - 1;
        while (posval >= 0)
        {
            if ((value & (1 << posval)) != 0)
                bytenew |= 1 << bytepos;
            posval--;
            bytepos--;
            if (bytepos < 0)
            {
                byteout.writeByte((byte)bytenew);
                // A 0xFF byte inside the coded data is followed by a 0 byte so that a decoder does
                // not read it as the start of a marker; header bytes do not pass through here.
                if (bytenew == 0xFF) byteout.writeByte(0);
                bytepos = 7;
                bytenew = 0;
            }
        }
    }

    /// <summary>
    /// Big-endian 16-bit write; only the low 16 bits of value are kept, so width and height above
    /// 65535 do not fit.
    /// </summary>
    void WriteWord(int value)
    {
        byteout.writeByte((byte)((value >> 8) & 0xFF));
        byteout.writeByte((byte)(value & 0xFF));
    }

    /// <summary>
    /// Each segment length counts its own two length bytes but not the marker: APP0 16 =
    /// 2+5+2+1+2+2+2, DQT 132 = 2 + 2*(1+64), SOF0 17 = 2+1+2+2+1+3*3, SOS 12 = 2+1+3*2+3.
    /// </summary>
    void WriteHeaders(int width, int height)
    {
        WriteWord(0xFFD8); // SOI

        WriteWord(0xFFE0); // APP0 JFIF
        WriteWord(16);
        byteout.writeByte((byte)'J');
        byteout.writeByte((byte)'F');
        byteout.writeByte((byte)'I');
        byteout.writeByte((byte)'F');
        byteout.writeByte(0);
        byteout.writeByte(1); // version 1.01
        byteout.writeByte(1);
        byteout.writeByte(0); // no units, aspect 1:1
        WriteWord(1);
        WriteWord(1);
        byteout.writeByte(0); // no thumbnail
        byteout.writeByte(0);

        WriteWord(0xFFDB); // DQT, both tables in zigzag order
        WriteWord(132);
        byteout.writeByte(0);
        for (int i = 0; i < 64; i++) byteout.writeByte((byte)yQuant[ZigZag[i]]);
        byteout.writeByte(1);
        for (int i = 0; i < 64; i++) byteout.writeByte((byte)uvQuant[ZigZag[i]]);

        WriteWord(0xFFC0); // SOF0
        WriteWord(17);
        byteout.writeByte(8);
        WriteWord(height);
        WriteWord(width);
        byteout.writeByte(3);
        for (int c = 1; c <= 3; c++)
        {
            byteout.writeByte((byte)c);
            // Sampling factors 1x1 for every component, so each MCU is exactly one Y, one Cb and
            // one Cr block, which is what Encode emits.
            byteout.writeByte(0x11);
            // Y uses quantisation table 0 and Cb and Cr use table 1, matching the ids written in
            // the DQT segment.
            byteout.writeByte((byte)(c == 1 ? 0 : 1));
        }

        WriteWord(0xFFC4); // DHT
        // 17 bytes per table (the class/id byte plus 16 counts) and the four value lists: 2 + 68 +
        // 12 + 12 + 162 + 162 = 418.
        WriteWord(2 + 4 * 17 + 12 + 12 + 162 + 162);
        // The high nibble of classAndId is the class (0 for DC, 1 for AC) and the low nibble is
        // the table id that the SOS selectors refer to.
        WriteHuffmanTable(0x00, DCLuminanceBits, DCLuminanceValues);
        WriteHuffmanTable(0x10, ACLuminanceBits, ACLuminanceValues);
        WriteHuffmanTable(0x01, DCChrominanceBits, DCChrominanceValues);
        WriteHuffmanTable(0x11, ACChrominanceBits, ACChrominanceValues);

        WriteWord(0xFFDA); // SOS
        WriteWord(12);
        byteout.writeByte(3);
        for (int c = 1; c <= 3; c++)
        {
            byteout.writeByte((byte)c);
            // The high nibble selects the DC table and the low nibble the AC table: table 0 for Y,
            // table 1 for both chroma components.
            byteout.writeByte((byte)(c == 1 ? 0x00 : 0x11));
        }
        byteout.writeByte(0); // spectral selection 0..63, no approximation
        byteout.writeByte(63);
        byteout.writeByte(0);
    }

    void WriteHuffmanTable(byte classAndId, byte[] bits, byte[] values)
    {
        byteout.writeByte(classAndId);
        for (int i = 0; i < 16; i++) byteout.writeByte(bits[i]);
        for (int i = 0; i < values.Length; i++) byteout.writeByte(values[i]);
    }

    // Forward DCT, quantisation and zigzag of one 8x8 block (row-major samples, level-shifted).
    static int[] DctQuantize(double[] block, int[] quant)
    {
        // A separable 2-D DCT: the first pass transforms each row along x into tmp[y*8+u], and the
        // second transforms each column of tmp along y.
        double[] tmp = new double[64];
        for (int y = 0; y < 8; y++)
            for (int u = 0; u < 8; u++)
            {
                double s = 0;
                for (int x = 0; x < 8; x++) s += DctCos[u * 8 + x] * block[y * 8 + x];
                tmp[y * 8 + u] = s;
            }
        int[] output = new int[64];
        for (int v = 0; v < 8; v++)
            for (int u = 0; u < 8; u++)
            {
                double s = 0;
                for (int y = 0; y < 8; y++) s += DctCos[v * 8 + y] * tmp[y * 8 + u];
                // Rounding away from zero makes quantisation symmetric: 2.5 gives 3 and -2.5 gives
                // -3.
                output[v * 8 + u] = (int)Math.Round(s / quant[v * 8 + u], MidpointRounding.AwayFromZero);
            }
        int[] zigzagged = new int[64];
        for (int i = 0; i < 64; i++) zigzagged[i] = output[ZigZag[i]];
        return zigzagged;
    }

    // The magnitude category of a value and its extra bits.
    static BitString Category(int value)
    {
        // Size is the bit count of |value|. A negative value is stored as value + 2^size - 1 in
        // size bits, so 3 gives 11, -3 gives 00 and 0 gives size 0 with no extra bits.
        int magnitude = Math.Abs(value);
        int size = 0;
        while (magnitude != 0) { size++; magnitude >>= 1; }
        BitString bs = new BitString();
        bs.len = size;
        bs.val = value >= 0 ? value : value + (1 << size) - 1;
        return bs;
    }

    int ProcessDU(double[] block, int[] quant, int dc, BitString[] dcTable, BitString[] acTable)
    {
        int[] du = DctQuantize(block, quant);

        // DC is coded as the difference from the previous block of the same component: the
        // category symbol first, then its extra bits.
        BitString diff = Category(du[0] - dc);
        WriteBits(dcTable[diff.len]);
        if (diff.len > 0) WriteBits(diff);

        // Finds the last non-zero AC coefficient; if every AC value is zero, last is 0, the loop
        // does not run and only EOB is written.
        int last = 63;
        while (last > 0 && du[last] == 0) last--;
        int run = 0;
        for (int i = 1; i <= last; i++)
        {
            if (du[i] == 0) { run++; continue; }
            // Runs of zeros longer than 15 do not fit the 4-bit run nibble, so each ZRL stands for
            // 16 zeros; a run of 20 gives one ZRL, then the symbol (4 << 4) | size.
            while (run > 15)
            {
                WriteBits(acTable[0xF0]); // ZRL
                run -= 16;
            }
            BitString ac = Category(du[i]);
            WriteBits(acTable[(run << 4) | ac.len]);
            WriteBits(ac);
            run = 0;
        }
        // EOB marks that the remaining coefficients are zero; when coefficient 63 is non-zero the
        // block ends without it.
        if (last < 63) WriteBits(acTable[0x00]); // EOB
        return du[0];
    }

    void Encode(Texture2D texture)
    {
        int width = texture.width;
        int height = texture.height;
        Color[] pixels = texture.GetPixels();

        WriteHeaders(width, height);

        double[] yBlock = new double[64];
        double[] cbBlock = new double[64];
        double[] crBlock = new double[64];
        // Every DC predictor starts at 0, and the bit buffer is reset before any coded data is
        // written.
        int dcy = 0, dcu = 0, dcv = 0;
        bytenew = 0;
        bytepos = 7;

        for (int blockY = 0; blockY < height; blockY += 8)
        {
            for (int blockX = 0; blockX < width; blockX += 8)
            {
                for (int i = 0; i < 64; i++)
                {
                    // JPEG rows go top to bottom; the texture's row 0 is its bottom row. Edges are repeated.
                    int row = Math.Min(blockY + i / 8, height - 1);
                    int column = Math.Min(blockX + i % 8, width - 1);
                    Color c = pixels[(height - 1 - row) * width + column];
                    double r = Math.Clamp(c.r, 0f, 1f) * 255.0;
                    double g = Math.Clamp(c.g, 0f, 1f) * 255.0;
                    double b = Math.Clamp(c.b, 0f, 1f) * 255.0;
                    // Y is level-shifted by 128. Cb and Cr omit the usual +128 offset, which is
                    // the same as adding it and then subtracting 128 as for Y.
                    yBlock[i] = 0.299 * r + 0.587 * g + 0.114 * b - 128.0;
                    cbBlock[i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
                    crBlock[i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
                }
                // Y, Cb and Cr are coded in this order for each block, matching the component
                // order in SOF0 and SOS.
                dcy = ProcessDU(yBlock, yQuant, dcy, ydcHuffman, yacHuffman);
                dcu = ProcessDU(cbBlock, uvQuant, dcu, uvdcHuffman, uvacHuffman);
                dcv = ProcessDU(crBlock, uvQuant, dcv, uvdcHuffman, uvacHuffman);
            }
        }

        // Pad the last byte with 1 bits.
        if (bytepos < 7)
        {
            // Fills the rest of the pending byte with 1s: with bytepos 2, three 1 bits complete
            // the byte and flush it, with stuffing if it becomes 0xFF.
            BitString fill = new BitString();
            fill.len = bytepos + 1;
            fill.val = (1 << (bytepos + 1)) - 1;
            WriteBits(fill);
        }

        WriteWord(0xFFD9); // EOI
    }
}
