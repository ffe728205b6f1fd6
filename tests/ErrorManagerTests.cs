/*
 * Unit tests that fix how single error messages and error lists render as text, how lists are
 * searched and tabulated by document part, and when default message text is filled in. The
 * expected strings pin down exact spacing and separators.
 */
using Valsavio.ErrorManager;
using Xunit;

namespace Valsavio.Tests
{
    public class ErrorManagerTests
    {
        private static ErrorList TwoErrors()
        {
            ErrorList list = new ErrorList();
            ErrorMsg cvc = new ErrorMsg(Errors.NotSet);
            cvc.SetError(Errors.InvalidCVC, "Bad value");
            ErrorMsg card = new ErrorMsg(Errors.NotSet);
            card.SetDocPartError(Errors.MissingCardNo, "No card", DocPart.Card, "DOC1", 3);
            list.Add(cvc);
            list.Add(card);
            return list;
        }

        [Fact]
        public void ErrorMsgAsText()
        {
            ErrorMsg msg = new ErrorMsg(Errors.NotSet, "Pay");
            msg.SetError(Errors.InvalidCVC, "Bad value");
            msg.IncCount();

            Assert.Equal(1, msg.Count);
            // The default rendering joins "ERROR: ", the code name, the context name and the
            // message with single spaces. The other levels show the code as a number in
            // parentheses instead.
            Assert.Equal("ERROR: InvalidCVC Pay Bad value", msg.AsString());
            Assert.Equal("(51665) Bad value", msg.AsString(ErrorMsgVerboseLevel.ErrorAndMessage));
            Assert.Equal("Bad value", msg.AsString(ErrorMsgVerboseLevel.MessageOnly));
            Assert.Equal("51665", msg.AsString(ErrorMsgVerboseLevel.ErrorOnly));
            Assert.Equal("(51665) Pay Bad value", msg.AsString(ErrorMsgVerboseLevel.IncludeContextName));

            // This call overwrites the code, message and part on the same message; MessageStripLF
            // then turns the newline into a space.
            msg.SetDocPartError(Errors.MissingCardNo, "No\ncard", DocPart.Line, "DOC2", 4);
            Assert.Equal("No card", msg.MessageStripLF());
            Assert.Equal(DocPart.Line, msg.DocPart);
            Assert.Equal("ERROR: MissingCardNo No\ncard", new ErrorMsg(Errors.MissingCardNo) { Message = "No\ncard" }.AsString());
            // With code None the default rendering drops the context name.
            Assert.Equal("ERROR: None", new ErrorMsg(Errors.None, "Pay").AsString());
        }

        [Fact]
        public void ErrorListJoinsWithEachLineBreakType()
        {
            ErrorList list = TwoErrors();
            ErrorMsgVerboseLevel level = ErrorMsgVerboseLevel.ErrorAndMessage;
            string nl = System.Environment.NewLine;

            // Default and CRLF both join with Environment.NewLine, so the expected text follows
            // the platform.
            Assert.Equal("(51665) Bad value" + nl + "(51608) No card", list.AsString(level));
            Assert.Equal("(51665) Bad value" + nl + "(51608) No card", list.AsString(level, LineBreakType.CRLF));
            Assert.Equal("(51665) Bad value<br />(51608) No card", list.AsString(level, LineBreakType.HTML));
            // None is the only type here that also puts its separator, a space, after the last
            // entry.
            Assert.Equal("(51665) Bad value (51608) No card ", list.AsString(level, LineBreakType.None));
            Assert.Equal("(51665) Bad value,(51608) No card", list.AsString(level, LineBreakType.Comma));
            Assert.Equal("(51665) Bad value;(51608) No card", list.AsString(level, LineBreakType.SemiColon));
        }

        [Fact]
        public void ErrorListSearchesAndRenders()
        {
            ErrorList list = TwoErrors();

            Assert.True(list.HasErrorCode(Errors.MissingCardNo));
            Assert.False(list.HasErrorCode(Errors.TimeOut));
            Assert.Equal("No card", list.Search(Errors.MissingCardNo).Message);
            // A code that is not in the list returns a message coded NotFound, not null.
            Assert.Equal(Errors.NotFound, list.Search(Errors.TimeOut).Code);
            Assert.Contains("DocPart:Card DocRef:DOC1 LineNumber: 3 Code:MissingCardNo Message:No card", list.ListByDocPart());

            // The row format gets part, reference, line number, code name and message as
            // placeholders 0 to 4.
            string table = list.RenderErrorTable("<table>", "<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>", "</table>");
            Assert.Contains("<tr><td>Card</td><td>DOC1</td><td>3</td><td>MissingCardNo</td><td>No card</td></tr>", table);
        }

        [Fact]
        public void DefaultErrorMsgFillsOnlyEmptyText()
        {
            Assert.Equal("Invalid CVC", ErrorUtils.DefaultErrorMsg(Errors.InvalidCVC, ""));
            Assert.Equal("Failed APG logon", ErrorUtils.DefaultErrorMsg(Errors.APGLogonError, null));
            // A code without default text stays empty; only empty or null text is replaced.
            Assert.Equal("", ErrorUtils.DefaultErrorMsg(Errors.TimeOut, ""));
            Assert.Equal("Mine", ErrorUtils.DefaultErrorMsg(Errors.InvalidCVC, "Mine"));
        }
    }
}
