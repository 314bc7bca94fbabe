/*
 * Stores HTTP header values by name, with several values allowed per name and names matched
 * without regard to case. Every lookup goes through GetAll, which scans the keys and, when nothing
 * matches, inserts and returns an empty list under the given name. So Add and Set can write
 * straight into the returned list, while Get or Contains on an unknown name leaves an empty entry
 * that Keys will list. Write emits one ASCII "Name: value" line per stored value, so a name with
 * an empty list writes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;

namespace HTTP
{
    // HTTP Header関係のIO処理
    public class Headers
    {
        /// <summary>
        /// Each key keeps the casing it had when first used, and its values stay in the order they
        /// were added.
        /// </summary>
        private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();

        public Headers()
        {
        }

        // 値の追加
        public void Add(string name,string value)
        {
            // Appends rather than replaces, so a repeated header is later written once per value.
            GetAll(name).Add(value);
        }

        // 特定の名称に指定したヘッダーを読み込む
        public string Get(string name)
        {
            var l = GetAll (name);
            // A missing name yields string.Empty, and only the first of several values is
            // returned.
            if( l.Count == 0 )
            {
                return string.Empty;
            }
            return l [0];
        }

        public bool Contains(string name)
        {
            var l = GetAll(name);

            if( l.Count == 0 )
            {
                return false;
            }
            return true;
        }

        // 指定したヘッダーの全データを読み込む
        public List<string> GetAll(string name)
        {
            // Linear case-insensitive scan, e.g. "content-type" finds the entry stored as
            // "Content-Type".
            foreach( string key in headers.Keys )
            {
                if (string.Compare (name, key, true) == 0)
                {
                    return headers [key];
                }
            }

            // The new list is stored before it is returned, so values added to it by the caller
            // are kept.
            List<string> newList = new List<string> ();
            headers.Add (name,newList);
            return newList;
        }

        // 特定の名称にデータをセットする
        public void Set(string name,string value)
        {
            List<string> listData = GetAll (name);

            // Clearing the shared list instead of replacing it leaves exactly one value under the
            // existing key casing.
            listData.Clear ();
            listData.Add (value);
        }

        // データを削除する
        public void Pop(string name)
        {
            // Removes the whole entry with all its values; an unknown name does nothing and
            // creates no entry.
            string match = headers.Keys.FirstOrDefault(k => string.Compare(name, k, true) == 0);
            if( match != null )
            {
                headers.Remove (match);
            }
        }

        public void Write(BinaryWriter stream)
        {
            foreach( string key in headers.Keys )
            {
                List<string> values = headers [key];
                foreach (string value in values)
                {
                    // Bytes are written raw with no length prefix; ASCII turns any non-ASCII
                    // character into '?'.
                    stream.Write (Encoding.ASCII.GetBytes (key + ": " + value));
                    stream.Write (Request.EOL);
                }
            }
        }

        // 名称の一覧を取得
        public List<string> Keys
        {
            get
            {
                // Returns a copy, so callers may change the headers while walking this list.
                return headers.Keys.ToList<string>();
            }
        }

        // 削除する
        public void Clear()
        {
            this.headers.Clear ();
        }
    }
}
