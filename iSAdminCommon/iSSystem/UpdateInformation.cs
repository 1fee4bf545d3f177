/*
 * Reads and writes the colon-separated text records used for updates, options and security, and
 * reads the registry to tell whether the device runs WES2009. GetInformations turns one file into
 * a list of records split at blank lines. SystemInformation filters and sorts that list and sends
 * changed records back through UpdateOptionStatus, whose output GetInformations can read again.
 * The constructor is private, so records come only from the static factories. OSType offers the
 * same registry check as an instance method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using Microsoft.Win32;
using AdminClassLibrary;

namespace iSAdminCommon.iSSystem
{
    internal class UpdateInformation : iSUpdateInformation
    {
        #region メンバ変数

        protected UpdateType _Type;
        protected string _applyDate;
        /// <summary>
        /// _applyDate holds the text as read and _applyDateTime its parsed value. Only parsing sets
        /// the two together; the ApplyDateTime setter changes just the parsed value.
        /// </summary>
        protected DateTime _applyDateTime;
        protected string _FileName;
        /// <summary>
        /// _UpdateName starts empty and _UpdateName_WES2009 starts null. Callers test both with
        /// IsNullOrEmpty.
        /// </summary>
        protected string _UpdateName = string.Empty;
        protected string _UpdateName_WES2009;
        /// <summary>
        /// Description texts are keyed by LCID string. Lines without an LCID go under
        /// iSSystemConst.DefaultLCID.
        /// </summary>
        protected Dictionary<string, string> _UpdateDescriptions = new Dictionary<string, string>();
        /// <summary>
        /// Set by an Option line of ON or by Type Security. Nothing turns it off again.
        /// </summary>
        protected bool _IsOptionEnabled = false;
        protected string _FilePath;

        #endregion
        #region コンストラクタ

        private UpdateInformation()
        {
        }

        #endregion
        #region インスタンス返却

        /// <summary>
        /// Returns a record of the given type with no names, no descriptions, a default
        /// ApplyDateTime and a null ApplyDate. SystemInformation uses it as the fallback security
        /// record.
        /// </summary>
        public static iSUpdateInformation GetInformation(UpdateType type)
        {
            UpdateInformation info = new UpdateInformation();
            info._Type = type;

            return info;
        }

        /// <summary>
        /// A blank line closes the current record and starts a new one, and the last record is
        /// added at end of file. The list therefore has at least one entry, and consecutive blank
        /// lines give empty records. Each record starts with the minimum date, its text form and
        /// the file path. A missing file throws ArgumentException.
        /// </summary>
        public static List<iSUpdateInformation> GetInformations(string infFile)
        {
            if (!File.Exists(infFile)) { throw new ArgumentException("infFile is not found."); }

            AdminClassLibrary.Convert cnvLib = new AdminClassLibrary.Convert();

            List<iSUpdateInformation> infos = new List<iSUpdateInformation>();
            DateTime applyDateTime = new DateTime(1, 1, 1);
            string applyDate = applyDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            UpdateInformation info = new UpdateInformation();
            info._applyDateTime = applyDateTime;
            info._applyDate = applyDate;
            info._FilePath = infFile;
            // UTF8 here matches the encoding used by the two writers below.
            using (StreamReader reader = new StreamReader(infFile, Encoding.UTF8))
            {

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        infos.Add(info);
                        info = new UpdateInformation();
                        info._applyDateTime = applyDateTime;
                        info._applyDate = applyDate;
                        info._FilePath = infFile;
                        continue;
                    }

                    // Keys must match exactly, with no trimming or case folding. A line with no
                    // colon is skipped, and an unknown key is ignored.
                    string[] lineSep = line.Split(':');
                    if (lineSep.Length < 2) { continue; }

                    switch (lineSep[0])
                    {
                        case "File_Name":
                            info._FileName = JoinValue(lineSep, 1);
                            break;
                        case "Type":
                            // Only the Type value is trimmed. A value matching neither Security
                            // nor Option gives Unknown.
                            info._Type = GetUpdateType(lineSep[1].Trim());
                            if (info._Type == UpdateType.Security)
                            {
                                info._IsOptionEnabled = true;
                            }
                            break;
                        case "Option":
                            // Only the part between the first and second colon is compared, so an
                            // Option line can set the flag but never clear it.
                            if (cnvLib.ToUpper(lineSep[1]) == "ON")
                            {
                                info._IsOptionEnabled = true;
                            }
                            break;
                        case "Update_Name":
                        // Updata_Name is read as a second spelling of the same key.
                        case "Updata_Name":
                            info._UpdateName = JoinValue(lineSep, 1);
                            break;
                        case "Update_Name_WES2009":
                            info._UpdateName_WES2009 = JoinValue(lineSep, 1);
                            break;
                        case "Update_Description":
                            // With two parts the text goes under the default LCID. With more, the
                            // second part is the LCID and the rest, colons included, is the text,
                            // e.g. "Update_Description:1041:a:b" stores "a:b" under "1041". A
                            // repeated LCID in one record makes Dictionary.Add throw, which
                            // SystemInformation's readers turn into an empty list or null.
                            if (lineSep.Length == 2)
                            {
                                info._UpdateDescriptions.Add(iSSystemConst.DefaultLCID, lineSep[1]);
                            }
                            else
                            {
                                info._UpdateDescriptions.Add(lineSep[1], JoinValue(lineSep, 2));
                            }
                            break;
                        case "Update_DateTime":
                            // The time part holds colons, so the value is rejoined from every part
                            // after the key. When parsing fails, ApplyDate keeps the raw text
                            // while ApplyDateTime stays at the minimum date, which sorts last in
                            // SystemInformation.
                            info._applyDate = JoinValue(lineSep, 1);
                            try 
                            {
                                info._applyDateTime = DateTime.ParseExact(info._applyDate, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None);
                            }
                            catch (Exception) { }
                            break;
                        default:
                            break;
                    }
                }
            }

            infos.Add(info);

            return infos;
        }

        /// <summary>
        /// True only when the OSType value under the current user's key is 1. A missing key returns
        /// false directly. A missing value makes the cast of null to int throw; that exception,
        /// like one from a value of another type, is swallowed and also gives false.
        /// </summary>
        public static bool IsOsTypeWES2009()
        {
            bool isWes2009Type = false;
            try
            {
                int OSType;
                using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PELVITIA\iScanner", false))
                {
                    if (regKey == null) { return isWes2009Type; }

                    OSType = (int)regKey.GetValue("OSType"); // 存在しない場合はnull
                }
                switch (OSType)
                {
                    case 1:
                        isWes2009Type = true;
                        break;
                    case 0:
                        // Windows XP
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            return isWes2009Type;
        }

        #endregion

        #region ユーティリティメソッド

        /// <summary>
        /// Rejoins the parts from startIndex with ":", restoring any colons that Split removed from
        /// the value.
        /// </summary>
        private static string JoinValue(string[] lineSep, int startIndex)
        {
            return string.Join(":", lineSep, startIndex, lineSep.Length - startIndex);
        }

        private static UpdateType GetUpdateType(string type)
        {
            AdminClassLibrary.Convert cnvLib = new AdminClassLibrary.Convert();
            if (cnvLib.ToUpper(UpdateType.Security.ToString()) == cnvLib.ToUpper(type))
            {
                return UpdateType.Security;
            }

            if (cnvLib.ToUpper(UpdateType.Option.ToString()) == cnvLib.ToUpper(type))
            {
                return UpdateType.Option;
            }

            return UpdateType.Unknown;
        }

        /// <summary>
        /// Overwrites the file with a single security record. Update_Name is written from the
        /// WES2009 name as well, and UpdateDescription writes only the current-locale (or English)
        /// text as "Update_Description:1033:text", so a colon in the text reads back unchanged.
        /// </summary>
        public static bool UpdateSecurityStatus(string updateFile, iSUpdateInformation updateInformation)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(updateFile, false, Encoding.UTF8))
                {
                    writer.WriteLine("Type" + ':' + updateInformation.Type.ToString());
                    writer.WriteLine("Update_Name" + ':' + updateInformation.UpdateName_WES2009);
                    writer.WriteLine("Update_Name_WES2009" + ':' + updateInformation.UpdateName_WES2009);
                    writer.WriteLine("Update_Description" + ':' + iSSystemConst.DefaultLCID + ':' + updateInformation.UpdateDescription);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites the whole file with one record, using the keys GetInformations reads.
        /// UpdateName_WES2009 is not written, and each description goes out in the three-part form
        /// with its LCID. Any exception gives false.
        /// </summary>
        public static bool UpdateOptionStatus(string updateFile, iSUpdateInformation updateInformation)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(updateFile, false, Encoding.UTF8))
                {
                    writer.WriteLine("File_Name" + ':' + updateInformation.FileName);
                    writer.WriteLine("Type" + ':' + updateInformation.Type.ToString());
                    writer.WriteLine("Option" + ':' + ConvertOptionEnabled(updateInformation.IsOptionEnabled));
                    writer.WriteLine("Update_Name" + ':' + updateInformation.UpdateName);
                    writer.WriteLine("Update_DateTime" + ':' + ConvertApplyDate(updateInformation.ApplyDateTime));
                    foreach (KeyValuePair<string, string> description in updateInformation.UpdateDescriptions)
                    {
                        writer.WriteLine("Update_Description" + ':' + description.Key + ':' + description.Value);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string ConvertOptionEnabled(bool IsOptionEnabled)
        {
            if (IsOptionEnabled) { return "ON"; }

            return "OFF";
        }

        private static string ConvertApplyDate(DateTime applyDate)
        {
            // The en-us culture keeps "/" as the date separator, so the text matches the
            // invariant-culture pattern GetInformations parses.
            return applyDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.GetCultureInfo("en-us"));
        }

        #endregion

        #region プロパティ

        public UpdateType Type { get { return _Type; } }

        public string ApplyDate { get { return _applyDate; } }
        
        /// <summary>
        /// The setter changes only the parsed value; ApplyDate keeps the text read from the file.
        /// </summary>
        public DateTime ApplyDateTime
        {
            get { return _applyDateTime; }
            set { _applyDateTime = value; }
        }

        public string FileName { get { return _FileName; } }

        public string UpdateName { get { return _UpdateName; } }

        public string UpdateName_WES2009 { get { return _UpdateName_WES2009; } }

        public Dictionary<string, string> UpdateDescriptions { get { return _UpdateDescriptions; } }

        public string UpdateDescription
        {
                             // 解説文を表示する時は多言語に対応しているので現在のロケールの解説文を探して表示
                             // 存在しない場合は英語を表示
            get 
            {
                XML xmlLib = new XML();
                string lcid = xmlLib.CurrentLCID;      // 現在のシステムLCID

                // Falls back to DefaultLCID when the current LCID has no text.
                // GetUpdateDescription then gives an empty string if that is missing too.
                if (!_UpdateDescriptions.ContainsKey(lcid))
                {                  
                    lcid = iSSystemConst.DefaultLCID;  // 英語
                }

                return GetUpdateDescription(lcid);
            }
        }

        public string GetUpdateDescription(string lcid)
        {
            if (_UpdateDescriptions.ContainsKey(lcid))
            {
                return _UpdateDescriptions[lcid];
            }

            return string.Empty;
        }

        public bool IsOptionEnabled { get { return _IsOptionEnabled; } }

        public string FilePath { get { return _FilePath; } }

        #endregion
    }

    #region WindowsＯＳＴｙｐｅクラス
    // WindowsのＯＳ種別判断を汎用的に使用できるメソッドを提供する

    public class OSType
    {
        public OSType()
        { 
        
        }

        // ｉＳ製品がＷＥＳ２００９ＯＳかどうかを判定する
        // 戻り値　：　ｔｒｕｅ　WES2009  エラー発生　ｆａｌｓｅ　WindowsXP
        public bool  IsOsTypeWES2009()
        {
            bool isWes2009Type = false;
            try
            {
                // Performs the same registry check as UpdateInformation.IsOsTypeWES2009, offered
                // as a public instance method.
                int OSType;
                using (RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PELVITIA\iScanner", false))
                {
                    if (regKey == null) { return isWes2009Type; }

                    OSType = (int)regKey.GetValue("OSType"); // 存在しない場合はnull
                }
                switch (OSType)
                {
                    case 1:
                        isWes2009Type = true;
                        break;
                    case 0:
                        // Windows XP
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            return isWes2009Type;

        }

    }
    #endregion


}
