using Microsoft.Win32;

namespace iSAdminCommon.iSSystem
{
    /// <summary>
    /// スキャナ種別
    /// </summary>
    public enum iSScannerType
    {
        ADF,
        FlatBed_fi5015C,
    }

    /// <summary>
    /// スキャナ情報
    /// </summary>
    public class ScannerInformation
    {
        iSScannerType _Type;

        public ScannerInformation(iSScannerType type)
        {
            this._Type = type;
        }

        /// <summary>
        /// True when the scanner's key (Software\PELVITIA\iScanner\{type}) opens under the
        /// current user.
        /// </summary>
        public bool IsOpenKey
        {
            get
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(iSSystemConst.KeyNameiScanner + @"\" + this._Type.ToString(), false))
                {
                    return regKey != null;
                }
            }
        }
    }
}
