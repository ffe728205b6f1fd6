/*
 * Unit tests for plain and compressed XML serialization of error lists, for flattening XML into a
 * dictionary keyed by dotted paths, and for building a namespace manager from a delimited string.
 * They cover round trips, inputs that give null, prefix handling and the error codes Load returns.
 */
using System.Xml;
using Valsavio.ErrorManager;
using Valsavio.XML;
using Xunit;

namespace Valsavio.Tests
{
    public class XMLTests
    {
        /// <summary>
        /// Has a root attribute, a child attribute and child text, so one document yields keys of
        /// each kind.
        /// </summary>
        private const string OrderXml = "<Order id=\"7\"><Item qty=\"2\">Pen</Item></Order>";

        private static ErrorList SampleList(string message)
        {
            ErrorList list = new ErrorList();
            ErrorMsg msg = new ErrorMsg(Errors.InvalidCVC);
            msg.SetDocPartError(Errors.InvalidCVC, message, DocPart.Card, "DOC1", 3);
            list.Add(msg);
            return list;
        }

        [Fact]
        public void SerializeToXMLAndBack()
        {
            string xml = XMLSerializeUtils.SerializeToXML(SampleList("Bad value"));
            ErrorList back = XMLSerializeUtils.DeserializeFromXML<ErrorList>(xml);

            Assert.Equal("Bad value", back[0].Message);
            Assert.Equal(3, back[0].LineNumber);
            // Empty input and XML of another shape both give null instead of throwing.
            Assert.Null(XMLSerializeUtils.DeserializeFromXML<ErrorList>(""));
            Assert.Null(XMLSerializeUtils.DeserializeFromXML<ErrorList>(OrderXml));
        }

        [Fact]
        public void SerializeToXMLCompressedAndBack()
        {
            // Non-ASCII text checks that the characters come back unchanged after packing.
            string packed = XMLSerializeUtils.SerializeToXMLCompressed(SampleList("Zürich €"));
            ErrorList back = XMLSerializeUtils.DeserializeFromXMLCompressed<ErrorList>(packed);

            // No '<' in the output shows the packed form is encoded rather than raw XML.
            Assert.DoesNotContain("<", packed);
            Assert.Equal("Zürich €", back[0].Message);
            Assert.Equal(Errors.InvalidCVC, back[0].Code);
            Assert.Null(XMLSerializeUtils.DeserializeFromXMLCompressed<ErrorList>(""));
        }

        [Fact]
        public void LoadFlattensElementAttributesAndChildren()
        {
            XMLToDictionary withRoot = new XMLToDictionary();
            // With the root kept, keys are dotted element paths: Order plus its id attribute gives
            // Order.id, and child attributes nest one level deeper.
            Assert.Equal(Errors.None, withRoot.Load(null, OrderXml, true).Code);
            Assert.Equal("7", withRoot.Dictionary["Order.id"]);
            Assert.Equal("Pen", withRoot.Dictionary["Order.Item"]);
            Assert.Contains("Order.Item.qty = 2", withRoot.AsString());

            XMLToDictionary withoutRoot = new XMLToDictionary();
            // Without the root, its name is dropped, so root attributes become bare keys such as
            // id.
            withoutRoot.Load("", OrderXml, false);
            Assert.Equal("2", withoutRoot.Dictionary["Item.qty"]);
            Assert.Equal("7", withoutRoot.Dictionary["id"]);

            XMLToDictionary prefixed = new XMLToDictionary();
            // Prefixed names keep their prefix in keys. A null URI, or a default namespace that
            // matches, also loads.
            Assert.Equal(Errors.None, prefixed.Load("urn:x", "<p:Order xmlns:p=\"urn:x\" id=\"7\"/>", true).Code);
            Assert.Equal("7", prefixed.Dictionary["p:Order.id"]);
            Assert.Equal(Errors.None, new XMLToDictionary().Load(null, "<p:Order xmlns:p=\"urn:x\"/>", true).Code);
            Assert.Equal(Errors.None, new XMLToDictionary().Load("urn:x", "<Order xmlns=\"urn:x\"/>", true).Code);

            XMLToDictionary mixed = new XMLToDictionary();
            Assert.Equal(Errors.None, mixed.Load(null, "<Order><!--c--><Item qty=\"2\"/></Order>", true).Code);
            Assert.Equal("2", mixed.Dictionary["Order.Item.qty"]);
        }

        [Fact]
        public void LoadReportsErrors()
        {
            Assert.Equal(Errors.XMLError, new XMLToDictionary().Load(null, "<Order", true).Code);
            // A URI that differs from the root's namespace gives MissingRootNode; two sibling
            // elements with the same name give XMLError.
            Assert.Equal(Errors.MissingRootNode, new XMLToDictionary().Load("urn:y", "<p:Order xmlns:p=\"urn:x\"/>", true).Code);
            Assert.Equal(Errors.XMLError, new XMLToDictionary().Load(null, "<Order><Item/><Item/></Order>", true).Code);
        }

        [Fact]
        public void LoadWithPrefixAndXPath()
        {
            string xml = "<p:Order xmlns:p=\"urn:x\"><p:Item>Pen</p:Item></p:Order>";
            XMLToDictionary dict = new XMLToDictionary();

            // Takes prefix, URI, XML, an XPath to the start node and the root flag; with the flag
            // false, keys start below p:Order.
            Assert.Equal(Errors.None, dict.Load("p", "urn:x", xml, "p:Order", false).Code);
            Assert.Equal("Pen", dict.Dictionary["p:Item"]);
            Assert.Equal(Errors.XMLError, new XMLToDictionary().Load(null, "urn:x", xml, "p:Order", false).Code);
        }

        [Fact]
        public void LoadXMLNameSpacesBindsPairs()
        {
            XmlDocument doc = new XmlDocument();
            // The string alternates prefix and URI, separated by pipes; empty or null gives null.
            XmlNamespaceManager nsMgr = XMLUtils.LoadXMLNameSpaces(doc, "a|urn:x|b|urn:y");

            Assert.Equal("urn:x", nsMgr.LookupNamespace("a"));
            Assert.Equal("urn:y", nsMgr.LookupNamespace("b"));
            Assert.Null(XMLUtils.LoadXMLNameSpaces(doc, ""));
            Assert.Null(XMLUtils.LoadXMLNameSpaces(doc, null));
        }
    }
}
