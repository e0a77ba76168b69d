/*
 * Holds one smooth definition and turns it into a textures.smooth text line. A definition is a
 * name, two colours, an unknown integer and 24 lists of texture indexes, twelve per colour. The
 * constructor creates each list once and registers those same list objects in colorLists, so code
 * can reach a list by property or by position: 0 to 11 for colour one, 12 to 23 for colour two.
 * The list setters are private, so only code of this class can replace a list and break that
 * sharing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace UO_Dings
{
    partial class TextureSmoothCodeBlock
    {
        /// <summary>
        /// Both colours start black, and hexColor writes them as six hex digits with alpha dropped.
        /// </summary>
        public Color colorOne { get; set; }
        public Color colorTwo { get; set; }

        /// <summary>
        /// colorOneTop, colorOneRight, colorOneBottom, colorOneLeft,
        /// colorOneBigLeftTop, colorOneBigRightTop, colorOneBigLeftBottom, ColorOneBigRightBottom,
        /// colorOneSmallLeftTop, colorOneSmallRightTop, ColorOneSmallLeftBottom, colorOneSmallRightBottom
        /// </summary>
        public List<int> colorOneTop { get; private set; }
        public List<int> colorOneRight { get; private set; }
        public List<int> colorOneBottom { get; private set; }
        public List<int> colorOneLeft { get; private set; }
        public List<int> colorOneBigLeftTop { get; private set; }
        public List<int> colorOneBigRightTop { get; private set; }
        public List<int> colorOneBigLeftBottom { get; private set; }
        public List<int> colorOneBigRightBottom { get; private set; }
        public List<int> colorOneSmallLeftTop { get; private set; }
        public List<int> colorOneSmallRightTop { get; private set; }
        public List<int> colorOneSmallLeftBottom { get; private set; }
        public List<int> colorOneSmallRightBottom { get; private set; }

        /// <summary>
        /// This is empty in the tiledata files, thus we use 12 lists to organize for convenience.
        /// </summary>
        public List<int> colorTwoTop { get; private set; }
        public List<int> colorTwoRight { get; private set; }
        public List<int> colorTwoBottom { get; private set; }
        public List<int> colorTwoLeft { get; private set; }
        public List<int> colorTwoBigLeftTop { get; private set; }
        public List<int> colorTwoBigRightTop { get; private set; }
        public List<int> colorTwoBigLeftBottom { get; private set; }
        public List<int> colorTwoBigRightBottom { get; private set; }
        public List<int> colorTwoSmallLeftTop { get; private set; }
        public List<int> colorTwoSmallRightTop { get; private set; }
        public List<int> colorTwoSmallLeftBottom { get; private set; }
        public List<int> colorTwoSmallRightBottom { get; private set; }
        
        /// <summary>
        /// Starts at 0 and is written as a plain decimal right after colour two in the generated
        /// code.
        /// </summary>
        public int unkownValue { get; set; }
        public String name { get; set; }
        /// <summary>
        /// Contains references for all 24 lists at their appropriate indexes.
        /// </summary>
        /// <seealso cref="colorOneTop"/>
        public List<List<int>> colorLists { get; private set; }

        /// <summary>
        /// Initializes a new object.
        /// </summary>
        /// <param name="initializedName">The new Name property content. The rest of the attributes are initialized to some default value.</param>
        public TextureSmoothCodeBlock(String initializedName)
        {
            // All lists are created before colorLists is filled, so every entry refers to a live
            // list, never null.
            name = initializedName;
            unkownValue = 0;
            colorOne = Colors.Black;
            colorTwo = Colors.Black;
            colorOneTop = new List<int>();
            colorOneRight = new List<int>();
            colorOneBottom = new List<int>();
            colorOneLeft = new List<int>();
            colorOneBigLeftTop = new List<int>();
            colorOneBigRightTop = new List<int>();
            colorOneBigLeftBottom = new List<int>();
            colorOneBigRightBottom = new List<int>();
            colorOneSmallLeftTop = new List<int>();
            colorOneSmallRightTop = new List<int>();
            colorOneSmallLeftBottom = new List<int>();
            colorOneSmallRightBottom = new List<int>();
            colorTwoTop = new List<int>();
            colorTwoRight = new List<int>();
            colorTwoBottom = new List<int>();
            colorTwoLeft = new List<int>();
            colorTwoBigLeftTop = new List<int>();
            colorTwoBigRightTop = new List<int>();
            colorTwoBigLeftBottom = new List<int>();
            colorTwoBigRightBottom = new List<int>();
            colorTwoSmallLeftTop = new List<int>();
            colorTwoSmallRightTop = new List<int>();
            colorTwoSmallLeftBottom = new List<int>();
            colorTwoSmallRightBottom = new List<int>();

            // The order of these Add calls defines the positions. The parser's j * 6 + k and
            // MainWindow's colorBoxes both index into this order, so reordering these lines moves
            // data to different sides.
            colorLists = new List<List<int>>();
            colorLists.Add(colorOneTop);
            colorLists.Add(colorOneRight);
            colorLists.Add(colorOneBottom);
            colorLists.Add(colorOneLeft);
            colorLists.Add(colorOneBigLeftTop);
            colorLists.Add(colorOneBigRightTop);
            colorLists.Add(colorOneBigLeftBottom);
            colorLists.Add(colorOneBigRightBottom);
            colorLists.Add(colorOneSmallLeftTop);
            colorLists.Add(colorOneSmallRightTop);
            colorLists.Add(colorOneSmallLeftBottom);
            colorLists.Add(colorOneSmallRightBottom);
            colorLists.Add(colorTwoTop);
            colorLists.Add(colorTwoRight);
            colorLists.Add(colorTwoBottom);
            colorLists.Add(colorTwoLeft);
            colorLists.Add(colorTwoBigLeftTop);
            colorLists.Add(colorTwoBigRightTop);
            colorLists.Add(colorTwoBigLeftBottom);
            colorLists.Add(colorTwoBigRightBottom);
            colorLists.Add(colorTwoSmallLeftTop);
            colorLists.Add(colorTwoSmallRightTop);
            colorLists.Add(colorTwoSmallLeftBottom);
            colorLists.Add(colorTwoSmallRightBottom);
        }

        /// <summary>
        /// Simply converts a color to a 6-digit hex string
        /// </summary>
        /// <param name="color"> The color to convert </param>
        /// <returns> A 6-digit hex representation of the color in the form: R-G-B </returns>
        private static String hexColor(Color color)
        {
            // Gives two uppercase hex digits per channel, with no '#' and no alpha. For example,
            // (10, 200, 255) gives "0AC8FF".
            return color.R.ToString("X2") + color.G.ToString("X2") +
                color.B.ToString("X2");
        }

        /// <summary>
        /// Generates the textures.smooth encoded String from this object.
        /// </summary>
        /// <returns> The String in the form: "#(sideColors;Color1;Color2;unknownInt[;ColorOneTop;ColorOneRight;ColorOneBottom;ColorOneLeft;
        /// ColorOneBigLeftTop;ColorOneBigRightTop;ColorOneBigLeftBottom;ColorOneBigRightBottom;ColorOneSmallLeftTop;ColorOneSmallRightTop;
        /// ColorOneSmallLeftBottom;ColorOneSmallRightBottom;ColorTwoTop;ColorTwoRight;ColorTwoBottom;ColorTwoLeft;
        /// ColorTwoBigLeftTop;ColorTwoBigRightTop;ColorTwoBigLeftBottom;ColorTwoBigRightBottom;ColorTwoSmallLeftTop;ColorTwoSmallRightTop;
        /// ColorTwoSmallLeftBottom;ColorTwoSmallRightBottom];name)" </returns>
        public String GenerateTexturesSmoothCode()
        {
            // For example, name "Sand", colour one red, colour two black, value 0, and only
            // colorOneTop holding 5 and 6 gives "#(Sand;FF0000;000000;0;5|6|;;;;;;;;;;;;Sand)".
            StringBuilder code = new StringBuilder("");

            code.Append("#(");
            code.Append(name);
            code.Append(";");
            code.Append(hexColor(colorOne));
            code.Append(";");
            code.Append(hexColor(colorTwo));
            code.Append(";");
            code.Append(unkownValue);
            // Only the first half of colorLists is written, which is the twelve colour-one lists.
            // The colour-two lists never reach the output. Each index is followed by '|', so a
            // filled list ends in a pipe and an empty list leaves two semicolons side by side.
            for (int i = 0; i < colorLists.Count / 2; i++)
            {
                code.Append(";");
                foreach (int textureIndex in colorLists[i])
                {
                    code.Append(textureIndex + "|");
                }
            }
            code.Append(";");
            // The name is written both at the start and at the end of the line, so renaming a
            // block changes both places.
            code.Append(name);
            code.Append(")");
            return code.ToString();
        }
    }
}
