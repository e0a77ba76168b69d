/*
 * Turns a smooth block into text and parses its two colours from text. GenerateCode writes the
 * name, then the two colours as 0xRRGGBB, the hex value, and the twelve texture lists, each
 * texture as "0x" followed by at least four hex digits. setColorOne and setColorTwo read the
 * colour tokens that parseSmoothFile passes in. ToString returns the name, so anything showing the
 * object as text shows that name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace UO_Dings
{
    partial class TextureSmoothCodeBlock
    {
        public override String ToString()
        {
            return name;
        }

        public String GenerateCode()
        {
            // The output starts with the name; with the "position=" that Save writes in front of
            // it, this is the layout that parseSmoothFile reads.
            String res = name + "\r\n";

            // Each channel gives two uppercase hex digits, so R=10, G=200, B=5 becomes "0x0AC805";
            // a tab separates the two colours.
            res += "0x" + colorOne.R.ToString("X2") + colorOne.G.ToString("X2") + colorOne.B.ToString("X2") + "\t";
            res += "0x" + colorTwo.R.ToString("X2") + colorTwo.G.ToString("X2") + colorTwo.B.ToString("X2") + "\r\n";


            // Written in hex, as parseSmoothFile reads it.
            res += "0x" + unkownValue.ToString("X") + "\r\n";

            // The twelve lists go out in the order parseSmoothFile reads them. Within a list,
            // entries are joined by commas with none after the last, so [1, 300] becomes
            // "0x0001,0x012C".
            for (int i = 0; i < colorOneTop.Count; i++)
            {
                int idx = colorOneTop[i];

                // X4 pads to at least four digits; larger values print in full, so 70000 becomes
                // "0x11170".
                res += "0x" + idx.ToString("X4");

                if (i < colorOneTop.Count - 1)
                {
                    res += ",";
                }
            }
            // An empty list is written as "0" so that every position still has a token for the
            // reader, which reads a lone "0" back as an empty list.
            if (colorOneTop.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneRight.Count; i++)
            {
                int idx = colorOneRight[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneRight.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneRight.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneBottom.Count; i++)
            {
                int idx = colorOneBottom[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneBottom.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneBottom.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneLeft.Count; i++)
            {
                int idx = colorOneLeft[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneLeft.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneLeft.Count == 0)
            {
                res += "0";
            }
            // This line break, and the one after the eighth list, split the twelve tab-separated
            // lists into three rows of four.
            res += "\r\n";
            for (int i = 0; i < colorOneBigLeftTop.Count; i++)
            {
                int idx = colorOneBigLeftTop[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneBigLeftTop.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneBigLeftTop.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneBigRightTop.Count; i++)
            {
                int idx = colorOneBigRightTop[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneBigRightTop.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneBigRightTop.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneBigLeftBottom.Count; i++)
            {
                int idx = colorOneBigLeftBottom[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneBigLeftBottom.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneBigLeftBottom.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneBigRightBottom.Count; i++)
            {
                int idx = colorOneBigRightBottom[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneBigRightBottom.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneBigRightBottom.Count == 0)
            {
                res += "0";
            }
            res += "\r\n";
            for (int i = 0; i < colorOneSmallLeftTop.Count; i++)
            {
                int idx = colorOneSmallLeftTop[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneSmallLeftTop.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneSmallLeftTop.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneSmallRightTop.Count; i++)
            {
                int idx = colorOneSmallRightTop[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneSmallRightTop.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneSmallRightTop.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneSmallLeftBottom.Count; i++)
            {
                int idx = colorOneSmallLeftBottom[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneSmallLeftBottom.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneSmallLeftBottom.Count == 0)
            {
                res += "0";
            }
            res += "\t";
            for (int i = 0; i < colorOneSmallRightBottom.Count; i++)
            {
                int idx = colorOneSmallRightBottom[i];

                res += "0x" + idx.ToString("X4");

                if (i < colorOneSmallRightBottom.Count - 1)
                {
                    res += ",";
                }
            }
            if (colorOneSmallRightBottom.Count == 0)
            {
                res += "0";
            }


            // No line break follows the last list, so the string ends right after its final entry
            // or its "0".
            return res;
        }

        /// <summary>
        /// Takes a token such as "0x0AC805". A lowercase "0x" prefix is removed, and a lone "0"
        /// means black. The next six digits then give R, G and B in pairs; any digits past the
        /// sixth are ignored.
        /// </summary>
        internal void setColorOne(string hexVal)
        {
            if (hexVal.StartsWith("0x"))
            {
                hexVal = hexVal.Substring(2);
            }
            if (hexVal == "0")
                hexVal = "000000";

            // Fewer than six digits make Substring throw ArgumentOutOfRangeException, and a
            // non-hex pair makes Convert.ToByte throw FormatException. GenerateCode always writes
            // six digits, so its own output reads back.
            byte R = System.Convert.ToByte(hexVal.Substring(0, 2), 16);
            byte G = System.Convert.ToByte(hexVal.Substring(2, 2), 16);
            byte B = System.Convert.ToByte(hexVal.Substring(4, 2), 16);


            colorOne = Color.FromRgb(R, G, B);
        }

        /// <summary>
        /// Same parsing as setColorOne, with the result stored in colorTwo.
        /// </summary>
        internal void setColorTwo(string hexVal)
        {


            if (hexVal.StartsWith("0x"))
            {
                hexVal = hexVal.Substring(2);
            }
            if (hexVal == "0")
                hexVal = "000000";

            byte R = System.Convert.ToByte(hexVal.Substring(0, 2), 16);
            byte G = System.Convert.ToByte(hexVal.Substring(2, 2), 16);
            byte B = System.Convert.ToByte(hexVal.Substring(4, 2), 16);


            colorTwo = Color.FromRgb(R, G, B);
        }



    }


}
