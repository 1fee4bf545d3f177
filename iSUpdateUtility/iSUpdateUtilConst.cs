/*
 * Holds fixed paths, file names and MoveFileEx settings for the update utility. Most paths are
 * built at compile time from ExtractUpdateModuleFolder, the folder the update package is unpacked
 * into, whose C and D subfolders mirror the device's drives. System, security and option updates
 * each get their own folder with an inf command folder, data folders per drive and a backup
 * folder. WES2009 variants sit beside the default LastCommand and SecurityUpdate paths. The class
 * also declares MoveFileEx from Kernel32 along with its flag values.
 */
using System;
using System.Runtime.InteropServices;

namespace iSUpdateUtility
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to the assembly. It holds only
    /// constants and a static extern method, so it needs no instance.
    /// </summary>
    class iSUpdateUtilConst
    {
        #region 更新情報関連
        #region 更新メインフォルダ

        // 00.一時解凍用フォルダ
        //
        public const string ExtractUpdateModuleFolder = @"D:\aries_admin\Update\Files";

        // 01.バージョンアップ無効ファイル
        //    アプリケーションのバージョン更新を抑止する為のファイル
        //    ＩＳＧＫＳ更新の場合で、装置側の通信ソフトのバージョン更新を行わない場合にファイルを格納する
        //    Sub_ReplaceUpdates関数内で中身は不要なファイルを格納する
        //
        public const string FileNameNoVersionUp = "NoVersionUp";

        //  Version.inf           バージョン情報
        //  Security.inf          セキュリティ更新情報
        //
        public const string FileNameVersion = "Version.inf";
        /// <summary>
        /// The same names appear in the fixed C:\admin_inf paths that SystemInformation reads.
        /// UpdateVersionInfFile and UpdateSecurityInfPath place them under the package's
        /// C\admin_inf, the same layout one level down. Windows paths ignore case, so Version.inf
        /// and version.inf name the same file.
        /// </summary>
        public const string FileNameSecurity = "Security.inf";

        // コマンドファイルの拡張子
        //
        public const string CommandFileSearchPattern = "*.txt";    

        // 最終コマンドファイル
        //
        public const string FileNameLastCommand = "LastCommand.txt";

        // 証明書ファイル取り込みコマンド
        public const string FileNameAdminCerEXE = "AdminCertificate.exe";

        #endregion
        #region コマンド関係フォルダ
        /// <summary>
        /// This is a folder name only; no path in this class is built from it.
        /// </summary>
        public const string FileNameLastCommandDirName = "last";
        #endregion

        #region ファイル格納フォルダ情報

        // 証明書ファイル配置用のＣドライブアプリフォルダ
        //
        public const string SourceAdminCerEXEFilePath = ExtractUpdateModuleFolder + @"\C\Aries\" + FileNameAdminCerEXE;

        // ＲＡＳ接続コマンド
        public const string FileNameiSAgentRasCmd = "iSAgentCmd.exe";

        // ＲＡＳ接続コマンド配置用のＣドライブアプリフォルダ
        //
        public const string SourceiSAgentRasCmdFilePath = ExtractUpdateModuleFolder + @"\C\Aries\" + FileNameiSAgentRasCmd;

        // 装置アプリケーション パス
        public const string CommandUpdateFilePath = @"C:\Aries";
        // バージョンアップ抑止フラグファイル
        //   中身は不要なファイル(FileNameNoVersionUp)
        public const string UpdateNoVersionUpFile = ExtractUpdateModuleFolder + @"\" + FileNameNoVersionUp;
        // バージョン情報のファイル
        public const string UpdateVersionInfFile = ExtractUpdateModuleFolder + @"\C\admin_inf\" + FileNameVersion;
        // 装置のCドライブフォルダ
        public const string UpdateCDriveFolder = ExtractUpdateModuleFolder + @"\C";
        // 装置のCドライブのバックアップフォルダ
        public const string UpdateCDriveSaveFolder = ExtractUpdateModuleFolder + @"\Save_C";
        // 装置のDドライブフォルダ
        public const string UpdateDDriveFolder = ExtractUpdateModuleFolder + @"\D";
        // 装置のDドライブのバックアップフォルダ
        public const string UpdateDDriveSaveFolder = ExtractUpdateModuleFolder + @"\Save_D";
        
        // システム更新で使用するファイルを格納するフォルダ
        public const string UpdateSystemCommondFolder = ExtractUpdateModuleFolder + @"\SystemUpdate";
        // システム更新 バージョン情報のバックアップフォルダ
        public const string UpdateVerionInfBackupPath = ExtractUpdateModuleFolder + @"\SystemUpdate\backup";
        // システム更新 コマンド格納フォルダ
        public const string UpdateSystemCommandPath = ExtractUpdateModuleFolder + @"\SystemUpdate\inf";
        // システム更新 装置のCドライブに関するデータを格納するフォルダ
        public const string UpdateSystemDataCDriveFolder = ExtractUpdateModuleFolder + @"\SystemUpdate\data\C";
        // システム更新 装置のDドライブに関するデータを格納するフォルダ
        public const string UpdateSystemDataDDriveFolder = ExtractUpdateModuleFolder + @"\SystemUpdate\data\D";

        // セキュリティ更新 装置のSecurity情報
        public const string UpdateSecurityInfPath = ExtractUpdateModuleFolder + @"\C\admin_inf\" + FileNameSecurity;
        // セキュリティ更新 最終コマンド
        public const string UpdateLastCommandPath = ExtractUpdateModuleFolder + @"\" + FileNameLastCommand;
        // セキュリティ更新 最終コマンド for WES(FileNameLastCommand replace LastCommand_WES.txt)
        public const string UpdateLastCommandPath_WES2009 = ExtractUpdateModuleFolder + @"\LastCommand_WES.txt";
        // セキュリティ更新で使用するファイルを格納するフォルダ
        public const string UpdateSecurityCommondFolder = ExtractUpdateModuleFolder + @"\SecurityUpdate";
        // セキュリティ更新で使用するファイルを格納するフォルダ for WES
        public const string UpdateSecurityCommondFolder_WES2009 = ExtractUpdateModuleFolder + @"\SecurityUpdate_WES";
        // セキュリティ更新 Security情報のバックアップフォルダ
        public const string UpdateSecurityInfBackupPath = ExtractUpdateModuleFolder + @"\SecurityUpdate\backup";
        // セキュリティ更新 コマンド格納フォルダ
        public const string UpdateSecurityCommandPath = ExtractUpdateModuleFolder + @"\SecurityUpdate\inf";
        // セキュリティ更新 装置のCドライブに関するデータを格納するフォルダ
        public const string UpdateSecurityDataCDriveFolder = ExtractUpdateModuleFolder + @"\SecurityUpdate\data\C";
        // セキュリティ更新 装置のDドライブに関するデータを格納するフォルダ
        public const string UpdateSecurityDataDDriveFolder = ExtractUpdateModuleFolder + @"\SecurityUpdate\data\D";
        // 現在のセキュリティ情報パス（データベース読み込み用のパスです）
        public const string CurrentSecurityInfPath = @"C:\Admin_inf\Security.inf";

        // オプション更新 装置のオプション情報のパス（オプション情報格納フォルダ）
        public const string UpdateOptionsPath = ExtractUpdateModuleFolder + @"\C\admin_inf\Options";
        // オプション更新 装置のオプション入り専用ファイルバックアップフォルダ
        public const string OptionBackupPath = ExtractUpdateModuleFolder + @"\OptionUpdate\Files";
        // オプション更新で使用するファイルを格納するフォルダ
        public const string UpdateOptionCommondFolder = ExtractUpdateModuleFolder + @"\OptionUpdate";
        // オプション更新 証明書ファイル入りシステム更新用のデータ格納フォルダ
        public const string UpdateOptionPreSystemUpdate_Folder = ExtractUpdateModuleFolder + @"\OptionUpdate\PreSystemUpdateData";
        // オプション更新 証明書ファイル入りシステム更新用のデータ格納フォルダ
        public const string UpdateOptionPreSystemUpdate_SystemUpdateFolder = UpdateOptionPreSystemUpdate_Folder + @"\SystemUpdate";
        // オプション更新 証明書ファイル入りVersion情報(再配置用)
        public const string UpdateOptionPreSystemUpdate_Version_inf = UpdateOptionPreSystemUpdate_Folder + @"\C\admin_inf\Version.inf";
        // オプション更新 証明書ファイル入り復号Version情報(再配置用)
        public const string UpdateOptionPreSystemUpdate_DecryptVersion_inf = UpdateOptionPreSystemUpdate_Folder + @"\C\admin_inf\DecryptVersion.inf";
        // オプション更新 証明書ファイル入り暗化キー
        public const string UpdateOptionSecretKey = "Password";
        // オプション更新 証明書ファイル入りSecurity情報(再配置用)
        public const string UpdateOptionPreSystemUpdate_Security_inf = UpdateOptionPreSystemUpdate_Folder + @"\C\admin_inf\Security.inf";
        // オプション更新 証明書ファイル入り最終コマンド(再配置用)
        public const string UpdateOptionPreSystemUpdate_LastCommand_txt = UpdateOptionPreSystemUpdate_Folder + @"\LastCommand.txt";
        // オプション更新 証明書ファイル入り最終コマンド for WES(再配置用)
        public const string UpdateOptionPreSystemUpdate_LastCommand_WES_txt = UpdateOptionPreSystemUpdate_Folder + @"\LastCommand_WES.txt";
        // オプション更新 証明書ファイル入りセキュリティ更新のデータ格納フォルダ
        public const string UpdateOptionPreSystemUpdate_SecurityUpdateFolder = UpdateOptionPreSystemUpdate_Folder + @"\SecurityUpdate";
        // オプション更新 証明書ファイル入りセキュリティ更新のデータ格納フォルダ for WES
        public const string UpdateOptionPreSystemUpdate_SecurityUpdateFolder_WES2009 = UpdateOptionPreSystemUpdate_Folder + @"\SecurityUpdate_WES";
        // オプション更新 コマンドフォルダ
        public const string UpdateOptionCommandPath = UpdateOptionCommondFolder + @"\inf";
        // オプション更新 装置のCドライブに関するデータを格納するフォルダ
        public const string UpdateOptionDataCDriveFolder = UpdateOptionCommondFolder + @"\data\C";
        // オプション更新 装置のDドライブに関するデータを格納するフォルダ
        public const string UpdateOptionDataDDriveFolder = UpdateOptionCommondFolder + @"\data\D";

        #endregion
        #endregion
        #region その他

        // 装置ログファイルパス
        public const string SystemLogFilePath = @"D:\Aries\System\System.log";

        /// <summary>
        /// ファイルまたはディレクトリの移動方法を指定できる
        /// </summary>
        public const int MOVEFILE_REPLACE_EXISTING = 0x1;       // 既存のファイルと置き換えることを許可する
        /// <summary>
        /// ExtractUpdateModuleFolder is on D: while CommandUpdateFilePath is on C:, so a move
        /// between them crosses volumes. MoveFileEx does that, as a copy and delete, only with this
        /// flag.
        /// </summary>
        public const int MOVEFILE_COPY_ALLOWED = 0x2;           // ファイルをまたがった移動(コピー)を許可する
        /// <summary>
        /// The move is recorded and carried out at the next system start, which lets a file that is
        /// in use now be replaced.
        /// </summary>
        public const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;     // Windows起動時に移動させる
        /// <summary>
        /// The call does not return until the move is written to disk, including the copy made for
        /// a cross-volume move.
        /// </summary>
        public const int MOVEFILE_WRITE_THROUGH = 0x8;          // 実際に移動してファイル操作テーブルにフラッシュバッファを書き込む


        /// <summary>
        /// Flags may be combined with |, e.g. MOVEFILE_REPLACE_EXISTING | MOVEFILE_COPY_ALLOWED
        /// gives 0x3. With no CharSet given, the strings are marshalled as ANSI and the ANSI entry
        /// point is bound. The return is false when the move fails.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "MoveFileEx")]
        public static extern bool MoveFileEx(string oldfile, string newfile, int num);
        #endregion
    }
}
