/*
 * Reads the XML file named by the first argument and prints it as flattened key/value text. Any
 * load error is then put in an error list, packed into compressed serialized form, unpacked and
 * printed.
 */
using System;
using System.IO;
using Valsavio.ErrorManager;
using Valsavio.XML;

namespace Valsavio.Example
{
    public class Program
    {
        // Usage: dotnet run --project example -- FILE.xml [NAMESPACE_URI]
        public static int Main(string[] args)
        {
            string xmlData = File.ReadAllText(args[0]);
            string nameSpaceURI = args.Length > 1 ? args[1] : "";

            XMLToDictionary dict = new XMLToDictionary();
            ErrorMsg result = dict.Load(nameSpaceURI, xmlData, true);
            Console.Write(dict.AsString());

            ErrorList errors = new ErrorList();
            if (result.Code != Errors.None)
            {
                errors.Add(result);
            }

            string packed = XMLSerializeUtils.SerializeToXMLCompressed(errors);
            ErrorList retVal = XMLSerializeUtils.DeserializeFromXMLCompressed<ErrorList>(packed);
            Console.WriteLine(retVal.AsString(ErrorMsgVerboseLevel.ErrorAndMessage, LineBreakType.CRLF));

            // The exit code is read from the unpacked copy, so it is 1 only if the load error
            // survived the round trip.
            return retVal.Count > 0 ? 1 : 0;
        }
    }
}
