/*
 * Flattens one element of an XML document and its direct children into string key/value pairs kept
 * in the public Dictionary property. Each Load overload parses the text into an XmlDocument with
 * no resolver, selects the element by XPath and passes it to ParseXML, which adds the entries.
 * Both overloads and ParseXML catch exceptions and report them as Errors.XMLError with the
 * exception message rather than throwing. The dictionary is never cleared, so entries accumulate
 * across loads, and AsString renders whatever it currently holds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Valsavio.ErrorManager;


namespace Valsavio.XML
{
    public class XMLToDictionary
    {
        /// <summary>
        /// ParseXML writes through the Dictionary property, so entries land in whichever instance
        /// the setter last installed.
        /// </summary>
        private Dictionary<string, string> dictionary;

        public Dictionary<string, string> Dictionary
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        public XMLToDictionary()
        {
            Dictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// The root's own prefix, or "ns" for a root in a default namespace, is bound to
        /// nameSpaceURI. Without a URI the prefix is stripped and the root is selected by its local
        /// name only.
        /// </summary>
        public ErrorMsg Load(string nameSpaceURI, string xmlData, bool includeRootElement)
        {
            ErrorMsg retVal = new ErrorMsg();
            try
            {
                XmlNamespaceManager nsMgr = null; // To hold our namespaces
                XmlNode xmlNode = null;
                string[] PropArray = null;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlData);

                string rootElementStr = "";
                string nameSpacePrefix = "";
                if (xmlDoc.DocumentElement != null)
                {
                    rootElementStr = xmlDoc.DocumentElement.Name;
                    if (String.IsNullOrEmpty(rootElementStr))
                    {
                        retVal.Code = Errors.MissingRootNode;
                        retVal.Message = "Missing root node";                
                    }
                    else
                    {
                        retVal.Code = Errors.None;
                        PropArray = rootElementStr.Split(':');
                        if (PropArray.Length > 1)
                        {
                            if (!String.IsNullOrEmpty(nameSpaceURI))
                            {
                                nameSpacePrefix = PropArray[0];
                            }
                            else
                            {
                                rootElementStr = PropArray[1];
                                nameSpacePrefix = "";
                            }
                        }                        
                    }
                }
                else
                {
                    retVal.Code = Errors.MissingRootNode;
                    retVal.Message = "Missing root node";
                }
                if (retVal.Code == Errors.None) // root node should always be present
                {
                    if (!String.IsNullOrEmpty(nameSpaceURI))
                    {
                        nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                        if (nameSpacePrefix == "" && xmlDoc.DocumentElement.NamespaceURI != "")
                        {
                            // XPath has no default namespace, so a root in one gets a prefix here.
                            nameSpacePrefix = "ns";
                            rootElementStr = String.Format("{0}:{1}", nameSpacePrefix, rootElementStr);
                        }
                        // When the root has neither a prefix nor a namespace, the prefix stays
                        // empty and the unprefixed XPath name matches the root whatever URI was
                        // passed.
                        nsMgr.AddNamespace(nameSpacePrefix, nameSpaceURI);
                        // Worked case: root "a:Order" declared with xmlns:a="urn:x" and
                        // nameSpaceURI "urn:y" binds a to urn:y, so "a:Order" finds nothing and
                        // ParseXML returns MissingRootNode with "No xmlNodes to parse".
                        xmlNode = xmlDoc.SelectSingleNode(rootElementStr, nsMgr);
                    }
                    else
                    {
                        // The local-name() test ignores namespaces, e.g. "Order" matches both
                        // <a:Order> and <Order xmlns="urn:x">.
                        xmlNode = xmlDoc.SelectSingleNode(String.Format("*[local-name()='{0}']", rootElementStr));
                    }                    
                    // ParseXML's result replaces the success code set above, so a null node still
                    // comes back as MissingRootNode.
                    retVal = ParseXML(xmlNode, includeRootElement);
                }
            }
            catch (Exception ex)
            {
                retVal.Code = Errors.XMLError;
                retVal.Message = String.Format("{0}", ex.Message);
            }


            return retVal;

        }

        /// <summary>
        /// The caller supplies the prefix, its URI and the full XPath, e.g. ("o", "urn:x", xml,
        /// "o:Order", true). The path is evaluated from the document node, and one that matches
        /// nothing is reported by ParseXML as MissingRootNode.
        /// </summary>
        public ErrorMsg Load(string nameSpacePreFix, string nameSpaceURI, string xmlData, string rootElement, bool includeRootElement)
        {
            ErrorMsg retVal = new ErrorMsg();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlData);

                XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsMgr.AddNamespace(nameSpacePreFix, nameSpaceURI);
                XmlNode xmlNode = xmlDoc.SelectSingleNode(rootElement, nsMgr);
                retVal = ParseXML(xmlNode, includeRootElement);
            }
            catch (Exception ex)
            {
                retVal.Code = Errors.XMLError;
                retVal.Message = String.Format("{0}", ex.Message);
            }
            
            
            return retVal;

        }

        /// <summary>
        /// Reads only one level below xmlNode; a grandchild gets no key of its own, and its text is
        /// folded into its parent's InnerText. With includeRootElement true, &lt;Order
        /// id="7"&gt;&lt;Item sku="A"&gt;x&lt;/Item&gt;&lt;/Order&gt; gives Order.id=7,
        /// Order.Item=x and Order.Item.sku=A; with false the keys are id, Item and Item.sku.
        /// </summary>
        private ErrorMsg ParseXML(XmlNode xmlNode, bool includeRootElement)
        {
            ErrorMsg retVal = new ErrorMsg();
            try
            {
                if (xmlNode != null)
                {
                    // Namespace declarations such as xmlns:a are in Attributes too and become keys
                    // of their own.
                    for (int j = 0; j < xmlNode.Attributes.Count; j++)
                    {
                        if (includeRootElement)
                        {
                            Dictionary.Add(String.Format("{0}.{1}", xmlNode.Name, xmlNode.Attributes[j].Name), xmlNode.Attributes[j].InnerText);
                        }
                        else
                        {
                            Dictionary.Add(String.Format("{0}", xmlNode.Attributes[j].Name), xmlNode.Attributes[j].InnerText);
                        }

                    }
                    // Non-element children add keys as well, named by their node name, e.g. a text
                    // child of Order gives "Order.#text".
                    for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                    {
                        if (includeRootElement)
                        {
                            // Dictionary.Add throws on an existing key, so two same-named
                            // children, or loading the same document twice, end in XMLError.
                            // Entries added before that point stay in the dictionary.
                            Dictionary.Add(String.Format("{0}.{1}", xmlNode.Name, xmlNode.ChildNodes[i].Name), xmlNode.ChildNodes[i].InnerText);
                        }
                        else
                        {
                            Dictionary.Add(String.Format("{0}", xmlNode.ChildNodes[i].Name), xmlNode.ChildNodes[i].InnerText);                        
                        }

                        // Text and comment children have null Attributes and add no attribute keys.
                        for (int j = 0; xmlNode.ChildNodes[i].Attributes != null && j < xmlNode.ChildNodes[i].Attributes.Count; j++)
                        {
                            if (includeRootElement)
                            {
                                Dictionary.Add(String.Format("{0}.{1}.{2}", xmlNode.Name, xmlNode.ChildNodes[i].Name, xmlNode.ChildNodes[i].Attributes[j].Name), xmlNode.ChildNodes[i].Attributes[j].InnerText);
                            }
                            else
                            {
                                Dictionary.Add(String.Format("{0}.{1}", xmlNode.ChildNodes[i].Name, xmlNode.ChildNodes[i].Attributes[j].Name), xmlNode.ChildNodes[i].Attributes[j].InnerText);  
                            }

                        }
                    }
                    retVal.Code = Errors.None;
                }
                else
                {
                    retVal.Code = Errors.MissingRootNode;
                    retVal.Message = "No xmlNodes to parse";
                }
            }
            catch (Exception ex)
            {
                retVal.Code = Errors.XMLError;
                retVal.Message = String.Format("{0}", ex.Message);
            }

           
            return retVal;
        }

        public string AsString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kvp in Dictionary)
            {
                // Writes one "key = value" line per entry, in the dictionary's enumeration order.
                sb.AppendLine(String.Format("{0} = {1}", kvp.Key, kvp.Value));
            }

            return sb.ToString();
        }

        public ErrorMsg Validate()
        {
            // Returns Code None every time, without reading the dictionary.
            return new ErrorMsg() { Code = Errors.None };
        }
    }
}
