using Formula.Node;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Formula
{
    /// <summary>
    /// 文法解析DLL読み込みクラスです
    /// </summary>
    public class DllLoader
    {
        /// <summary>
        /// dllの配置パスを取得、設定します
        /// </summary>
        public string DllPath { get; set; }

        #region コレクション
        /// <summary>
        /// dllから読んだクラステーブルを取得、設定します
        /// </summary>
        public IDictionary<Type, Assembly> DllTable { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DllLoader()
        {
            // By default this is this assembly's own file path, which Load turns into its folder.
            DllPath = Assembly.GetExecutingAssembly().Location ;
            DllTable = new ConcurrentDictionary<Type, Assembly>();
        }

        /// <summary>
        /// dllを読み込みます
        /// </summary>
        public void Load()
        {
            DirectoryInfo d;

            //ディレクトリでなかったらexeファイルからディレクトリを特定して再取得
            if ( string.IsNullOrWhiteSpace( DllPath) ||  !Directory.Exists(DllPath) )
            {
                if (!File.Exists(DllPath))
                    return;

                var f = new FileInfo( DllPath);
                DllPath = f.Directory.FullName;
            }

            d = new DirectoryInfo(DllPath);
            //dllファイル全件取得
            foreach (FileInfo f in d.GetFiles("*.dll", SearchOption.TopDirectoryOnly))
            {
                // Every top-level .dll in the folder is loaded, including this library's own
                // assembly when the default path is used. A file that is not an assembly, such as
                // a native DLL, is skipped.
                Assembly a;
                try { a = Assembly.LoadFrom(f.FullName); }
                catch (BadImageFormatException) { continue; }
                // An assembly whose dependencies cannot be resolved still yields the types that loaded.
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                //dll内のクラスを走査し、INodeを実装している場合は取り込みます
                foreach (Type c in types)
                {
                    // Only public classes that implement INode are kept. If several assemblies
                    // supply the same type, the first one loaded is kept.
                    if (c != null && c.IsClass && c.IsPublic && !DllTable.ContainsKey(c))
                        if (c.GetInterface(typeof(INode).FullName) != null)
                            DllTable.Add(c, a);
                }
            }
        }
    }
}
