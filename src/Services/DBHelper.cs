/*
 * Calls remote service procedures by building a URL from a procedure name and a parameter string,
 * posting an empty body and returning the raw response text. The XML variant adds an xml flag to
 * the query, and the JSON variant leaves the query unchanged and sets a JSON content type.
 * ConvertStringToNodeList then parses an XML response and gathers the elements with a given tag
 * name.
 */
using System;
using System.Net;
using System.Text;
using System.Xml;

namespace TALVANIA.Services
{
    static class DBHelper
    {
        public static string ExecuteWebServiceLink(string ProcedureName, string Paramenters)
        {
            try
            {
                // Only the procedure name is trimmed, and Paramenters is inserted as given, so it
                // must already be URL-encoded; for example, "a=1&b=2" yields
                // ".../Name?a=1&b=2&xml".
                string Url = "http://api.school.example/" + ProcedureName.Trim() + "?" + Paramenters + "&xml";
                string sXml = "";
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // UploadString with no method argument sends a POST, so every input travels in
                    // the query string.
                    sXml = client.UploadString(Url, "");
                }
                return sXml;
            }
           catch (Exception)
            {
                throw;
            }
        }

        public static string ExecuteWebServiceLinkWithJson(string ProcedureName, string Paramenters)
        {
            try
            {
                string Url = "http://api.school.example/" + ProcedureName.Trim() + "?" + Paramenters;
                string sXml = "";
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    sXml = client.UploadString(Url, "");
                }
                return sXml;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static XmlNodeList ConvertStringToNodeList(string xmlString,string tagName)
        {
            try
            {
                XmlDocument _doc = new XmlDocument();
                // Malformed XML makes LoadXml throw, and that exception reaches the caller.
                _doc.LoadXml(xmlString);
                // Matches every descendant element with that name, not only direct children; no
                // match yields an empty list.
                return _doc.DocumentElement.GetElementsByTagName(tagName);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
