/*
 * Part of a declaration form that keeps static strings shared by every instance, forwards message
 * boxes to TVANClientXmlDBUtility, and offers checks for a running process and for a readable
 * certificate file.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Declaration Form
    /// </summary>
    public partial class frmDeclaration : System.Windows.Forms.Form
    {
        public static string xmlDatabasePath;
        public static string xmlKetQuaDatabasePath;
        public static string xmlLogPath;
        public static string title;
        public static string message;
        private string _mst;

        public static void MsgBox(string strMess)
        {
            TVANClientXmlDBUtility.MsgBox(strMess);
        }
        #region " Sub & Function "

        /// <summary>
        /// Returns true at the first running process whose name contains strName; the match is a
        /// case-sensitive substring test, so "sign" also matches "ETASign".
        /// </summary>
        private bool IsProcessOpen(string strName)
        {

            Process _process;
            Process[] _processes = Process.GetProcesses();
            for (int i = 0; i < _processes.Length; i++)
            {
                _process = _processes[i];
                if (_process.ProcessName.Contains(strName))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region "Issigned"
        /// <summary>
        /// Returns true only if CreateFromCertFile can read the file as a certificate; a
        /// CryptographicException gives false, and other exception types are not caught.
        /// </summary>
        public bool Issigned(string filename)
        {
            try
            {
                System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile(filename);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return false;
            }
            return true;

        }
        #endregion
    }
}
