using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace ETASIgn
{
    /// <summary>
    /// Built-in XML viewer: applies the document's xml-stylesheet (href relative to the XML file)
    /// and shows the result as text; without a stylesheet the XML itself is shown.
    /// </summary>
    public partial class frmViewXml : Form
    {
        public frmViewXml(string xmlPath)
        {
            InitializeComponent();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            using (FileStream fs = File.OpenRead(xmlPath))
                doc.Load(fs);
            XmlProcessingInstruction pi = doc.SelectSingleNode("processing-instruction('xml-stylesheet')") as XmlProcessingInstruction;
            Match href = pi == null ? Match.Empty : Regex.Match(pi.Data, "href\\s*=\\s*['\"]([^'\"]+)['\"]");
            if (!href.Success)
            {
                txtNoiDung.Text = doc.OuterXml;
                return;
            }
            XslCompiledTransform xsl = new XslCompiledTransform();
            string xslPath = xmlPath.Substring(0, xmlPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1) + href.Groups[1].Value;
            using (FileStream fs = File.OpenRead(xslPath))
            using (XmlReader reader = XmlReader.Create(fs))
                xsl.Load(reader);
            StringWriter sw = new StringWriter();
            xsl.Transform(doc, null, sw);
            txtNoiDung.Text = HtmlToText(sw.ToString());
        }

        // The transformed HTML as plain text: one line per block or table row, cells split by tabs.
        private static string HtmlToText(string html)
        {
            string text = Regex.Replace(html, "\\s+", " ");
            text = Regex.Replace(text, "<(script|style|head)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<br[^>]*>|</(p|div|tr|h\\d|li|table|title)>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "</t[dh]>", "\t", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), " *\t *", "\t"));
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
                lines[i] = lines[i].Trim();
            return Regex.Replace(string.Join("\r\n", lines), "(\r\n){3,}", "\r\n\r\n").Trim();
        }
    }
}
