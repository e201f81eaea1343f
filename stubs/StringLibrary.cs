// Stand-in for the author's StringLibrary, which can't be had: only the members that
// formHTMLator calls, written from its callers.
using System;
using System.Text.RegularExpressions;

namespace StringLibrary
{
	public static class classStringLibrary
	{
		/// <summary>
		/// Replaces strFind by strWith again and again until none is left, so "a    b" with
		/// "  " and " " becomes "a b".
		/// </summary>
		public static string replace(string strText, string strFind, string strWith)
		{
			while (strText.Contains(strFind)) strText = strText.Replace(strFind, strWith);
			return strText;
		}

		/// <summary>
		/// Each \uXXXX escape becomes its character; everything else stays.
		/// </summary>
		public static string Unicode_ConvertToString(string strText)
		{
			return Regex.Replace(strText, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
		}

		/// <summary>
		/// Returns the element that starts at intIndex (where strOpen was found, or the next real
		/// opening after it) through the strClose that matches it, skipping nested elements of the
		/// same tag. "" when intIndex is -1 or no matching close follows.
		/// </summary>
		public static string HTML_GetNext(string strHTML, string strOpen, string strClose, int intIndex)
		{
			if (intIndex >= 0) intIndex = HTML_IndexOfOpen(strHTML, strOpen, intIndex);
			if (intIndex < 0) return "";
			int intDepth = 1;
			int intPos = intIndex + strOpen.Length;
			while (intDepth > 0)
			{
				int intClose = strHTML.IndexOf(strClose, intPos);
				if (intClose < 0) return "";
				int intOpen = HTML_IndexOfOpen(strHTML, strOpen, intPos);
				if (intOpen >= 0 && intOpen < intClose) { intDepth++; intPos = intOpen + strOpen.Length; }
				else { intDepth--; intPos = intClose + strClose.Length; }
			}
			return strHTML.Substring(intIndex, intPos - intIndex);
		}

		// An opening whose tag name goes on ("<br" for "<b") is another tag, not an opening.
		private static int HTML_IndexOfOpen(string strHTML, string strOpen, int intStart)
		{
			int i = strHTML.IndexOf(strOpen, intStart);
			while (i >= 0 && char.IsLetterOrDigit(strOpen[strOpen.Length - 1]) && i + strOpen.Length < strHTML.Length && char.IsLetterOrDigit(strHTML[i + strOpen.Length]))
				i = strHTML.IndexOf(strOpen, i + 1);
			return i;
		}
	}
}
