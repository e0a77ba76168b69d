/*
 * Reads a smooth definition text file line by line into a list of TextureSmoothCodeBlock objects,
 * placed at the position given by each record's index. A record is a header line with index and
 * name, then two data lines. Each data line has semicolon fields for both colours, the unknown
 * value and six pipe-separated texture lists. The next three lines are skipped. colorFromHex turns
 * the colour fields into colours and falls back to black for text it rejects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace UO_Dings
{
    static partial class SmoothFileParser
    {
        /// <summary>
        /// Reads a specified text file containing texture.mul smooth specifications into a list.
        /// </summary>
        /// <param name="path"> The path of the specifying file.</param>
        /// <returns>A List of TextureSmoothCodeBlock, where the index of the List element equals the index of the texture.</returns>
        public static List<TextureSmoothCodeBlock> parseSmoothFileByLines(string path)
        {
            /** Initialize the return value */
            List<TextureSmoothCodeBlock> smoothDataList = new List<TextureSmoothCodeBlock>();

            // Any exception, such as reading past the last line of a short record or a number that
            // fails to convert, is written to the console and then rethrown unchanged, keeping its
            // stack trace.
            try
            {
                /** Open the stream */
                string[] lines = File.ReadAllLines(path);

                /** String value to read the current line of the file */
                string currentLine;

                // i also advances inside the body, so each record consumes six lines. For a header
                // at line h, the data lines are h+1 and h+2, lines h+3 to h+5 are skipped whatever
                // they contain, and the next header is expected at h+6.
                for (int i = 0; i < lines.Length; i++)
                {
                    currentLine = lines[i];

                    /** if the current line is empty, continue with next */
                    if (currentLine.Length == 0) {
                        // Blank lines between records are skipped one at a time before a header is
                        // read.
                        continue;
                    }

                    /** Goto the appropriate index, fill texture with blank data */
                    Int32 currentIndex = Convert.ToInt32(currentLine.Substring(0, currentLine.IndexOf("=")));
                    // The index is the text before the first '='. Missing positions are filled
                    // with blocks named by their position, so a first header "3=..." adds blocks
                    // "0" to "3". A repeated index reuses the existing block and appends to its
                    // lists.
                    while (smoothDataList.ElementAtOrDefault(currentIndex) == null)
                    {
                        smoothDataList.Add(new TextureSmoothCodeBlock("" + smoothDataList.Count));
                    }

                    TextureSmoothCodeBlock loadedObject = smoothDataList.ElementAt(currentIndex);
                    // The name is everything after the first ';'. "4=x;Grass" gives "Grass", while
                    // a header with no ';' keeps the whole line, "4=Grass".
                    loadedObject.name = currentLine.Substring(currentLine.IndexOf(";") + 1);

                    /** Read in the following 2 lines in a row */
                    for (int j = 0; j < 2; j++)
                    {
                        /** Read the current line and find the ";", read numbers */
                        currentLine = lines[++i];
                        // Field 0 is colour one, 1 colour two, 2 the unknown value, and 3 to 8 the
                        // texture lists. The second data line overwrites the colours and value set
                        // by the first.
                        String[] semiIndex = currentLine.Split(';');

                        if (semiIndex.Length >= 1)
                        {
                            loadedObject.colorOne = colorFromHex(semiIndex[0]);
                        }
                        if (semiIndex.Length >= 2)
                        {
                            loadedObject.colorTwo = colorFromHex(semiIndex[1]);
                        }
                        if (semiIndex.Length >= 3)
                        {
                            loadedObject.unkownValue = Convert.ToInt32(semiIndex[2]);
                        }
                        if (semiIndex.Length >= 4)
                        {
                            foreach (String listElement in semiIndex[3].Split('|'))
                            {
                                // Empty pieces are skipped, such as the one after a trailing '|'.
                                // "12|13|" therefore adds 12 and 13.
                                if (listElement.Length > 0)
                                {
                                    // j * 6 + k sends the first line's six lists to colorLists 0
                                    // to 5 and the second line's to 6 to 11, all within the
                                    // colour-one lists.
                                    loadedObject.colorLists[j * 6 + 0].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                        if (semiIndex.Length >= 5)
                        {
                            foreach (String listElement in semiIndex[4].Split('|'))
                            {
                                if (listElement.Length > 0) 
                                {
                                    loadedObject.colorLists[j * 6 + 1].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                        if (semiIndex.Length >= 6)
                        {
                            foreach (String listElement in semiIndex[5].Split('|'))
                            {
                                if (listElement.Length > 0)
                                {
                                    loadedObject.colorLists[j * 6 + 2].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                        if (semiIndex.Length >= 7)
                        {
                            foreach (String listElement in semiIndex[6].Split('|'))
                            {
                                if (listElement.Length > 0)
                                {
                                    loadedObject.colorLists[j * 6 + 3].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                        if (semiIndex.Length >= 8)
                        {
                            foreach (String listElement in semiIndex[7].Split('|'))
                            {
                                if (listElement.Length > 0)
                                {
                                    loadedObject.colorLists[j * 6 + 4].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                        if (semiIndex.Length >= 9)
                        {
                            foreach (String listElement in semiIndex[8].Split('|'))
                            {
                                if (listElement.Length > 0)
                                {
                                    loadedObject.colorLists[j * 6 + 5].Add(Convert.ToInt32(listElement));
                                }
                            }
                        }
                    }
                    /** Read the blank line */
                    i++;
                    /** Read the final 2 blank lines */
                    i+=2;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        
            return smoothDataList;
        }

        /// <summary>
        /// Converts a hex string into a color
        /// </summary>
        /// <param name="hexString">The hex string including the leading '#'</param>
        /// <returns>The decoded color.</returns>
        private static Color colorFromHex(String hexString)
        {
            // Text shorter than seven characters, text not starting with '#', and any of
            // characters 1 to 6 above 'f' all give black. "#FF8000" gives red 255, green 128, blue
            // 0, and anything after the seventh character is ignored.
            if (hexString.Length < 7 || !hexString[0].Equals('#')
                || hexString[1] > 'f'
                || hexString[2] > 'f'
                || hexString[3] > 'f'
                || hexString[4] > 'f'
                || hexString[5] > 'f'
                || hexString[6] > 'f')
            {
                return Colors.Black;
            }

            return Color.FromRgb((byte)System.Convert.ToInt32(hexString.Substring(1, 2), 16),
                (byte)System.Convert.ToInt32(hexString.Substring(3, 2), 16),
                (byte)System.Convert.ToInt32(hexString.Substring(5, 2), 16));
        }
    }
}
