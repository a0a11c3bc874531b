/*
 * Concatenates byte arrays, in argument order, into one array.
 */
using System;
using System.Collections.Generic;

namespace R.Process
{
    public static class Rmath
    {
        public static byte[] byteArrayCombine(params byte[][] byteArray)
        {
            // A single argument comes back as the same array, not a copy, so later writes to the
            // result change the input.
            if (byteArray.Length == 1)
                return byteArray[0];

            // last becomes the total length: inputs of 2 and 3 bytes give 5, and the second array
            // is copied starting at pos 2.
            int last = 0, pos = 0;
            for (int i = 0; i < byteArray.Length; ++i)
                last += byteArray[i].Length;

            byte[] combine = new byte[last];

            for (int i = 0; i < byteArray.Length; ++i)
            {
                byteArray[i].CopyTo(combine, pos);
                pos += byteArray[i].Length;
            }

            return combine;
        }
    }
}
