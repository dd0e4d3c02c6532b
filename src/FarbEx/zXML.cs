/*
 * Wraps one loaded XML document and reads text and attribute values through XPath queries built
 * from the caller's node names. Most lookups search below the root element and return an empty
 * string or empty array when nothing matches. InitList, GetListEntry, ListStep and ResetList share
 * one cursor, entry_list, that walks sibling elements: InitList positions it, GetListEntry reads
 * children of the current element, and ListStep moves it on.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

namespace FarbEx
{
    public class zXML
    {
        private XmlDocument doc = null;
        private string docname = "XMLDoc";
        private string FILENAME = "NO FILE";
        public zXML next = null;

        private XmlNode entry_list = null;

        public zXML(string filename, string name)
        {
            doc = new XmlDocument();
            // Nulling the resolver keeps Load from fetching external resources the file
            // references.
            doc.XmlResolver = null;
            doc.Load(filename);
            FILENAME = filename;
            if (name != null) docname = name;
        }

        public string Name()
        {
            return docname;
        }

        public string GetAttribute(string basenode, string name)
        {
            XmlNode node = doc.SelectSingleNode("*//" + basenode);
            if(node!=null)
                for (int i = 0; i < node.Attributes.Count; i++)
                    if(node.Attributes[i].Name == name) return node.Attributes[i].Value;
            // A missing node or attribute yields this literal text, not null.
            return "Attribute not found";
        }

        public string[] GetAttributeList(string basenode, string name)
        {
            string[] val = null;
            StringCollection attributelist = new StringCollection();
            // Only the first match and its following siblings with the same name are read; matches
            // under other parents are ignored.
            XmlNode node = doc.SelectSingleNode("*//" + basenode);

            while (node != null)
            {
                if (node.Name == basenode)
                    for (int i = 0; i < node.Attributes.Count; i++)
                        if (node.Attributes[i].Name == name) attributelist.Add(node.Attributes[i].Value);
                node = node.NextSibling;
            }

            val = new string[attributelist.Count];
            for (int i = 0; i < attributelist.Count; i++) val[i] = attributelist[i];
            return val;
        }

        public string[] GetListOfEqualNodes(string basenode, string id_token, string id, string NODE)
        {
            StringCollection list = new StringCollection();
            string[] ret = null;
            string loc = "*//"+basenode+"[@"+id_token+"='"+id+"']/"+NODE;
            XmlNode node = doc.SelectSingleNode(loc);
            while (node != null)
            {
                // Empty NODE elements are skipped; for others the value of the first child node is
                // taken, normally its text.
                if (node.Name == NODE && node.FirstChild != null) list.Add(node.FirstChild.Value);
                node = node.NextSibling;
            }
            ret = new string[list.Count];
            for (int i = 0; i < list.Count; i++) ret[i] = list[i];
            return ret;
        }

        public void InitList(string node)
        {
            string loc = "*//" + node;
            entry_list = doc.SelectSingleNode(loc);
        }

        public string GetListEntry(string child)
        {
            string retvalue = string.Empty;
            if (entry_list != null)
            {
                XmlNode node = entry_list.SelectSingleNode(child);
                if (node != null)
                    if (node.FirstChild != null) retvalue = node.FirstChild.Value;
            }
            return retvalue;
        }

        public void ListStep(string node)
        {
            // After the last matching sibling the cursor becomes null and GetListEntry returns
            // empty strings. Example: on the first of <a/><b/><a/>, ListStep("a") lands on the
            // third.
            if (entry_list != null) entry_list = entry_list.NextSibling;
            if (entry_list != null)
            {
                if (entry_list.Name != node)
                {
                    while (entry_list != null && entry_list.Name != node)
                        entry_list = entry_list.NextSibling;
                }
            }
        }

        public void ResetList()
        {
            entry_list = null;
        }

        public string GetEntry(string basenode, string id_token, string id, string child)
        {
            string retvalue = string.Empty;
            string query = "*//"+basenode+"[@"+id_token+"='"+id+"']/"+child;
            XmlNode node = doc.SelectSingleNode(query);
            if (node != null)
                if (node.FirstChild != null) retvalue = node.FirstChild.Value;
            return retvalue;
        }

        public string GetEntry(string basenode, string id_token, string id, string[] childlist)
        {
            string retvalue = string.Empty;
            string query = "*//" + basenode + "[@" + id_token + "='" + id + "']";
            // A null path returns empty; an empty array reads the text of the matched basenode
            // element itself.
            if (childlist == null) return retvalue;
            for (int i = 0; i < childlist.Length; i++)
                query = query + "/" + childlist[i];
            XmlNode node = doc.SelectSingleNode(query);
            if (node != null)
                if (node.FirstChild != null) retvalue = node.FirstChild.Value;
            return retvalue;
        }

        public override string ToString()
        {
            return "zXML: " + docname + "( " + FILENAME + ")";
        }
    }
}
