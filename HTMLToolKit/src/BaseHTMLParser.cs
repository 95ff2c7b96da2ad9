/*
 * Case-insensitive string slicing helpers. LocateTo returns the text after the first match of a
 * marker, and Extract returns the text before one. The three-argument Extract chains the two to
 * take what lies between a begin and an end marker. A missing marker yields an empty string.
 */
using System;

namespace HTMLToolKit
{
    public class BaseHTMLParser
    {
        public static string LocateTo(string strHTML, string strTag)
        {
            int nIndex = strHTML.ToLower().IndexOf(strTag.ToLower());
            if (nIndex < 0)
                return "";
            // The length argument is whatever follows the tag, so "a<b>c" with "<B>" gives "c".
            return strHTML.Substring(nIndex + strTag.Length, strHTML.Length - strTag.Length - nIndex);
        }
        public static string Extract(string strHTML, string strEndTag)
        {
            int nIndex = strHTML.ToLower().IndexOf(strEndTag.ToLower());
            if (nIndex < 0)
                return "";
            return strHTML.Substring(0, nIndex);
        }
        public static string Extract(string strHTML, string strBeginTag, string strEndTag)
        {
            string strTemp = LocateTo(strHTML, strBeginTag);
            return Extract(strTemp, strEndTag);
        }
    }
}
