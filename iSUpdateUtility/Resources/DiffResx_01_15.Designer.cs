namespace iSUpdateUtility.Resources {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DiffResx_01_15 
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DiffResx_01_15() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iSUpdateUtility.Resources.DiffResx_01_15", typeof(DiffResx_01_15).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべてについて、現在のスレッドの CurrentUICulture プロパティをオーバーライドします
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   メッセージ ID - 01000022 のメッセージコードを検索します。
        /// </summary>
        internal static string IDS_CONST_SYSMSG_01000022_CODE {
            get {
                return ResourceManager.GetString("IDS_CONST_SYSMSG_01000022_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ ID - 01000022 の取扱説明書番号を検索します。
        /// </summary>
        internal static string IDS_CONST_SYSMSG_01000022_KS0034 {
            get {
                return ResourceManager.GetString("IDS_CONST_SYSMSG_01000022_KS0034", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ ID - KS0031 の取扱説明書番号を検索します。
        /// </summary>
        internal static string IDS_CONST_SYSMSG_KS0031 {
            get {
                return ResourceManager.GetString("IDS_CONST_SYSMSG_KS0031", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ ID - KS0032 の取扱説明書番号を検索します。
        /// </summary>
        internal static string IDS_CONST_SYSMSG_KS0032 {
            get {
                return ResourceManager.GetString("IDS_CONST_SYSMSG_KS0032", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ ID - KS0033 の取扱説明書番号を検索します。
        /// </summary>
        internal static string IDS_CONST_SYSMSG_KS0033 {
            get {
                return ResourceManager.GetString("IDS_CONST_SYSMSG_KS0033", resourceCulture);
            }
        }
    }
}
