/*
 * Exposes the current UI culture's LCID as a decimal string, formatted with the invariant culture
 * so its digits never vary by locale.
 */
using System.Globalization;

namespace AdminClassLibrary
{
    /// <summary>
    /// 多言語情報
    /// </summary>
    public class XML
    {
        /// <summary>
        /// 現在のUIカルチャのLCID（10進文字列、例: "1033"）
        /// </summary>
        public string CurrentLCID
        {
            get { return CultureInfo.CurrentUICulture.LCID.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
