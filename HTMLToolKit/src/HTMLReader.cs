/*
 * Forward-only cursor over an HTML string, used for scraping. GoTo moves the cursor past a
 * searched key, ReadNextTag returns the inner text of the next element with a given tag name and
 * moves past its closing tag, and GetLink pulls the href of the anchor around a caption. Searches
 * start at the cursor, so callers step through a page by chaining these calls in document order.
 * FindString and the static RemoveHTMLTags work on plain strings without the cursor; the instance
 * RemoveHTMLTags rewrites the content itself.
 */
using System;
using System.Collections.Generic;

namespace HTMLToolKit
{
    public class HTMLReader
    {
        private string m_strContent = "";
        public string HTMLContent { get { return m_strContent; } }
        /// <summary>
        /// Index into m_strContent where searches begin. GoTo(string) and ReadNextTag only move it
        /// forward, while GoTo(int) can set any valid index.
        /// </summary>
        private int m_nCurCursor = -1;
        public int CurrentPosition { get { return m_nCurCursor; } }

        public int Length
        {
            get { return m_strContent.Length; }
        }
        public HTMLReader(string strContent)
        {
            m_strContent = strContent;
            m_nCurCursor = 0;
        }

        /// <summary>
        /// Rejects indexes outside the content and leaves the cursor unchanged.
        /// </summary>
        public bool GoTo(int nIndex)
        {
            if (nIndex < 0 || nIndex >= Length)
                return false;

            m_nCurCursor = nIndex;
            return true;
        }

        /// <summary>
        /// Lowercases both when bIgnoreCase is true, for a case-insensitive match.
        /// </summary>
        public bool GoTo(string strKey, bool bIgnoreCase)
        {
            if (strKey == null || strKey.Length <= 0)
                return false;

            string strOrg = m_strContent;
            if (bIgnoreCase)
            {
                strOrg = strOrg.ToLower();
                strKey = strKey.ToLower();
            }

            // On a match the cursor lands just after the key; on a miss it stays where it was.
            int nIndex = strOrg.IndexOf(strKey, CurrentPosition);
            if (nIndex >= 0)
            {
                m_nCurCursor = nIndex + strKey.Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes each "&lt;...&gt;" span in turn, so "&lt;b&gt;1.5&lt;/b&gt;" becomes "1.5". It
        /// stops when the next '&lt;' is the last character or has no '&gt;' after it, and that
        /// text is left in place.
        /// </summary>
        public static string RemoveHTMLTags(string strOrg)
        {
            if (strOrg == null || strOrg.Length <= 0)
                return strOrg;

            while (true)
            {
                int nBegin = strOrg.IndexOf('<');

                if (nBegin < 0 || nBegin == strOrg.Length - 1)
                    break;

                int nEnd = strOrg.IndexOf('>', nBegin + 1);
                if (nEnd < 0)
                    break;

                if (nEnd == strOrg.Length - 1)
                    strOrg = strOrg.Substring(0, nBegin);
                else
                    strOrg = strOrg.Substring(0, nBegin) + strOrg.Substring(nEnd + 1);
            }
            return strOrg;
        }
        /// <summary>
        /// Applies the same removal to the reader's own content; the cursor is not adjusted, and
        /// the result is always true.
        /// </summary>
        public bool RemoveHTMLTags()
        {
            while (true)
            {
                int nBegin = m_strContent.IndexOf('<');

                if (nBegin < 0 || nBegin == m_strContent.Length - 1)
                    break;

                int nEnd = m_strContent.IndexOf('>', nBegin + 1);
                if (nEnd < 0)
                    break;

                if (nEnd == m_strContent.Length - 1)
                    m_strContent = m_strContent.Substring(0, nBegin);
                else
                    m_strContent = m_strContent.Substring(0, nBegin) + m_strContent.Substring(nEnd + 1);
            }
            return true;
        }
        /// <summary>
        /// Returns the text from the first starter at or after nStartIndex through the end of the
        /// first terminator after it, setting nStart and nEnd to where each begins. If the
        /// terminator is missing, it returns the rest of the string with nEnd set to -1. It returns
        /// null on empty arguments, an out-of-range start or no starter, and an empty string when
        /// the starter is found at the last character.
        /// </summary>
        public static string FindString(
            string strOrg,
            int nStartIndex,
            string strStarter,
            bool bStarterCaseSensitive,
            ref int nStart,
            string strTerminator,
            bool bTerminatorCaseSensitive,
            ref int nEnd)
        {
            if (strOrg == null || strOrg.Length <= 0)
                return null;

            if (strStarter == null || strStarter.Length <= 0)
                return null;

            if (strTerminator == null || strTerminator.Length <= 0)
                return null;

            if (nStartIndex < 0 || nStartIndex >= strOrg.Length)
                return null;

            string strTemp = strOrg;
            if (!bStarterCaseSensitive)
            {
                strTemp = strTemp.ToLower();
                strStarter = strStarter.ToLower();
            }

            int nIndex = strTemp.IndexOf(strStarter, nStartIndex);
            if (nIndex < 0)
                return null;

            nStart = nIndex;

            strTemp = strOrg;
            if (!bTerminatorCaseSensitive)
            {
                strTemp = strTemp.ToLower();
                strTerminator = strTerminator.ToLower();
            }

            if (nIndex == strOrg.Length - 1)
                return "";

            nIndex = strTemp.IndexOf(strTerminator, nIndex + 1);
            if (nIndex < 0)
            {
                nEnd = -1;
                return strOrg.Substring(nStart);
            }

            nEnd = nIndex;

            return strOrg.Substring(nStart, nEnd - nStart + strTerminator.Length);
        }

        /// <summary>
        /// Example: with the cursor before "&lt;td class=x&gt;5.2&lt;/td&gt;" and tag "td", the
        /// found text up to "&lt;/td" is "&lt;td class=x&gt;5.2". The part after the first '&gt;'
        /// gives "5.2". Tag names match case-insensitively.
        /// </summary>
        public string ReadNextTag(string strTag)
        {
            int nStart = -1;
            int nEnd = -1;

            string strRead = FindString(m_strContent, CurrentPosition, "<" + strTag, false, ref nStart, "</" + strTag, false, ref nEnd);
            if (strRead == null)
                return null;
            if (strRead.Length == 0)
                return strRead;
            // nEnd is -1 when no closing tag exists.
            if (nEnd < 0)
                return null;

            // nEnd points at "</", so adding 2 plus the tag length lands on the closing '>'.
            m_nCurCursor = nEnd + strTag.Length + 2;
            strRead = strRead.Substring(0, nEnd - nStart);

            int nIndex = strRead.IndexOf(">");
            // Without a '>' the whole text, start tag included, is returned trimmed.
            if (nIndex > 0)
                return strRead.Substring(nIndex + 1).Trim();

            return strRead.Trim();
        }

        /// <summary>
        /// Returns the href of the last anchor opened before the end of strKey, or an empty string
        /// when the key, anchor or href is missing. The result is in lowercase because the text is
        /// lowercased before slicing. Example: '&lt;a href="/q/op?s=X"&gt;Get Quotes' yields
        /// "/q/op?s=x".
        /// </summary>
        public string GetLink(string strKey, bool bIgnoreCase)
        {
            if (!GoTo(strKey, bIgnoreCase))
                return "";

            string strData = m_strContent.Substring(0, m_nCurCursor).ToLower();

            int nIndex = strData.LastIndexOf("<a");
            if (nIndex < 0)
                return "";

            strData = strData.Substring(nIndex);
            // Cuts the key text off the end, leaving the anchor's opening tag and anything between
            // it and the key.
            strData = strData.Substring(0, strData.Length - strKey.Length);
            nIndex = strData.IndexOf("href=", 0);
            if (nIndex < 0)
                return "";

            // Starts at "=", which is removed below along with quotes; the link runs to the tag's
            // '>' or to the first space before it.
            strData = strData.Substring(nIndex + 4).Trim() ;
            strData = strData.Split('>')[0];
            strData = strData.Replace("\"", "");
            strData = strData.Replace("'", "");
            strData = strData.Trim();
            if (strData[0] == '=')
                strData = strData.Remove(0, 1);

            return strData.Trim().Split(' ')[0];
        }
    }
}
