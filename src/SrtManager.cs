/*
 * Reads and writes SubRip text. Loading runs a two-state scan: it looks for a timing line, then
 * gathers text lines until a blank line closes the block and adds it as a SubtitleElement. Saving
 * writes every element back as a numbered block. The numbering is renewed from 1, and every line
 * ends with CRLF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Sted
{
    public class SrtManager : ASubtitleManager
    {
        #region Constants
        private enum Section
        {
            INDEX,
            TIME,
            TEXT,
            NEWLINE
        }
        private static string NEWLINE = "\r\n";
        /// <summary>
        /// Both times are written as 24-hour clock values with milliseconds, e.g. 01:02:03,040
        /// --&gt; 01:02:05,000.
        /// </summary>
        private static string TIME_FORMAT = "{0:HH:mm:ss,fff} --> {1:HH:mm:ss,fff}" + NEWLINE;
        /// <summary>
        /// Unanchored, so the arrow line is found anywhere in a line; numeric index lines never
        /// match and are skipped this way.
        /// </summary>
        private static string TIME_REGEX = @"(\d+):(\d+):(\d+),(\d+) --> (\d+):(\d+):(\d+),(\d+)";
        #endregion

        #region Constructor
        public SrtManager()
        {
        }
        #endregion

        #region Methods
        protected override void load(StreamReader reader)
        {
            Section section = Section.TIME;
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            string text = String.Empty;
            // Staying in the loop while in TEXT lets a final block with no trailing blank line be
            // flushed: at end of stream ReadLine gives null, treated as an empty line.
            while (!reader.EndOfStream || section == Section.TEXT)
            {
                string line = reader.ReadLine() ?? String.Empty;
                switch (section)
                {
                    case Section.TIME:
                        Match match = Regex.Match(line, TIME_REGEX);
                        if (match.Success)
                        {
                            try
                            {
                                int hs = int.Parse(match.Groups[1].Value);
                                int ms = int.Parse(match.Groups[2].Value);
                                int ss = int.Parse(match.Groups[3].Value);
                                int fs = int.Parse(match.Groups[4].Value);
                                // The fraction is read as a plain millisecond count, so ",040"
                                // gives 40 ms; all times share the date 1 January of year 1.
                                start = new DateTime(1, 1, 1, hs, ms, ss, fs);

                                int he = int.Parse(match.Groups[5].Value);
                                int me = int.Parse(match.Groups[6].Value);
                                int se = int.Parse(match.Groups[7].Value);
                                int fe = int.Parse(match.Groups[8].Value);
                                end = new DateTime(1, 1, 1, he, me, se, fe);
                                text = String.Empty;
                                section = Section.TEXT;
                            }
                            catch { }
                        }
                        break;
                    case Section.TEXT:
                        // Lines are trimmed, so indentation is lost, and only an empty line ends
                        // the block.
                        line = line.Trim();
                        if (line.Length > 0)
                        {
                            text += line + NEWLINE;
                        }
                        else
                        {
                            // Drops the CRLF appended after the last text line; a block with no
                            // text lines yields an empty string.
                            if (text.Length > 0) text = text.Remove(text.Length - NEWLINE.Length);
                            _elements.Add(new SubtitleElement(start, end, text));
                            start = new DateTime();
                            end = new DateTime();
                            section = Section.TIME;
                        }
                        break;
                }
            }
        }

        public override void save(StreamWriter writer)
        {
            // Numbering follows list order, which Save has already sorted by start time.
            int index = 1;
            foreach (SubtitleElement element in _elements)
            {
                writer.Write(serializeElement(index, element));
                index++;
            }
        }

        private static string serializeElement(int index, SubtitleElement element)
        {
            string output = index.ToString() + NEWLINE;
            output += String.Format(TIME_FORMAT, element.Start, element.End);
            // A block ends with the text, its own CRLF, then an empty line as the separator.
            output += element.Text + NEWLINE;
            output += NEWLINE;
            return output;
        }
        #endregion
    }
}
