/*
 * Supplies a fallback error text when no message is given.
 */
namespace Valsavio.ErrorManager
{
    public class ErrorUtils
    {
        /// <summary>
        /// A non-empty errMsg is returned as is. Null or empty gives fixed text for InvalidCVC and
        /// APGLogonError, and "" for any other code.
        /// </summary>
        public static string DefaultErrorMsg(Errors errCode, string errMsg)
        {
            string result = "";
            if (string.IsNullOrEmpty(errMsg))
            {
                if (errCode == Errors.InvalidCVC)
                {
                    result = "Invalid CVC";
                }
                else
                if (errCode == Errors.APGLogonError)
                {
                    result = "Failed APG logon";
                }
            }
            else
                result = errMsg;

            return result;
        }

    }
}
