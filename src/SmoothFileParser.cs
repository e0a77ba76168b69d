/*
 * Reads a text file of smooth blocks into TextureSmoothCodeBlock objects. The nested Lexer hands
 * out one token at a time. "=" and "," each become their own token, any other run of characters up
 * to whitespace, "=" or "," becomes a hex or string token, and the end of the file gives an EOF
 * token. parseSmoothFile asks for each block's tokens in a fixed order and casts each one to the
 * kind it expects, and parseHexList reads the comma lists. Peek keeps one token buffered for the
 * next nextToken call. An empty file gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UO_Dings
{
    static partial class SmoothFileParser
    {


        /// <summary>
        /// Each block is expected as: a hex position token, "=", a name string, two colour tokens, one
        /// hex value, then twelve comma-separated hex lists in the order of
        /// TextureSmoothCodeBlock.colorLists. Any token of the wrong kind throws
        /// InvalidCastException.
        /// </summary>
        public static LinkedList<TextureSmoothCodeBlock> parseSmoothFile(String filepath)
        {
            LinkedList<TextureSmoothCodeBlock> blocks = new LinkedList<TextureSmoothCodeBlock>();

            Lexer lex = new Lexer(filepath);

            // isEOF looks at the stream, not at the buffered token. After a block's last list, the
            // Peek in parseHexList has already read the next block's position token into the
            // buffer. If nothing but whitespace follows, that Peek has run to the end of the file
            // instead, which ends this loop.
            while (!lex.isEOF())
            {
                // The position token and the "=" are read only to step past them; neither is
                // stored in the block.
                Lexer.HexToken position = (Lexer.HexToken)lex.nextToken();

                Lexer.EqualToken eq = (Lexer.EqualToken)lex.nextToken();


                // HexToken derives from StringToken, so a name made only of hex characters, such
                // as "abc1", still passes this cast.
                Lexer.StringToken commentname = (Lexer.StringToken)lex.nextToken();


                TextureSmoothCodeBlock tscb = new TextureSmoothCodeBlock(commentname.srcString);

                Lexer.HexToken colOne = (Lexer.HexToken)lex.nextToken();
                Lexer.HexToken colTwo = (Lexer.HexToken)lex.nextToken();

                // The colours are passed as source text because setColorOne and setColorTwo parse
                // the digits after "0x" themselves.
                tscb.setColorOne(colOne.srcString);
                tscb.setColorTwo(colTwo.srcString);

                // The value goes straight into unkownValue, and GenerateCode writes it back out as
                // hex.
                Lexer.HexToken unknownToken = (Lexer.HexToken)lex.nextToken();

                tscb.unkownValue = unknownToken.value;

                 // All twelve lists must be present, even if only as a lone "0". A missing one
                 // makes later tokens land in the wrong slots, and the "=" of the next block then
                 // fails a cast.
                 LinkedList<int> tempList= parseHexList(lex);

                 foreach (int i in tempList)
                 {
                     tscb.colorOneTop.Add(i);
                 }

                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneRight.Add(i);
                 }


                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneBottom.Add(i);
                 }


                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneLeft.Add(i);
                 }



                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneBigLeftTop.Add(i);
                 }

                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneBigRightTop.Add(i);
                 }


                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneBigLeftBottom.Add(i);
                 }


                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneBigRightBottom.Add(i);
                 }



                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneSmallLeftTop.Add(i);
                 }


                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneSmallRightTop.Add(i);
                 }



                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneSmallLeftBottom.Add(i);
                 }



                 tempList = parseHexList(lex);
                 foreach (int i in tempList)
                 {
                     tscb.colorOneSmallRightBottom.Add(i);
                 }


                    

                 blocks.AddLast(tscb);
            }

            lex.close();
            return blocks;

        }

        /// <summary>
        /// GenerateCode writes an empty list as a lone "0" and texture 0 as "0x0000", so a lone "0"
        /// reads back as an empty list.
        /// </summary>
        private static LinkedList<int> parseHexList(Lexer lex)
        {
            LinkedList<int> retn = new LinkedList<int>();

            Lexer.HexToken val = (Lexer.HexToken)lex.nextToken();

            retn.AddLast(val.value);

           

            // Peek leaves a non-comma token buffered, so the caller's next read still receives it.
            while (lex.Peek() is Lexer.CommaToken)
            {
                lex.nextToken();
                val = (Lexer.HexToken)lex.nextToken();

                retn.AddLast(val.value);
            }

            // Only the exact source text "0" counts as empty. "00" or "0x0" gives a list holding
            // the value 0.
            if (retn.Count == 1 && val.srcString == "0")
            {
                retn.Clear();
            }

            return retn;
        }

        /// <summary>
        /// Tokenizes the file in one pass with one token of look-ahead, tracking line and column
        /// for every token.
        /// </summary>
        class Lexer
        {
            System.IO.StreamReader file;

            /// <summary>
            /// line starts at 1 and column at 0. A line feed advances line and resets column; every
            /// other character, a carriage return included, advances column by one.
            /// </summary>
            int line = 1;
            int column;

            enum LexStatus
            {
                Hex,
                String,

            }

            public Lexer(String filepath)
            {
                // Encoding.Default is the system ANSI code page, so the file's bytes decode
                // differently on machines with other regional settings. The file is read whole and
                // closed at once, so no handle stays open, not even when the parse throws.
                file = new System.IO.StreamReader(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filepath)), Encoding.Default);
            }


            /// <summary>
            /// Holds the token read by Peek until the next nextToken call returns it and clears it.
            /// </summary>
            Token peekToken;

            public Token nextToken()
            {
                String  curWord = "";

                //number or hex or string
                bool allHex = true;


                // The buffered token is handed out first, so Peek followed by nextToken yields the
                // same token without reading the stream again.
                if (peekToken != null)
                {
                    Token temp = peekToken;
                    peekToken = null;
                    return temp;                
                }

                while (!file.EndOfStream)
                {
                    #region skip whitespace and count lines
                    // Reaching the end inside whitespace returns an EOF token, so trailing
                    // whitespace never produces an empty word.
                    while (char.IsWhiteSpace((char)file.Peek()))
                    {
                        if (file.Peek() == '\n')
                        {
                            line++;
                            column = 0;
                            file.Read();
                        }
                        else
                        {
                            file.Read();
                            column++;
                        }

                        if (file.EndOfStream)
                        {
                            return new EOFToken(line, column);
                        }
                    }
                    #endregion

                    char currrentReadChar = (char)file.Read();
                    column++;

                    // curWord is always empty here, because a word stops before any "=" or ",", so
                    // these come back as one-character tokens.
                    if (currrentReadChar == '=')
                    {
                        curWord += currrentReadChar;
                        return new EqualToken(line, column, curWord);

                    }
                    if (currrentReadChar == ',')
                    {
                        curWord += currrentReadChar;
                        return new CommaToken(line, column, curWord);
                    }


                    // Both branches append the character; the check only clears allHex once a
                    // character outside 0-9, a-f and x appears.
                    if (isHex(currrentReadChar))
                    {
                        curWord += currrentReadChar;
                    }
                    else
                    {
                        curWord += currrentReadChar;
                        allHex = false;
                    }

                    // A word ends before a comma, "=", whitespace or the end of the file.
                    if (file.EndOfStream || (char)file.Peek() == ',' || (char)file.Peek() == '=' || char.IsWhiteSpace((char)file.Peek()))
                    {
                        // "0x1A" becomes a HexToken with value 26, while "name" becomes a
                        // StringToken because 'n' is not hex. isHex accepts 'x' anywhere, so a
                        // word such as "x1x" is marked hex, and the HexToken constructor then
                        // throws FormatException.
                        if (allHex)
                        {
                            return new HexToken(line, column, curWord);
                        }
                        return new StringToken(line, column, curWord);
                    }
                   

                }

                return new EOFToken(line, column);


            }

            private bool isHex(char c)
            {
                // char.ToLower makes the check case-insensitive, so "0X1A" counts as hex as well
                // as "0x1a".
                return ((c >= '0' && c <= '9') || (char.ToLower(c) >= 'a' && char.ToLower(c) <= 'f') || char.ToLower(c) == 'x');

            }


            /// <summary>
            /// column is that of the token's last character, since each token is built after that
            /// character has been read.
            /// </summary>
            public class Token
            {
                public int line;
                public int column;

                public String srcString;

                public Token(int line, int column, String src)
                {
                    this.line = line;
                    this.column = column;
                    srcString = src;
                }
            }

            public class EqualToken : Token
            {
                public EqualToken(int line, int column, String src)
                    : base(line, column, src)
                {
                }
            }

            public class CommaToken : Token
            {
                public CommaToken(int line, int column, String src)
                    : base(line, column, src)
                {
                }
            }

            public class StringToken : Token
            {
                public StringToken(int line, int column, String src)
                    : base(line, column, src)
                {
                }
            }

            public class HexToken : StringToken
            {
                public int value;

                public HexToken(int line, int column, String src)
                    : base(line, column, src)
                {
                    // Convert.ToInt32 with base 16 accepts an optional "0x" prefix, so "0x012C"
                    // gives 300. Eight digits from 80000000 up give negative numbers, and more
                    // than eight throw OverflowException.
                    value = Convert.ToInt32(src, 16);
                }
            }


            public class EOFToken : Token
            {

                /// <summary>
                /// An EOF token has an empty source string and is neither a hex nor a string token,
                /// so any cast to those kinds fails on it.
                /// </summary>
                public EOFToken(int line, int column)
                    : base(line, column,"")
                {
                }

            }

            internal bool isEOF()
            {
                return file.EndOfStream;
            }

            internal void close()
            {
                file.Close();
            }

            /// <summary>
            /// Reads a token only when none is buffered, so repeated calls return the same token
            /// until nextToken takes it.
            /// </summary>
            internal object Peek()
            {
                if (peekToken == null)
                {
                    peekToken = nextToken();
                }
                return peekToken;
            }
        }
    }
}
