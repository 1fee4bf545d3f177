/*
 * Defines three log severity kinds: Information, Error and Warning.
 */
namespace iSUpdateUtility
{
    /// <summary>
    /// 列挙型
    /// </summary>
    public enum SysLogType
    {
        Information,
        Error,
        Warning
    }
}
