using System.Collections.Generic;
using System.Text;

namespace TalreLin.School.Utilities
{
    /// <summary>
    /// Reads a comma-separated table into rows of cells. A cell in double quotes may hold commas
    /// and line breaks ("" stands for one quote). Blank lines are skipped; Columns is the width of
    /// the first row (the header), and a cell past the end of a shorter row reads as null.
    /// </summary>
    public class CSVReader
    {
        private readonly List<List<string>> rows = new List<List<string>>();
        private readonly string name;

        public CSVReader(string text, string name)
        {
            this.name = name;
            Parse(text ?? "");
        }

        public int Lines
        {
            get { return rows.Count; }
        }

        public int Columns
        {
            get { return rows.Count > 0 ? rows[0].Count : 0; }
        }

        public string this[int line, int column]
        {
            get
            {
                List<string> row = rows[line];
                return column < row.Count ? row[column] : null;
            }
        }

        /// <summary>
        /// True when a cell from firstColumn to lastColumn (both included) of the line is missing
        /// or blank.
        /// </summary>
        public bool CheckEmptyCellInLine(int line, int firstColumn, int lastColumn)
        {
            for (int column = firstColumn; column <= lastColumn; ++column)
            {
                if (string.IsNullOrWhiteSpace(this[line, column]))
                {
                    return true;
                }
            }
            return false;
        }

        private void Parse(string text)
        {
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            bool lineHasContent = false;

            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        ++i;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                    lineHasContent = true;
                }
                else if (c == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                    lineHasContent = true;
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        ++i;
                    }
                    EndRow(ref row, cell, lineHasContent);
                    lineHasContent = false;
                }
                else
                {
                    cell.Append(c);
                    lineHasContent = true;
                }
            }

            if (quoted)
            {
                throw new ParsingException("Unclosed quote at the end of " + name);
            }
            EndRow(ref row, cell, lineHasContent);
        }

        private void EndRow(ref List<string> row, StringBuilder cell, bool lineHasContent)
        {
            if (lineHasContent)
            {
                row.Add(cell.ToString());
                rows.Add(row);
                row = new List<string>();
            }
            cell.Clear();
        }
    }
}
