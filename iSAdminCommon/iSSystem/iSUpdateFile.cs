/*
 * Reads key=value text files that describe an installed system and exposes the parsed values as
 * read-only strings, next to a shared set of constants for file paths, key names, separators and
 * formats. iSSystemVersion reads a Shift_JIS file line by line in its constructor, splitting on
 * '=' and keeping the VERSION, SYSTEM_NAME, DATE and UPDATE values. Its UpdateDateTime property
 * turns the UPDATE text into a nullable DateTime. PreconditionInformation first checks that its
 * file exists, then does the same for a UTF-8 file with SYSTEM_NAME, VERSION, SECURITY and
 * MODEL_NAME. Both classes read their file once during construction and keep no file handle
 * afterwards. Both take their key and separator strings from iSSystemConst, so changing a constant
 * changes what both parsers recognise.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace iSAdminCommon.iSSystem
{
    /// <summary>
    /// iSシステムバージョンクラス
    /// </summary>
    public class iSSystemVersion
    {
        /// <summary>
        /// システム名称
        /// </summary>
        string _SystemName = string.Empty;

        /// <summary>
        /// バージョン
        /// </summary>
        string _Version = string.Empty;

        /// <summary>
        /// 作成日
        /// </summary>
        string _Date = string.Empty;

        /// <summary>
        /// 更新日
        /// </summary>
        string _Update = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="versionFile"></param>
        public iSSystemVersion(string versionFile)
        {
            // The reader is disposed when the block ends. There is no existence check here, so a
            // missing or unreadable path surfaces as the exception StreamReader raises, and no
            // object is built.
            using (StreamReader sr = new System.IO.StreamReader(versionFile, Encoding.GetEncoding("Shift_JIS")))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Splitting happens at every '=' and only index 1 is used, so "VERSION=1.0=b"
                    // stores "1.0". Keys and values are not trimmed, so "VERSION = 1.0" matches no
                    // case below.
                    string[] splitLine = line.Split(iSSystemConst.ItemSepareterEquals);

                    // Keys compare case-sensitively. A repeated key overwrites the earlier value,
                    // so the last occurrence in the file wins. Lines with any other key fall to
                    // the default branch and are ignored.
                    switch (splitLine[0])
                    {
                        case iSSystemConst.VersionIdentifier:         // VERSION
                            this._Version = splitLine[1];
                            break;
                        case iSSystemConst.SystemNameIdentifier:      // SYSTEM_NAME
                            // The system name is capped at 10 characters, so "ABCDEFGHIJKL"
                            // becomes "ABCDEFGHIJ". A value of 10 characters or fewer is kept
                            // whole.
                            if (splitLine[1].Length >= 10)
                            {
                                this._SystemName = splitLine[1].Substring(0, 10);
                            }
                            else
                            {
                                this._SystemName = splitLine[1];
                            }
                            break;
                        case iSSystemConst.DateIdentifier:            // DATE
                            this._Date = splitLine[1];
                            break;
                        case iSSystemConst.UpdateIdentifier:          // UPDATE
                            this._Update = splitLine[1];
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// システム名称
        /// </summary>
        public string SystemName
        {
            get { return this._SystemName; }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public string Version
        {
            get { return this._Version; }
        }

        /// <summary>
        /// 作成日
        /// </summary>
        public string Date
        {
            get { return this._Date; }
        }

        /// <summary>
        /// 更新日
        /// </summary>
        public string Update
        {
            // Returns the raw UPDATE text unparsed, while UpdateDateTime gives the parsed form.
            get { return this._Update; }
        }

        /// <summary>
        /// Parses the raw UPDATE text and returns null when it is absent or does not fit the
        /// expected shape. Callers therefore can't tell a missing value from a malformed one.
        /// </summary>
        public DateTime? UpdateDateTime
        {
            get
            {
                // Empty covers both a file with no UPDATE line and a line "UPDATE=" with nothing
                // after it. Returning early here avoids going through the exception path.
                if (string.IsNullOrEmpty(this._Update)) return null;

                // MM and dd each require two digits, so a month written without a leading zero
                // fails and yields null. The invariant culture makes '/' a literal slash, whatever
                // the machine's regional settings are.
                try
                {
                    // 形式：mm/dd/yyyy
                    return DateTime.ParseExact(this._Update, "MM/dd/yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
                }
                catch
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// iSシステムで使用する定数
    /// </summary>
    public class iSSystemConst
    {
        /// <summary>
        /// インフォメーションファイル
        /// </summary>
        public const string VersionInfFile = @"C:\admin_inf\version.inf";

        /// <summary>
        /// 履歴情報フォルダ名
        /// </summary>
        public const string SecurityInformationFolder = @"c:\admin_inf\UpdateHistory";

        /// <summary>
        /// ＲＡＳ情報ファイル名
        /// </summary>
        public const string RasFile = @"C:\admin_inf\ras_information.inf";

        public const string OptionInformationFolder = @"c:\admin_inf\Options";
        public const string OptionInformationFile = @"c:\admin_inf\Option.inf";
        public const string SecurityInformationFile = @"c:\admin_inf\Security.inf";

        /// <summary>
        /// バージョン
        /// </summary>
        public const string VersionIdentifier = "VERSION";     // バージョン

        /// <summary>
        /// システム名称
        /// </summary>
        public const string SystemNameIdentifier = "SYSTEM_NAME";     // システム名称

        /// <summary>
        /// 作成日
        /// </summary>
        public const string DateIdentifier = "DATE";     // 適用(作成)日

        /// <summary>
        /// 更新日
        /// </summary>
        public const string UpdateIdentifier = "UPDATE";     // 更新日

        /// <summary>
        /// 履歴情報
        /// </summary>
        public const string SecurityIdentifier = "SECURITY";

        /// <summary>
        /// モデル種別
        /// </summary>
        public const string ModelNameIdentifier = "MODEL_NAME";     // モデル種別

        /// <summary>
        /// 時刻区切り文字
        /// </summary>
        public const char RasTimeSeparater = '.';     // 時刻の区切り文字

        /// <summary>
        /// 総時間文字
        /// </summary>
        public const string TotalRunningTimeIdentifier = "TOTAL_RUNNING_TIME";

        /// <summary>
        /// ディスク稼動時間文字
        /// </summary>
        public const string DiskRunningTimeIdentifier = "DISK_RUNNING_TIME";

        /// <summary>
        /// LCD稼動時間文字
        /// </summary>
        public const string LCDRunningTimeIdentifier = "LCD_RUNNING_TIME";

        /// <summary>
        /// =
        /// </summary>
        public const char ItemSepareterEquals = '=';     // 項目の区切り文字

        /// <summary>
        /// :
        /// </summary>
        public const char ItemSepareterColon = ':';     // 項目の区切り文字

        /// <summary>
        /// ファイル名
        /// </summary>
        public const string FileNameIdentifier = "File_Name";

        /// <summary>
        /// 更新ファイル種別
        /// </summary>
        public const string TypeIdentifier = "Type";

        /// <summary>
        /// オプション
        /// </summary>
        public const string OptionIdentifier = "Option";

        /// <summary>
        /// オプションあり
        /// </summary>
        public const string OptionEnabled = "ON";

        /// <summary>
        /// オプションなし
        /// </summary>
        public const string OptionDisabled = "OFF";

        /// <summary>
        /// 更新内容名
        /// </summary>
        public const string UpdateNameIdentifier = "Update_Name";

        /// <summary>
        /// 更新内容名
        /// </summary>
        public const string UpdataNameIdentifier = "Updata_Name";

        /// <summary>
        /// 更新内容名
        /// </summary>
        public const string UpdateNameIdentifierWES2009 = "Update_Name_WES2009";

        /// <summary>
        /// Keyname for iScanner
        /// </summary>
        public const string KeyNameiScanner = @"Software\PELVITIA\iScanner";

        /// <summary>
        /// value name for OS Type
        /// </summary>
        public const string KeyValueNameOsType = @"OSType";

        /// <summary>
        /// 説明
        /// </summary>
        public const string UpdateDescriptionIdentifier = "Update_Description";

        /// <summary>
        /// 適用日時
        /// </summary>
        public const string UpdateDateTimeIdentifier = "Update_DateTime";

        /// <summary>
        /// 適用日時の書式
        /// </summary>
        public const string ApplyDateFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// 既定のLCID
        /// </summary>
        public const string DefaultLCID = "1033";
    }

    /// <summary>
    /// 前提条件情報クラス
    /// ソフトウェアアップデート・フィールドリプレース・ファームウェア更新ツールで作成された前提条件ファイルを取得するクラス。
    /// </summary>
    class PreconditionInformation
        : iSPreconditionInformation
    {
        /// <summary>
        /// システム名称
        /// </summary>
        string _SystemName;

        /// <summary>
        /// バージョン
        /// </summary>
        string _Version;

        /// <summary>
        /// 履歴情報
        /// </summary>
        string _Security;

        /// <summary>
        /// モデル種別
        /// </summary>
        string _ModelName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="preconditionFile"></param>
        public PreconditionInformation(string preconditionFile)
        {
            // The check runs before the file is opened, so a missing file raises ArgumentException
            // rather than the FileNotFoundException the reader would throw.
            if (!File.Exists(preconditionFile)) throw new ArgumentException("Precondition File is not found.");

            // This file is read as UTF-8, unlike the Shift_JIS version file. This StreamReader
            // overload also detects a byte-order mark at the start of the file.
            using (StreamReader sr = new System.IO.StreamReader(preconditionFile, Encoding.UTF8))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] splitLine = line.Split(iSSystemConst.ItemSepareterEquals);

                    // The splitting and last-one-wins rules match iSSystemVersion. Here, though,
                    // SYSTEM_NAME is stored untruncated, and a key that never appears leaves its
                    // field null rather than empty, because these fields have no initialiser.
                    switch (splitLine[0])
                    {
                        case iSSystemConst.SystemNameIdentifier:  // SYSTEM_NAME
                            this._SystemName = splitLine[1];
                            break;
                        case iSSystemConst.VersionIdentifier:     // VERSION
                            this._Version = splitLine[1];
                            break;
                        case iSSystemConst.SecurityIdentifier:    // SECURITY
                            this._Security = splitLine[1];
                            break;
                        case iSSystemConst.ModelNameIdentifier:   // MODEL_NAME
                            this._ModelName = splitLine[1];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// システム名称
        /// </summary>
        public string SystemName
        {
            get { return this._SystemName; }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public string Version
        {
            get { return this._Version; }
        }

        /// <summary>
        /// 履歴情報
        /// </summary>
        public string Security 
        {
            get { return this._Security; }
        }

        /// <summary>
        /// モデル種別
        /// </summary>
        public string ModelName
        {
            get { return this._ModelName; }
        }
    }

}
