/*
 * Holds update commands read from an XML file, plus the result objects that report on running
 * them. LoadList picks each /commands/command node and passes it to LoadFromXml. That method
 * copies attributes into the properties, and copies the child elements of a parameters or params
 * node into Parameters as strings keyed by the lowercased element name. The Get* helpers then look
 * up parameters by lowercased name and treat a string containing ';' as a list.
 * BatchUpdateCommandResult gathers single results into one total.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quaretix.ValleTra.Utils.CSSParser
{
    public class CssUpdateCommand
    {
        public string StyleName { get; set; }
        public string ElementName { get; set; }
        public string CommandName { get; set; }
        public string Id { get; set; }
        public bool OneTime { get; set; }
        /// <summary>
        /// Stays null until LoadFromXml runs or it is assigned, and every Get* helper reads it, so
        /// one of those must come first.
        /// </summary>
        public Dictionary<string, Object> Parameters { get; set; }

        public bool isParamArray(string name)
        {
            Object param = GetParam(name);
            // A loaded string counts as an array when it contains ';', matching the split done in
            // GetArrayParam.
            if (param is Array) return true;
            else if(param is string)
            {
                string s = param.ToString();
                if (!string.IsNullOrEmpty(s) && s.Contains(";")) return true;
            }
            return false;
        }

        public Object GetParam(string name)
        {
            if (Parameters.ContainsKey(name.ToLower())) return Parameters[name.ToLower()];
            else return null;
        }

        public string GetSParam(string name)
        {
            Object o = GetParam(name);
            if (o != null) return o.ToString();
            return null;
        }

        public string[] GetArrayParam(string name)
        {
            Object o = GetParam(name);
            if (o == null) return null;
            if (o is string[]) return (string[])o;
            else if (o is string)
            {
                string s = o as string;
                if (s.Contains(";")) return s.Split(';');
                else
                {
                    return new string[] { s };
                }
            }
            return null;
        }

        /// <summary>
        /// Only "1" or "true" in any case gives true; other text such as "yes" gives false, while a
        /// missing or empty value gives defValue.
        /// </summary>
        public bool GetBoolParam(string name, bool defValue)
        {
            Object o = GetParam(name);
            if (o is bool) return (bool)o;
            else if (o == null) return defValue;
            else
            {
                string s = o.ToString();
                if (string.IsNullOrEmpty(s)) return defValue;
                else if (s == "1" || s.ToLower() == "true") return true;
                return false;
            }
        }


        static string getAttr(System.Xml.XmlNode node, string name)
        {
            // A name such as "command|name" tries each alternative in order and returns the first
            // non-empty value. If none has a value, the lookup of the whole name finds nothing,
            // since '|' is not allowed in an XML attribute name.
            if (name.Contains("|"))
            {// Zpusteny jmena atributu...
                string[] l = name.Split('|');
                foreach (string n in l)
                {
                    string v = getAttr(node, n);
                    if (!string.IsNullOrEmpty(v)) return v;
                }
            }
            if (node.Attributes != null && node.Attributes[name] != null)
            {
                // For a single name, an attribute that is present but empty returns "" rather than
                // null.
                return node.Attributes[name].Value;
            }
            return null;
        }


        public static List<CssUpdateCommand> LoadList(string fileName)
        {
           List<CssUpdateCommand> liResult = new List<CssUpdateCommand>();
            // A missing file yields an empty list instead of an exception.
            if(System.IO.File.Exists(fileName) ) 
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(fileName);
                System.Xml.XmlNodeList l = doc.SelectNodes("/commands/command");
                foreach(System.Xml.XmlNode node in l)
                {
                    CssUpdateCommand cmd = new CssUpdateCommand();
                    cmd.LoadFromXml(node);
                    liResult.Add(cmd);
                }
            }
            return liResult;
        }

        public void LoadFromXml(System.Xml.XmlNode node)
        {   // Nacura z XML radku...
            StyleName = getAttr(node, "style");
            ElementName = getAttr(node, "element");
            CommandName = getAttr(node, "command|name");
            Id = getAttr(node, "id");
            string s = getAttr(node, "onetime");
            // Uses the same true rule as GetBoolParam: "1" or "true" in any case.
            if (!string.IsNullOrEmpty(s) && (s == "1" || s.ToLower()=="true"))
            {
                OneTime = true;
            } else OneTime = false;

            // Parametry...
            Parameters = new Dictionary<string, object>();
            // XPath union: whichever of the two child elements comes first in the document is
            // used.
            System.Xml.XmlNode nDataNode = node.SelectSingleNode("parameters|params");
            if (nDataNode != null)
            {
                System.Xml.XmlNodeList l = nDataNode.SelectNodes("*");
                foreach (System.Xml.XmlNode n in l)
                {
                    // Two elements whose names differ only in case map to the same key, so Add
                    // throws on the second.
                    Parameters.Add(n.Name.ToLower(), n.InnerText);
                }
            }
        }
    }

    public class UpdateCommandResult
    {
        public UpdateCommandResult() { }
        /// <summary>
        /// In a batch this starts as the value given to the constructor; Append can only lower it
        /// to false.
        /// </summary>
        public bool Result;
        public string Remark;
        public int AffectedItems = 0;
    }

    public class BatchUpdateCommandResult : UpdateCommandResult
    {
        public List<string> Remarks = new List<string>();

        public BatchUpdateCommandResult(bool result)
        {
            this.Result = result;
        }

        /// <summary>
        /// Adds the item's counts to the total and records a labelled remark. For example, command
        /// "hide", style "main", an element named "p" and remark "gone" give "hide[main:p]=gone".
        /// </summary>
        internal void Append(UpdateCommandResult item, string styleName, BaseElement element, CssUpdateCommand command)
        {   // Chci pripojit zaznam...
            AffectedItems += item.AffectedItems;
            if (!item.Result) Result = false;
            if (!string.IsNullOrEmpty(item.Remark))
            {
                string qualifier = string.Empty;
                if (!string.IsNullOrEmpty(styleName))
                {
                    qualifier = styleName + ":";
                }
                if (element!=null)
                {
                    qualifier += element.Name;
                }
                string cmd = string.Empty;
                if (command != null)
                {
                    cmd = command.CommandName + "[";
                }
                // The closing "]=" is added only when both a qualifier and a command are present.
                if (!string.IsNullOrEmpty(qualifier) && !string.IsNullOrEmpty(cmd)) qualifier +="]="; 
                Remarks.Add(cmd + qualifier + item.Remark);
            }
        }
    }
}
