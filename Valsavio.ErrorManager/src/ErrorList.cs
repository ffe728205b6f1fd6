/*
 * Holds a sequence of ErrorMsg values and turns them into text or looks them up by code. AsString
 * joins each message's own AsString output with a chosen separator. ListByDocPart and
 * RenderErrorTable build one line per message in list order. HasErrorCode and Search scan from the
 * front and stop at the first matching Code. Because ErrorMsg is a struct, every element read here
 * is a copy.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Valsavio.ErrorManager
{
    [Serializable()]
    public class ErrorList : List<ErrorMsg>
    {
        public ErrorList() : base() { }

        public ErrorList(int capacity) : base(capacity) { }

        public ErrorList(IEnumerable<ErrorMsg> collection) : base(collection) { }



        /// <summary>
        /// Joins messages with Environment.NewLine. The final TrimEnd removes every trailing CR and
        /// LF character, so newlines at the end of the last message's own text vanish too. An empty
        /// list gives an empty string.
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
        /// Comma gives "," and SemiColon ";" between messages. A value outside the enum maps to no
        /// separator, so messages run together.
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
            else
            if (lineBreakType == LineBreakType.Comma)
            {
                lineBreak = ",";
            }
            else
            if (lineBreakType == LineBreakType.SemiColon)
            {
                lineBreak = ";";
            }

            foreach (ErrorMsg msg in this)
            {
                result += msg.AsString(VerboseLevel) + lineBreak;
            }

            // None keeps its trailing space. CRLF, HTML, Comma and SemiColon drop exactly one
            // trailing separator.
            if (lineBreakType != LineBreakType.None)
            {
                // With an empty separator, EndsWith is skipped and TrimEnd receives no characters,
                // which makes it trim trailing white space instead. An empty list reaches here as
                // an empty string and stays empty.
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
        /// Returns a copy of the first element whose Code matches. On a miss it returns a default
        /// ErrorMsg, with null strings and Code NotFound, so a stored entry whose Code is NotFound
        /// cannot be told apart from a miss.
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
                // Code is written by its enum name here, whereas AsString(ErrorMsgVerboseLevel)
                // writes its integer value.
                sb.AppendLine(string.Format("DocPart:{0} DocRef:{1} LineNumber: {2} Code:{3} Message:{4}",
                                            msg.DocPart, msg.DocRef, msg.LineNumber, msg.Code, msg.Message));
            }

            return sb.ToString();
        }
        /// <summary>
        /// lineTemplate is filled once per error with {0} DocPart, {1} DocRef, {2} LineNumber, {3}
        /// Code and {4} Message.
        /// </summary>
        public string RenderErrorTable(string headerTemplate, string lineTemplate, string trailerTemplate)
        {
            var sb = new StringBuilder();
            // Header and trailer go through "{0}", so braces in them are written literally.
            // lineTemplate is a format string, so its literal braces must be doubled, and a
            // placeholder above {4} throws FormatException.
            sb.AppendLine(string.Format("{0}", headerTemplate));
            for (int i = 0; i < Count; i++)
            {
                sb.AppendLine(string.Format(lineTemplate, this[i].DocPart, this[i].DocRef, this[i].LineNumber, this[i].Code, this[i].Message));
            }
            sb.AppendLine(string.Format("{0}", trailerTemplate));
            return sb.ToString();
        }
    }
}
