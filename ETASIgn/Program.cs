/*
 * Starts the application by running frmMain, and also holds two PDF helpers. CreateBarcode cuts a
 * string into chunks that each start with a header, spreads them over soTrang pages and appends
 * one PDFBarCodeValue per page to the caller's list. AddImage uses iTextSharp to stamp one image
 * onto every page of a PDF and write the result as a new file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using System.IO;
using iTextSharp.text.pdf;
namespace ETASIgn
{
    static class Program
    {

        [STAThread]
        private static void Main()
        {
            
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
                return;
            }
            catch (Exception ex)
            {
                // An exception that escapes the form's message loop is shown in an error box, and
                // then the application exits.
                TVANClientXmlDBUtility.ErrorBox(ex, "Chua truyen vao ma so thue");
                System.Windows.Forms.Application.Exit();
            }

        }
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "ETAXSign - An error occured", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public struct PDFBarCodeValue
        {
            public int Page;
            public ArrayList Value;
        }
        public static bool CreateBarcode(string barCode, string header, int maxBarcodeLength, int soTrang, ref  List<PDFBarCodeValue> barCodeValue)
        {

            int soDoan = 0;
            // Number of chunks for each page. Every entry starts at 1, and the branch for fewer
            // chunks than pages keeps that value.
            int[] slTuong = new int[soTrang];

            for (int i = 0; i < soTrang; i++)
                slTuong[i] = 1;

            int header_len = header.Length, barcode_len = barCode.Length;

            // Chunks needed, the last one possibly short, so that no trailing characters are left out.
            soDoan = (barcode_len + maxBarcodeLength - header_len - 1) / (maxBarcodeLength - header_len);

            // For example, 10 characters, a 2-character header, maxBarcodeLength 20 and 3 pages
            // give 1 chunk, so each page gets up to 4 characters: 0-3, 4-7 and 8-9.
            if (soDoan < soTrang)
            {
                // One chunk a page: its characters, rounded up, plus the header.
                maxBarcodeLength = (barcode_len + soTrang - 1) / soTrang + header_len;
                soDoan = soTrang;
            }
            else
            {
                // Chunks are split evenly, and the first du pages take one more. For example, 25
                // characters, a 2-character header and maxBarcodeLength 10 give 4 chunks of 8
                // characters; over 3 pages that is 2, 1 and 1.
                int chia = soDoan / soTrang, du = soDoan - chia * soTrang;

                for (int i = 0; i < soTrang; i++)
                {
                    slTuong[i] = chia;
                }

                for (int i = 0; i < du; i++)
                {
                    slTuong[i]++;
                }
            }


            // Chunks already given to the earlier pages.
            int truoc = 0;
            for (int page = 1; page <= soTrang; page++)
            {
                PDFBarCodeValue _value;
                _value.Page = page;
                _value.Value = new ArrayList();
                for (int i = 0; i < slTuong[page - 1]; i++)
                {
                    string temp = header;

                    // Copying stops at the end of barCode, so the last chunk may be short, and a
                    // chunk past the end holds only the header.
                    for (int j = 0; j < (maxBarcodeLength - header_len); j++)
                        if ((truoc + i) * (maxBarcodeLength - header_len) + j < barcode_len)
                        {
                            temp += barCode[(truoc + i) * (maxBarcodeLength - header_len) + j].ToString();
                        }
                        else
                            break;

                    _value.Value.Add(temp);
                }
                // The next page continues from the first chunk index not yet used.
                truoc += slTuong[page - 1];
                barCodeValue.Add(_value);
            }
            return true;
        }
        public static bool AddImage(string fileName)
        {
            PdfReader reader = new PdfReader(fileName);
            PdfStamper st = new PdfStamper(reader, new FileStream(@"c:\c.pdf", FileMode.Create));
            AcroFields acrofields = st.AcroFields;

            iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(@"c:\a.jpg");
            gif.SetAbsolutePosition(10, 10);
            // Each page gets the image at (10, 10), drawn over its existing content.
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                PdfContentByte cb = st.GetOverContent(i);
                cb.AddImage(gif);
            }
            st.Close();
            reader.Close();
            return true;
        }
    }
}
