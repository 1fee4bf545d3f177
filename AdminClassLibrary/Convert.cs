using System.Globalization;

namespace AdminClassLibrary
{
    /// <summary>
    /// 文字列変換
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// Upper case that does not depend on the current culture, so key words such as "ON"
        /// compare the same on every locale.
        /// </summary>
        public string ToUpper(string value)
        {
            return value.ToUpper(CultureInfo.InvariantCulture);
        }
    }
}
