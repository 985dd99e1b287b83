/*
 * Updates local XML files from a received response document, choosing the work by the header's
 * TRAN_CODE. For "06008" it keeps a store per MST, dataNTDT.xml under the startup folder's data
 * directory, with one Item per MA_NHANG. A new MA_NHANG gets a full Item built from the
 * TBAO_TKHOAN_NH fields, while a known one has only its STK list replaced. For "06001" it copies
 * MAHIEU_CTU and SO_CTU into up to two files whose relative paths come from xmlKetQua. The two
 * branches sit in separate try blocks, so a failure in the first does not stop the second from
 * running.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Security;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        /// <summary>
        /// Reads pathContentXML as the source for both branches; xmlKetQua is read only on the
        /// "06001" path and needs a DeclarationGets element with xmlPath and filePath children.
        /// </summary>
        private void createDataNTDTAndUpdateXML(string pathContentXML, XmlDocument xmlKetQua)
        {
            XmlDocument docGet = new XmlDocument();
            // This load is outside both try blocks, so a missing or malformed content file throws
            // to the caller instead of being caught here.
            docGet.Load(pathContentXML);
            try
            {
                // If HEADER/TRAN_CODE is missing, reading InnerText throws a
                // NullReferenceException; the catch below absorbs it and the whole branch is
                // skipped.
                string tranCode = docGet.SelectSingleNode(@"DATA/HEADER/TRAN_CODE").InnerText;
                if (tranCode == "06008")
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The path is built from the form's MST member, so each MST value gets its own
                    // store; the data/MST folder is not created here, so Save only succeeds if
                    // that folder already exists.
                    string xmlPath = Application.StartupPath + "/data/" + MST + "/dataNTDT.xml";
                    if (File.Exists(xmlPath))
                    {
                        xmlDoc.Load(xmlPath);
                    }
                    else
                    {
                        // Creates a new store with an empty Data root and saves it at once, so the
                        // file exists even if building the Item below fails.
                        StringBuilder stringXML = new StringBuilder();
                        stringXML.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        stringXML.Append("<Data>");
                        stringXML.Append("</Data>");
                        xmlDoc.LoadXml(stringXML.ToString());
                        xmlDoc.Save(xmlPath);
                    }
                    // Only Item elements directly under the Data root are counted, and the count
                    // decides between adding a first entry and matching or appending.
                    XmlNodeList xmlNode = xmlDoc.SelectNodes(@"Data/Item");

                    if (xmlNode.Count == 0)
                    {
                        // Collects every STK under TTIN_TKHOAN; if there are none, the string
                        // stays empty and TTIN_TKHOAN is written as an empty element.
                        XmlNodeList xmlNodeTKNH = docGet.SelectNodes(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TTIN_TKHOAN/STK");
                        string ttin_tkhoan = "";
                        for (int j = 0; j < xmlNodeTKNH.Count; j++)
                        {
                            // SecurityElement.Escape turns markup characters into entities, so an
                            // account value such as A&B becomes A&amp;B and cannot break the
                            // InnerXml fragment being built.
                            ttin_tkhoan = ttin_tkhoan + "<STK>" + SecurityElement.Escape(xmlNodeTKNH[j].InnerText) + "</STK>";
                        }

                        // Each assignment re-parses the InnerXml built so far plus one more child,
                        // so the Item's children always appear in this order; if any source node
                        // is missing, the call throws and nothing is appended.
                        XmlNode newNode = xmlDoc.CreateNode(XmlNodeType.Element, "Item", null);
                        newNode.InnerXml = newNode.InnerXml + "<MA_NHANG>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/MA_NHANG").InnerText) + "</MA_NHANG>";
                        newNode.InnerXml = newNode.InnerXml + "<TEN_NHANG>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TEN_NHANG").InnerText) + "</TEN_NHANG>";
                        newNode.InnerXml = newNode.InnerXml + "<TTIN_TKHOAN>" + ttin_tkhoan + "</TTIN_TKHOAN>";
                        newNode.InnerXml = newNode.InnerXml + "<VAN_ID>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/VAN_ID").InnerText) + "</VAN_ID>";
                        newNode.InnerXml = newNode.InnerXml + "<MST>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/MST").InnerText) + "</MST>";
                        newNode.InnerXml = newNode.InnerXml + "<TEN_NNT>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TEN_NNT").InnerText) + "</TEN_NNT>";
                        newNode.InnerXml = newNode.InnerXml + "<SERIAL_CERT_NTHUE>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/SERIAL_CERT_NTHUE").InnerText) + "</SERIAL_CERT_NTHUE>";
                        newNode.InnerXml = newNode.InnerXml + "<ISSUER_CERT_NTHUE>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/ISSUER_CERT_NTHUE").InnerText) + "</ISSUER_CERT_NTHUE>";
                        xmlDoc.SelectSingleNode("Data").AppendChild(newNode);
                        // Saving here writes the single new Item, so the store holds one entry
                        // after the first "06008" response.
                        xmlDoc.Save(xmlPath);
                    }
                    else
                    {
                        // Stays true only if no existing Item has the incoming MA_NHANG; that case
                        // triggers the append below.
                        bool isAddnew = true;
                        for (int i = 0; i < xmlNode.Count; i++)
                        {
                            // Items are matched by MA_NHANG alone; if several Items share it, each
                            // one's account list is rewritten, and the other fields of a matched
                            // Item are left unchanged.
                            if (xmlNode[i].SelectSingleNode("MA_NHANG").InnerText == docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/MA_NHANG").InnerText)
                            {
                                isAddnew = false;
                                XmlNodeList xmlNodeTKNH = docGet.SelectNodes(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TTIN_TKHOAN/STK");
                                string ttin_tkhoan = "";
                                for (int j = 0; j < xmlNodeTKNH.Count; j++)
                                {
                                    ttin_tkhoan = ttin_tkhoan + "<STK>" + SecurityElement.Escape(xmlNodeTKNH[j].InnerText) + "</STK>";
                                }

                                XmlElement xmlElTTIN_TKHOAN = (XmlElement) xmlNode[i].SelectSingleNode("TTIN_TKHOAN");
                                if (xmlElTTIN_TKHOAN != null)
                                {
                                    // RemoveAll clears both the old STK children and any
                                    // attributes before the new list is set.
                                    xmlElTTIN_TKHOAN.RemoveAll();
                                    
                                }
                                xmlElTTIN_TKHOAN.InnerXml = ttin_tkhoan;
                                // The file is saved once for each matched Item rather than once
                                // after the loop.
                                xmlDoc.Save(xmlPath);

                            }
                        }

                        // Builds the same Item shape as the first-entry case, so stored Items look
                        // alike whichever path created them.
                        if (isAddnew)
                        {
                            XmlNodeList xmlNodeTKNH = docGet.SelectNodes(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TTIN_TKHOAN/STK");
                            string ttin_tkhoan = "";
                            for (int j = 0; j < xmlNodeTKNH.Count; j++)
                            {
                                ttin_tkhoan = ttin_tkhoan + "<STK>" + SecurityElement.Escape(xmlNodeTKNH[j].InnerText) + "</STK>";
                            }

                            XmlNode newNode = xmlDoc.CreateNode(XmlNodeType.Element, "Item", null);
                            newNode.InnerXml = newNode.InnerXml + "<MA_NHANG>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/MA_NHANG").InnerText) + "</MA_NHANG>";
                            newNode.InnerXml = newNode.InnerXml + "<TEN_NHANG>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TEN_NHANG").InnerText) + "</TEN_NHANG>";
                            newNode.InnerXml = newNode.InnerXml + "<TTIN_TKHOAN>" + ttin_tkhoan + "</TTIN_TKHOAN>";
                            newNode.InnerXml = newNode.InnerXml + "<VAN_ID>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/VAN_ID").InnerText) + "</VAN_ID>";
                            newNode.InnerXml = newNode.InnerXml + "<MST>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/MST").InnerText) + "</MST>";
                            newNode.InnerXml = newNode.InnerXml + "<TEN_NNT>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/TEN_NNT").InnerText) + "</TEN_NNT>";
                            newNode.InnerXml = newNode.InnerXml + "<SERIAL_CERT_NTHUE>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/SERIAL_CERT_NTHUE").InnerText) + "</SERIAL_CERT_NTHUE>";
                            newNode.InnerXml = newNode.InnerXml + "<ISSUER_CERT_NTHUE>" + SecurityElement.Escape(docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/TBAO_DKY_NTHUE/TBAO_TKHOAN_NH/ISSUER_CERT_NTHUE").InnerText) + "</ISSUER_CERT_NTHUE>";
                            xmlDoc.SelectSingleNode("Data").AppendChild(newNode);
                            xmlDoc.Save(xmlPath);
                        }

                    }

                }
            }
            catch (Exception ex)
            {

            }

            try
            {
                // Reloads the content file so this branch starts from a fresh parse, independent
                // of what the first block did.
                docGet.Load(pathContentXML);
                string tranCode = docGet.SelectSingleNode(@"DATA/HEADER/TRAN_CODE").InnerText;
                if (tranCode == "06001")
                {
                    XmlDocument xmlDocGets = new XmlDocument();
                    XmlDocument xmlDocGet = new XmlDocument();
                    // The ?. operator gives null when a node is missing, leaving just StartupPath;
                    // File.Exists returns false for a directory, so that target is skipped without
                    // an error.
                    string pathXMLGets = Application.StartupPath + xmlKetQua.SelectSingleNode(@"DeclarationGets/xmlPath")?.InnerText;
                    string pathXMLGet = Application.StartupPath + xmlKetQua.SelectSingleNode(@"DeclarationGets/filePath")?.InnerText;
                    if (File.Exists(pathXMLGets))
                    {
                        xmlDocGets.Load(pathXMLGets);
                        // The xmlPath file wraps its DATA in an Envelope root, while the filePath
                        // file has DATA at its root, and both receive the same two values. For
                        // example, SO_CTU 123 in the content file becomes the SO_CTU text in both
                        // targets.
                        xmlDocGets.SelectSingleNode(@"Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/MAHIEU_CTU").InnerText = docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/MAHIEU_CTU").InnerText;
                        xmlDocGets.SelectSingleNode(@"Envelope/DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/SO_CTU").InnerText = docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/SO_CTU").InnerText;
                        xmlDocGets.Save(pathXMLGets);
                    }
                    if (File.Exists(pathXMLGet))
                    {
                        xmlDocGet.Load(pathXMLGet);
                        xmlDocGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/MAHIEU_CTU").InnerText = docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/MAHIEU_CTU").InnerText;
                        xmlDocGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/SO_CTU").InnerText = docGet.SelectSingleNode(@"DATA/BODY/ROW/GIAODICH/CHUNGTU/NDUNG_CTU_NH/SO_CTU").InnerText;
                        xmlDocGet.Save(pathXMLGet);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
