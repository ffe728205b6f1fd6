/*
 * Builds an XmlNamespaceManager from a '|'-separated string of alternating prefix and URI, e.g.
 * "a|urn:x|b|urn:y" binds a and b. A null or empty string yields null, and an odd number of parts
 * reads past the array and throws.
 */
using System;
using System.Xml;

namespace Valsavio.XML
{
    public class XMLUtils
    {
        public static XmlNamespaceManager LoadXMLNameSpaces(XmlDocument xmlDoc, string xmlNameSpaces)
        {
            XmlNamespaceManager nsMgr = null; // To hold our namespaces
            if (!String.IsNullOrEmpty(xmlNameSpaces))
            {
                string[] NSArray = null; // To hold our namespace arrray
                nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                NSArray = xmlNameSpaces.Split('|');
                for (int i = 0; i < NSArray.Length; i++)
                {
                    if ((i % 2) == 0) // Even numbers, Use 
                    {
                        nsMgr.AddNamespace(NSArray[i], NSArray[i + 1]);
                    }
                }
            }
            return nsMgr;
        }

        public string GenSampleXMLFromXSD()
        {
            string xmlStr = "";
            return xmlStr;
        }
    }
}
