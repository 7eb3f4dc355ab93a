/*
 * Converts between Color32 and hex text of the form RRGGBBAA, with two uppercase hex digits per
 * channel and an optional leading '#'.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Activities.Time_Sandbox{
    
	public static class ColorExtention
	{
		public static string ToHexa(this Color32 _color, bool _addSharp=true)
		{
			// Orange (255,128,0,255) gives "#FF8000FF", or "FF8000FF" when _addSharp is false.
			return (_addSharp ? "#" : "") + _color.r.ToString("X2") + _color.g.ToString("X2") + _color.b.ToString("X2") + _color.a.ToString("X2");
		}

		public static Color32 HexaToColor32(this string _hex)
		{
			// Eight hex digits must follow the optional '#'. Shorter text throws from Substring,
			// and an empty string throws on the index.
			int offset = _hex[0] == '#' ? 1 : 0;
			byte r = Byte.Parse(_hex.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = Byte.Parse(_hex.Substring(offset + 2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = Byte.Parse(_hex.Substring(offset + 4, 2), System.Globalization.NumberStyles.HexNumber);
			byte a = Byte.Parse(_hex.Substring(offset + 6, 2), System.Globalization.NumberStyles.HexNumber);
			return new Color32(r, g, b, a);
		}
	}
}
