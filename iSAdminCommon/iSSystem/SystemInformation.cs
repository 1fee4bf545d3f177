/*
 * Reads the device's state from files under C:\admin_inf and from the scanner entries, and decides
 * whether an update package may be applied. The files it reads are the system version file, the
 * security record, and the option and update-history folders. Parsing and writing of records go
 * through UpdateInformation, and ConvertVersion and ConvertSecurityVersion turn version and
 * security names into numbers that can be compared. IsApplyUpdate and IsUpdatePrecondition get the
 * installed state from the parameterless getters and compare it with the package's files. The
 * version, security and option readers return null, an empty list or an empty record for a missing
 * file instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace iSAdminCommon.iSSystem
{
    public class SystemInformation
    {
        #region メンバ変数

        // システムバージョンファイル
        private string _versionInf = "";
        #endregion
        #region コンストラクタ

        /// <summary>
        /// Only the version file path is kept in a field. The security, option and history paths
        /// are written into the methods below, so moving the data folder means changing each of
        /// them.
        /// </summary>
        public SystemInformation()
        {
            _versionInf = @"C:\admin_inf\version.inf";
        }

        #endregion
        #region 取得メソッド

        /// <summary>
        /// Reads the installed version from the path set in the constructor, or returns null when
        /// that file is absent.
        /// </summary>
        public iSSystemVersion GetSystemVersion()
        {
            return GetSystemVersion(_versionInf);
        }

        /// <summary>
        /// The existence check is the only guard here. Any exception iSSystemVersion raises while
        /// reading the file reaches the caller.
        /// </summary>
        public iSSystemVersion GetSystemVersion(string versionFile)
        {
            if (!File.Exists(versionFile)) { return null; }

            return new iSSystemVersion(versionFile);
        }
 
        public List<ScannerInformation> GetScannerInformations()
        {
            return GetScannerInformations(true);
        }
 
        /// <summary>
        /// ADF is checked first, then FlatBed_fi5015C, so the list keeps that order. With
        /// IsAllScanner true both entries are returned whatever IsOpenKey says. With false, only
        /// those with IsOpenKey set are returned, so the list may be empty.
        /// </summary>
        public List<ScannerInformation> GetScannerInformations(bool IsAllScanner)
        {
            List<ScannerInformation> infos = new List<ScannerInformation>();

            ScannerInformation info = GetScannerInformation(iSScannerType.ADF);
            if (info.IsOpenKey || IsAllScanner)
            {
                infos.Add(info);
            }

            info = GetScannerInformation(iSScannerType.FlatBed_fi5015C);
            if (info.IsOpenKey || IsAllScanner)
            {
                infos.Add(info);
            }

            return infos;
        }

        /// <summary>
        /// Returns the scanner of the given type; its IsOpenKey tells whether its registry key exists.
        /// </summary>
        public ScannerInformation GetScannerInformation(iSScannerType type)
        {
            return new ScannerInformation(type);
        }
 
        /// <summary>
        /// Outcome of one comparison in IsApplyUpdate. Indefinite means not yet decided.
        /// OlderVersion means the installed value is equal or higher. NewVersion means the package
        /// is higher. NoneVersionUp means no comparison applies.
        /// </summary>
        private enum UpdateCheck
        {
            Indefinite = 0,
            OlderVersion,
            NewVersion,
            NoneVersionUp,
        }

        /// <summary>
        /// Collects the records of every file directly in the folder, without subfolders. With
        /// enabledCheck set, only records with IsOptionEnabled are kept. One file that fails to
        /// read or parse empties the whole result, not just that file's share.
        /// </summary>
        private List<iSUpdateInformation> GetUpdateInformations(string folder, bool enabledCheck)
        {
            List<iSUpdateInformation> infos = new List<iSUpdateInformation>();

            if (!Directory.Exists(folder)) { return infos; }

            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    foreach (iSUpdateInformation info in UpdateInformation.GetInformations(file))
                    {
                        if (!enabledCheck || info.IsOptionEnabled)
                        {
                            infos.Add(info);
                        }
                    }
                }
                catch (Exception)
                {
                    infos.Clear();
                    return infos;
                }
            }

			// ソート処理
            infos.Sort((x, y) =>
            {
                int retValue;

                // Newest ApplyDateTime comes first: when x is earlier the comparer returns 1, so x
                // moves behind y. Records whose date line was missing or unparsable keep the
                // minimum date and sink to the end.
                retValue = (x.ApplyDateTime == y.ApplyDateTime) ? 0 :
                    ((x.ApplyDateTime < y.ApplyDateTime) ? 1 : -1);
                if (retValue != 0) { return retValue; }

                // Equal dates fall back to UpdateName in reverse order, e.g. "B" before "A".
                // string.Compare here is culture-sensitive.
                return string.Compare(x.UpdateName, y.UpdateName) * -1;
            });

            return infos;
        }

        /// <summary>
        /// Sorts the list in place with the same newest-first date order as GetUpdateInformations.
        /// Only records with equal dates are put in ascending name order.
        /// </summary>
        public void AscendingNameSortUpdateInformation(List<iSUpdateInformation> updateInformations)
        {
            // ソート処理
            updateInformations.Sort((x, y) =>
            {
                int retValue;

                retValue = (x.ApplyDateTime == y.ApplyDateTime) ? 0 :
                    ((x.ApplyDateTime < y.ApplyDateTime) ? 1 : -1);
                if (retValue != 0) { return retValue; }

                return string.Compare(x.UpdateName, y.UpdateName);
            });
        }

        #endregion
        #region セキュリティ情報取得メソッド

        /// <summary>
        /// Reads the installed record from the fixed Security.inf path.
        /// </summary>
        public iSUpdateInformation GetSecurityInformation()
        {
            return GetSecurityInformation(@"c:\admin_inf\Security.inf");
        }

        /// <summary>
        /// Never returns null. For a missing or unreadable file it returns an empty Security record
        /// whose UpdateName is an empty string. IsApplyUpdate reads fields of both security records
        /// without null checks.
        /// </summary>
        public iSUpdateInformation GetSecurityInformation(string securityFile)
        {
            iSUpdateInformation info = GetCheckSecurityInformation(securityFile);

            if (info == null)
            {
                info = UpdateInformation.GetInformation(UpdateType.Security);
            }

            return info;
        }

        /// <summary>
        /// History records from every file in UpdateHistory, newest first. Only enabled records
        /// count, and GetInformations marks every Security record as enabled.
        /// </summary>
        public List<iSUpdateInformation> GetSecurityInformations()
        {
			return GetUpdateInformations(@"c:\admin_inf\UpdateHistory", true);
        }
        #endregion
        #region オプション情報取得メソッド

        public List<iSUpdateInformation> GetOptionInformations()
        {
            return GetOptionInformations(@"c:\admin_inf\Options");
        }

        /// <summary>
        /// Reads enabled records only. GetAllOptionInformations reads the same folder without that
        /// filter.
        /// </summary>
        public List<iSUpdateInformation> GetOptionInformations(string folderPath)
        {
            return GetUpdateInformations(folderPath, true);
        }

        public List<iSUpdateInformation> GetAllOptionInformations()
        {
            return GetAllOptionInformations(@"c:\admin_inf\Options");
        }

        public List<iSUpdateInformation> GetAllOptionInformations(string folderPath)
        {
            return GetUpdateInformations(folderPath, false);
        }

        /// <summary>
        /// Returns every record of Option.inf in file order, without the enabled filter or sorting.
        /// Any read or parse error yields an empty list.
        /// </summary>
        public List<iSUpdateInformation> GetOptionStatus()
        {
            List<iSUpdateInformation> infos = new List<iSUpdateInformation>();

            if (!File.Exists(@"c:\admin_inf\Option.inf")) { return infos; }

            try
            {
                infos.AddRange(UpdateInformation.GetInformations(@"c:\admin_inf\Option.inf"));
            }
            catch (Exception)
            {
                infos.Clear();
                return infos;
            }

            return infos;
        }

        /// <summary>
        /// Returns a record only when the file holds exactly one. A blank line inside the file
        /// splits it into two records and gives null. A missing file makes GetInformations throw,
        /// which also gives null.
        /// </summary>
        public iSUpdateInformation GetOptionInformation(string optionFile)
        {
            try
            {
                List<iSUpdateInformation> infos = UpdateInformation.GetInformations(optionFile);
                if (infos.Count == 1)
                {
                    return infos[0];
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes back to the file the record was read from, its FilePath.
        /// </summary>
        public bool UpdateOptionStatus(iSUpdateInformation updateInformation, DateTime updateTime)
        {
            return UpdateOptionStatus(updateInformation.FilePath, updateInformation, updateTime);
        }

        /// <summary>
        /// ApplyDateTime is set on the passed object before writing, so the caller's record changes
        /// even when the write fails. ApplyDate, the text form, keeps its old value. The file is
        /// overwritten, not appended to.
        /// </summary>
        public bool UpdateOptionStatus(string fileName, iSUpdateInformation updateInformation, DateTime updateTime)
        {
            updateInformation.ApplyDateTime = updateTime;

            return UpdateInformation.UpdateOptionStatus(fileName, updateInformation);
        }

        #endregion
        #region ヘルパー

        /// <summary>
        /// Takes the first record. GetInformations returns at least one, so index 0 exists. Any
        /// exception gives null.
        /// </summary>
        private iSUpdateInformation GetCheckSecurityInformation(string securityFile)
        {
            if (!File.Exists(securityFile)) { return null; }

            try
            {
                return UpdateInformation.GetInformations(securityFile)[0];
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
        #region その他の情報取得

        public iSRasInformation GetRasInformation()
        {
            return new iSRasInformation();
        }

        public iSPreconditionInformation GetPrecondition(string preconditionFile)
        {
            return new PreconditionInformation(preconditionFile);
        }

        /// <summary>
        /// Compares the installed version and security record with those of the package to tell
        /// whether applying it changes anything. The result is Ok when the version goes up or
        /// noVersionUpFile exists. Otherwise it is Ok when the security number goes up, and
        /// otherwise AlreadyUpdatedError. A different SystemName returns SystemNameError before
        /// that, unless noVersionUpFile exists. newVersion receives the version string the device
        /// would show afterwards.
        /// </summary>
        public SystemUpdateCheckResult IsApplyUpdate(string noVersionUpFile, string newVersionFile, string newSecurityFile, out string newVersion)
        {
            newVersion = string.Empty;

            // Neither version file's absence is checked here: GetSystemVersion gives null then,
            // while the security getters always give a record.
            iSSystemVersion currentVersion = GetSystemVersion();
            iSSystemVersion updateVersion = GetSystemVersion(newVersionFile);

            iSUpdateInformation currentSecurity = GetSecurityInformation();
            iSUpdateInformation updateSecurity = GetSecurityInformation(newSecurityFile);

            string updateSecurityName = string.Empty;

            bool isWESSecurityUpdate = false;

            // The package's security name comes from UpdateName_WES2009 on WES2009 and from
            // UpdateName otherwise. It stays empty when the chosen field is empty.
            if (UpdateInformation.IsOsTypeWES2009())
            {
                if (!string.IsNullOrEmpty(updateSecurity.UpdateName_WES2009))
                {
                    updateSecurityName = updateSecurity.UpdateName_WES2009;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(updateSecurity.UpdateName))
                {
                    updateSecurityName = updateSecurity.UpdateName;
                }
            }

            UpdateCheck versionCheck = UpdateCheck.Indefinite;
            UpdateCheck securityCheck = UpdateCheck.Indefinite;

            // Both parts start from the installed state. The branches below replace a part only
            // when the package raises it.
            iSSystemVersion newVersionInfo = currentVersion;                // 戻り値用
            iSUpdateInformation newSecurityInfo = currentSecurity;          // 戻り値用

            // The finally block fills newVersion on every exit, including the SystemNameError
            // return and an exception from ConvertVersion. It then reflects whatever was decided
            // up to that point.
            try
            {
                // When noVersionUpFile exists, system name and version are not compared at all,
                // and the version part counts as Ok.
                if (!File.Exists(noVersionUpFile))
                {
                    // バージョンアップチェックなしファイルが存在しない場合

                    // システム名チェック
                    if (currentVersion.SystemName != updateVersion.SystemName)
                    {
                        return SystemUpdateCheckResult.SystemNameError;
                    }

                    long currentVersionValue, updateVersionValue;

                    // Versions compare part by part, so "2.0" ranks above "1.10" (see ConvertVersion).
                    currentVersionValue = ConvertVersion(currentVersion.Version);
                    updateVersionValue = ConvertVersion(updateVersion.Version);

                    // バージョンチェック
                    if (currentVersionValue >= updateVersionValue)
                    {
                        // An equal version does not count as newer. Reinstalling the same version
                        // gives Ok only if security goes up.
                        versionCheck = UpdateCheck.OlderVersion;
                    }
                    else
                    {
                        newVersionInfo = updateVersion;
                        versionCheck = UpdateCheck.NewVersion;
                    }
                }
                else
                {
                    // バージョンアップなしチェックファイルが存在する場合
                    versionCheck = UpdateCheck.NoneVersionUp;
                }

                // With a package name and an installed name, the two are compared as numbers. With
                // a package name but no installed name, the package wins. With no package name,
                // the installed record is kept, or becomes null when neither side has a name.
                if (!string.IsNullOrEmpty(updateSecurityName))
                {
                    if (!string.IsNullOrEmpty(currentSecurity.UpdateName))
                    {
                        long currentSecurityValue, updateSecurityValue;

                        // The installed value is always taken from UpdateName, while the package
                        // value follows the OS choice made above.
                        currentSecurityValue = ConvertSecurityVersion(currentSecurity.UpdateName);
                        updateSecurityValue = ConvertSecurityVersion(updateSecurityName);

                        // セキュリティチェック
                        if (currentSecurityValue >= updateSecurityValue)
                        {
                            securityCheck = UpdateCheck.OlderVersion;
                        }
                        else
                        {
                            newSecurityInfo = updateSecurity;
                            securityCheck = UpdateCheck.NewVersion;
                        }
                    }
                    else
                    {
                        newSecurityInfo = updateSecurity;
                        securityCheck = UpdateCheck.NewVersion;
                    }
                }
                else if (string.IsNullOrEmpty(updateSecurityName) && !string.IsNullOrEmpty(currentSecurity.UpdateName))
                {
                    newSecurityInfo = currentSecurity;
                    securityCheck = UpdateCheck.NoneVersionUp;
                }
                else
                {
                    // A null security leaves only the system version in newVersion.
                    newSecurityInfo = null;
                    securityCheck = UpdateCheck.NoneVersionUp;
                }

                // ＷＩＮとＷＥＳとの判別
                if (UpdateInformation.IsOsTypeWES2009())
                {
                    // This is a reference comparison. It is true whenever a different object was
                    // chosen, including null when neither side has a name, and it makes
                    // GetVersionString use the WES2009 name.
                    if (newSecurityInfo != currentSecurity)
                    {
                        isWESSecurityUpdate = true;
                    }
                }
            }
            finally
            {
                newVersion = GetVersionString(newVersionInfo, newSecurityInfo, isWESSecurityUpdate);
            }

            // The version result is checked first. Security matters only when the version did not
            // go up and no noVersionUpFile exists.
            switch (versionCheck)
            {
                case UpdateCheck.NewVersion:
                case UpdateCheck.NoneVersionUp:
                    return SystemUpdateCheckResult.Ok;
                default:
                    break;
            }

            switch (securityCheck)
            {
                case UpdateCheck.NewVersion:
                    return SystemUpdateCheckResult.Ok;
                default:
                    break;
            }

            return SystemUpdateCheckResult.AlreadyUpdatedError;
        }

        /// <summary>
        /// Builds "SystemName Version", or just Version when SystemName is empty, then appends the
        /// security name after a space when there is one. For example, SystemName "X", Version
        /// "1.2" and UpdateName "S3" give "X 1.2 S3". version must not be null.
        /// </summary>
        public string GetVersionString(iSSystemVersion version, iSUpdateInformation security, bool isWESSecurityUpdate)
        {
            string versionString = string.Empty;
            if (string.IsNullOrEmpty(version.SystemName))
            {
                versionString = version.Version;
            }
            else
            {
                versionString = version.SystemName + " " + version.Version;
            }

            // セキュリティ更新名の取得
            string securityUpdateName = string.Empty;
            // The WES2009 name is used only when the OS is WES2009 and the caller says security
            // changed. In every other case UpdateName is used.
            if (UpdateInformation.IsOsTypeWES2009() && isWESSecurityUpdate)
            {
                // WES2009でセキュリティ更新した場合はWES用のセキュリティ更新名を取得
                if (security != null && !string.IsNullOrEmpty(security.UpdateName_WES2009))
                {
                    securityUpdateName = security.UpdateName_WES2009;
                }
            }
            else
            {
                // WES2009でセキュリティ更新してない場合はWINのセキュリティ更新名を取得
                if (security != null && !string.IsNullOrEmpty(security.UpdateName))
                {
                    securityUpdateName = security.UpdateName;
                }
            }

            // セキュリティ更新名のセット
            if (security != null && !string.IsNullOrEmpty(securityUpdateName))
            {
                versionString += " " + securityUpdateName;
            }

            return versionString;
        }

        /// <summary>
        /// Checks the package's precondition file against the installed state in this order: system
        /// name, minimum version, minimum security. The first failing check decides the result. A
        /// missing file, or an empty field in it, means no requirement.
        /// </summary>
        public SystemUpdateCheckResult IsUpdatePrecondition(string preconditionFile)
        {
            if (!File.Exists(preconditionFile)) { return SystemUpdateCheckResult.Ok; }

            iSPreconditionInformation precondition = GetPrecondition(preconditionFile);

            iSSystemVersion version = GetSystemVersion();

            if (!string.IsNullOrEmpty(precondition.SystemName) && (precondition.SystemName != version.SystemName))
            {
                return SystemUpdateCheckResult.SystemNameError;
            }

            if (!string.IsNullOrEmpty(precondition.Version))
            {
                long preconditionVersion, currentVersion;
                preconditionVersion = ConvertVersion(precondition.Version);
                currentVersion = ConvertVersion(version.Version);

                // The installed version must be at least the required one, compared part by part.
                if (preconditionVersion > currentVersion)
                {
                    return SystemUpdateCheckResult.PreconditionVersionError;
                }
            }

            if (!string.IsNullOrEmpty(precondition.Security))
            {
                // Any security requirement fails when the installed Security.inf is missing or
                // unreadable. An equal value passes.
                iSUpdateInformation security = GetCheckSecurityInformation(@"c:\admin_inf\Security.inf");
                if (security == null)
                {
                    return SystemUpdateCheckResult.PreconditionSecurityError;
                }

                long preconditionSecurity, currentSecurity;
                preconditionSecurity = ConvertSecurityVersion(precondition.Security);
                currentSecurity = ConvertSecurityVersion(security.UpdateName);

                if (preconditionSecurity > currentSecurity)
                {
                    return SystemUpdateCheckResult.PreconditionSecurityError;
                }
            }

            return SystemUpdateCheckResult.Ok;
        }

        public long ConvertVersion(string version)
        {
            // Each of the first four "."-separated parts takes four digits, e.g. "1.10" becomes
            // 1001000000000 and "2.0" 2000000000000. Non-digit characters throw FormatException.
            string[] parts = version.Split('.');
            long value = 0;
            for (int i = 0; i < 4; i++)
            {
                value = value * 10000 + (i < parts.Length ? long.Parse(parts[i]) : 0);
            }
            return value;
        }

        public long ConvertSecurityVersion(string version)
        {
            // Removes every "S" and "-" and reads the rest as one number, e.g. "S10-02" gives
            // 1002. An empty result or any other character throws FormatException.
            return long.Parse(version.Replace("S", "").Replace(@"-", ""));
        }
        #endregion
    }
}
