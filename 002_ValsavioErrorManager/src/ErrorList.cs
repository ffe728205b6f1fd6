using System;
using System.Collections.Generic;
using System.Text;

namespace Valsavio.ErrorManager
{
    /// <summary>
    /// Elements are ErrorMsg values, which must stay serializable for this list to serialize.
    /// </summary>
    [Serializable()]
    public class ErrorList : List<ErrorMsg>
    {
        public ErrorList() : base() { }

        public ErrorList(int capacity) : base(capacity) { }

        public ErrorList(IEnumerable<ErrorMsg> collection) : base(collection) { }



        /// <summary>
        /// Every trailing CR or LF character is trimmed, not just the last separator. An empty list
        /// gives "".
        /// </summary>
        public string AsString(ErrorMsgVerboseLevel VerboseLevel)
        {
            string result = "";

            foreach (ErrorMsg msg in this)
            {
                result += msg.AsString(VerboseLevel) + Environment.NewLine;
            }

            result = result.TrimEnd(Environment.NewLine.ToCharArray());
            return result;
        }

        /// <summary>
        /// Comma and SemiColon map to no separator, so messages run together. Only trailing
        /// whitespace is trimmed afterwards for them.
        /// </summary>
        public string AsString(ErrorMsgVerboseLevel VerboseLevel, LineBreakType lineBreakType)
        {
            string result = "";
            string lineBreak = "";
            if (lineBreakType == LineBreakType.CRLF)
            {
                lineBreak = Environment.NewLine;
            }
            else
            if (lineBreakType == LineBreakType.HTML)
            {
                lineBreak = "<br />";
            }
            else
            if (lineBreakType == LineBreakType.None)
            {
                lineBreak = " ";
            }

            foreach (ErrorMsg msg in this)
            {
                result += msg.AsString(VerboseLevel) + lineBreak;
            }

            // None keeps its trailing space. CRLF and HTML drop exactly one trailing separator.
            if (lineBreakType != LineBreakType.None)
            {
                if (lineBreak.Length > 0 && result.EndsWith(lineBreak))
                    result = result.Substring(0, result.Length - lineBreak.Length);
                else
                    result = result.TrimEnd(lineBreak.ToCharArray());
            }

            return result;
        }

        public bool HasErrorCode(Errors ErrorCode)
        {
            bool result = false;
            foreach (ErrorMsg msg in this)
            {
                if (msg.Code == ErrorCode)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// On a miss this returns a blank ErrorMsg with Code NotFound and null strings. A hit is a
        /// copy, so edits to it do not reach the list.
        /// </summary>
        public ErrorMsg Search(Errors ErrorCode)
        {
            ErrorMsg result = new ErrorMsg();
            result.Code = Errors.NotFound;

            foreach (ErrorMsg msg in this)
            {
                if (msg.Code == ErrorCode)
                {
                    result = msg;
                    break;
                }
            }

            return result;
        }

        public string ListByDocPart()
        {
            var sb = new StringBuilder();
            foreach (var msg in this)
            {
                sb.AppendLine(string.Format("DocPart:{0} DocRef:{1} LineNumber: {2} Code:{3} Message:{4}",
                                            msg.DocPart, msg.DocRef, msg.LineNumber, msg.Code, msg.Message));
            }

            return sb.ToString();
        }
        /// <summary>
        /// lineTemplate is written unchanged once per error, and no error fields are filled in.
        /// </summary>
        public string RenderErrorTable(string headerTemplate, string lineTemplate, string trailerTemplate)
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("{0}", headerTemplate));
            for (int i = 0; i < Count; i++)
            {
                sb.AppendLine(string.Format("{0}", lineTemplate));
            }
            sb.AppendLine(string.Format("{0}", trailerTemplate));
            return sb.ToString();
        }
    }
}
