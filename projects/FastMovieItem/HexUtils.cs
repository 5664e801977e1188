/*
 * Converts a byte array to an uppercase hexadecimal string, two characters per byte.
 */
using System;

namespace FastMovieItem
{
    public class HexUtils
    {
        public HexUtils()
        {
        }

        //byte[] 转换为string 

        /// <summary>
        /// byte[]转换为string 
        /// </summary>
        public static string Bytes2HexString(byte[] b)
        {
            string ret = "";

            for (int i = 0; i < b.Length; i++)
            {
                int v = b[i] & 0xFF;

                string hv = v.ToString("X");

                // ToString("X") drops leading zeros, so 0x0A gives "A", which is padded to "0A" to
                // keep every byte two characters wide.
                if (hv.Length == 1)
                {
                    hv = '0' + hv;
                }

                ret += hv.ToUpper();

            }

            return ret;
        }
    }
}
