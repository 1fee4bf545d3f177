/*
 * Loads three running-time values from the RAS file once, when the object is built, and exposes
 * them as read-only strings. The constructor reads the file line by line, splits each line at the
 * separator and keeps the value of the three known keys. Other keys are skipped, and a key
 * repeated later in the file overwrites the earlier value.
 */
using System.IO;
using System.Text;

namespace iSAdminCommon.iSSystem
{
    /// <summary>
    /// ＲＡＳ情報（稼動時間）クラス
    /// </summary>
    public class iSRasInformation
    {
        /// <summary>
        /// Each time stays empty when the file is missing or has no line for its key.
        /// </summary>
        string _TotalRunningTime = string.Empty;
        string _DiskRunningTime = string.Empty;
        string _LCDRunningTime = string.Empty;

        /// <summary>
        /// Reads iSSystemConst.RasFile (Shift_JIS, KEY=VALUE) as iSSystemVersion reads the
        /// version file; a missing file leaves every value empty.
        /// </summary>
        public iSRasInformation()
        {
            if (!File.Exists(iSSystemConst.RasFile)) { return; }

            using (StreamReader sr = new StreamReader(iSSystemConst.RasFile, Encoding.GetEncoding("Shift_JIS")))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // For example, "TOTAL_RUNNING_TIME=1234.56" splits into the key and "1234.56",
                    // and the value is stored exactly as text.
                    string[] splitLine = line.Split(iSSystemConst.ItemSepareterEquals);

                    // The switch on a string matches keys exactly and case-sensitively, so blank
                    // lines and unknown keys fall through without effect.
                    switch (splitLine[0])
                    {
                        case iSSystemConst.TotalRunningTimeIdentifier:    // TOTAL_RUNNING_TIME
                            this._TotalRunningTime = splitLine[1];
                            break;
                        case iSSystemConst.DiskRunningTimeIdentifier:     // DISK_RUNNING_TIME
                            this._DiskRunningTime = splitLine[1];
                            break;
                        case iSSystemConst.LCDRunningTimeIdentifier:      // LCD_RUNNING_TIME
                            this._LCDRunningTime = splitLine[1];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 総稼動時間
        /// </summary>
        public string TotalRunningTime
        {
            get { return this._TotalRunningTime; }
        }

        /// <summary>
        /// ディスク稼動時間
        /// </summary>
        public string DiskRunningTime
        {
            get { return this._DiskRunningTime; }
        }

        /// <summary>
        /// LCD稼動時間
        /// </summary>
        public string LCDRunningTime
        {
            get { return this._LCDRunningTime; }
        }
    }
}
