// Stand-in for Uniblink: the GetArrayLength extensions (how many ints hold a number of bits).
using System.Collections;

namespace Uniblink
{
    public static class BitArrayExtensions
    {
        public static int GetArrayLength(this BitArray bits) => bits.Length.GetArrayLength(32);

        // Blocks of bitsPerElement bits needed for n bits: 100 bits in 32-bit blocks -> 4.
        public static int GetArrayLength(this int n, int bitsPerElement) => n > 0 ? (n - 1) / bitsPerElement + 1 : 0;
    }
}
