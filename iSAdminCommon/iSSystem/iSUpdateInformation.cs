/*
 * Declares the shared types of the update code: the kind of an update record, a read-only view of
 * one update or option record, the precondition fields of a package and the outcomes of an update
 * check. Callers outside the library handle records only through these interfaces.
 */
using System;
using System.Collections.Generic;

namespace iSAdminCommon.iSSystem
{
    /// <summary>
    /// 更新ファイル種別
    /// </summary>
    public enum UpdateType
    {
        Unknown,
        Security,
        Option,
    }

    /// <summary>
    /// 更新情報（1レコード）。UpdateInformation は内部クラスなので、外部からはこの型で扱う。
    /// </summary>
    public interface iSUpdateInformation
    {
        UpdateType Type { get; }

        string ApplyDate { get; }

        /// <summary>
        /// This is the only settable member of the record view. Every other member is read-only.
        /// </summary>
        DateTime ApplyDateTime { get; set; }

        string FileName { get; }

        string UpdateName { get; }

        string UpdateName_WES2009 { get; }

        Dictionary<string, string> UpdateDescriptions { get; }

        string UpdateDescription { get; }

        string GetUpdateDescription(string lcid);

        bool IsOptionEnabled { get; }

        string FilePath { get; }
    }

    /// <summary>
    /// 前提条件情報
    /// </summary>
    public interface iSPreconditionInformation
    {
        string SystemName { get; }

        string Version { get; }

        string Security { get; }

        string ModelName { get; }
    }

    /// <summary>
    /// 更新可否の判定結果
    /// </summary>
    public enum SystemUpdateCheckResult
    {
        /// <summary>
        /// Ok is the first member, so it is also the enum's default value.
        /// </summary>
        Ok,
        SystemNameError,
        AlreadyUpdatedError,
        PreconditionVersionError,
        PreconditionSecurityError,
    }
}
