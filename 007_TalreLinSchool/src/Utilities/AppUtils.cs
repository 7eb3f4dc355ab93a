using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// Small helpers of the app: configuration CSV files, text splitting and random picks.
/// </summary>
public static class AppUtils
{
    /// <summary>
    /// Normalises a CSV file: unified line ends, no blank lines, no spaces around cells, no
    /// trailing separators.
    /// </summary>
    public static string CleanCSVFile(string _text)
    {
        var lines = new List<string>();
        foreach (var raw in _text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
        {
            char separator = GetSeparator(raw);
            string line = string.Join(separator.ToString(), raw.Split(separator).Select(c => c.Trim())).TrimEnd(separator);
            if (line.Length > 0)
            {
                lines.Add(line);
            }
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// One config per row of a CSV whose first row names the properties (';', ',' or tab
    /// between cells). A cell fills the public settable property of its column, read with the
    /// invariant culture; an empty cell or an unknown column leaves the default value.
    /// </summary>
    public static List<T> CSVToConfig<T>(string _csv) where T : new()
    {
        var configs = new List<T>();
        var lines = CleanCSVFile(_csv).Split('\n');
        if (lines.Length == 0 || lines[0].Length == 0)
        {
            return configs;
        }
        char separator = GetSeparator(lines[0]);
        var columns = lines[0].Split(separator)
            .Select(name => typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase))
            .ToArray();
        for (int i = 1; i < lines.Length; i++)
        {
            var config = new T();
            var cells = lines[i].Split(separator);
            for (int c = 0; c < cells.Length && c < columns.Length; c++)
            {
                if (columns[c] != null && columns[c].CanWrite && cells[c].Length > 0)
                {
                    columns[c].SetValue(config, ParseCell(cells[c], columns[c].PropertyType));
                }
            }
            configs.Add(config);
        }
        return configs;
    }

    /// <summary>
    /// The integers from <paramref name="_from"/> to <paramref name="_to"/>, both included.
    /// </summary>
    public static List<int> CreateIntList(int _from, int _to)
    {
        var list = new List<int>();
        for (int i = _from; i <= _to; i++)
        {
            list.Add(i);
        }
        return list;
    }

    /// <summary>
    /// An element picked at random; the list is left as it is.
    /// </summary>
    public static T GetElt<T>(List<T> _list)
    {
        return _list[UnityEngine.Random.Range(0, _list.Count)];
    }

    /// <summary>
    /// The non-empty parts of the text, each parsed.
    /// </summary>
    public static List<T> Split<T>(string _text, Func<string, T> _parse, char[] _separators)
    {
        return SplitText(_text, _separators).Select(_parse).ToList();
    }

    public static List<string> SplitText(string _text, params char[] _separators)
    {
        return (_text ?? "").Split(_separators, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
    }

    private static char GetSeparator(string _line)
    {
        if (_line.Contains(';'))
        {
            return ';';
        }
        return _line.Contains('\t') ? '\t' : ',';
    }

    private static object ParseCell(string _cell, Type _type)
    {
        _type = Nullable.GetUnderlyingType(_type) ?? _type;
        if (_type == typeof(string))
        {
            return _cell;
        }
        if (_type.IsEnum)
        {
            return Enum.Parse(_type, _cell, true);
        }
        if (_type == typeof(bool))
        {
            return _cell == "1" || _cell.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        return Convert.ChangeType(_cell, _type, CultureInfo.InvariantCulture);
    }
}
