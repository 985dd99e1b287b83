// Stands in for the Utility.ModifyRegistry helper: reads and writes string values under BaseRegistryKey\SubKey.
using Microsoft.Win32;
using System.Windows.Forms;

namespace Utility.ModifyRegistry
{
    public class ModifyRegistry
    {
        public RegistryKey BaseRegistryKey { get; set; } = Registry.CurrentUser;
        public string SubKey { get; set; } = "SOFTWARE\\" + Application.ProductName.ToUpper();

        public string Read(string keyName)
        {
            using (RegistryKey sk = BaseRegistryKey.OpenSubKey(SubKey))
            {
                object value = sk == null ? null : sk.GetValue(keyName);
                return value == null ? null : value.ToString();
            }
        }

        public bool Write(string keyName, object value)
        {
            try
            {
                using (RegistryKey sk = BaseRegistryKey.CreateSubKey(SubKey))
                    sk.SetValue(keyName, value);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
