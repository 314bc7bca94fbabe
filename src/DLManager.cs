/*
 * Tracks downloadable asset bundles. A text manifest of "name,version,crc" lines fills sDLList,
 * and coroutines then fetch bundles through Unity's cache with a 180-second timeout, recording a
 * status that callers poll. ResourcesOpen starts a fetch on the component made by Create and
 * stores a DLAsset in sDLAsset. Once that entry is LOADED, ResourcesDecode may swap in a bundle
 * rebuilt from its main TextAsset, ResourcesRead loads single objects, and ResourcesClose unloads
 * and forgets it. AssetLoad only checks that a listed bundle downloads and loads, then unloads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DLManager : MonoBehaviour
{
	private static string   cEXT          = ".unity3d";
	private static string   cPF           = "a";
	public static Dictionary <string, DLList>  sDLList  = new Dictionary <string, DLList>(); 
	public static Dictionary <string, DLAsset> sDLAsset = new Dictionary <string, DLAsset>(); 
	public static string    sServer       = "http://downloads.example/";
	public  static string   sDLVer        = "0.0.0"; 
	/// <summary>
	/// Holds the most recent open coroutine; each ResourcesOpen call overwrites it.
	/// </summary>
	private IEnumerator     sLoading      = null;
	private const float     cTIMEOUTMAX   = 180.0f;                         // タイムアウトは 180 秒

	/// <summary>
	/// Set by Create; ResourcesOpen dereferences it to start coroutines, so Create must run first.
	/// </summary>
	private static DLManager mThis        = null;
	public static   DLManager sThis
	{
		get { return	mThis;	}
	}

	public static DLManager Create(GameObject obj)
	{
		return mThis = obj.AddComponent<DLManager>();
	}

	/// <summary>
	/// For asset "bg01" the result is sServer followed by "bg01a.unity3d".
	/// </summary>
	public static string  MakeURL(string asset)
	{
		return	sServer + asset + cPF + cEXT;
	}

	/// <summary>
	/// Parses lines "name,version,crc", where version is decimal and crc is hex, e.g. "bg01, 3,
	/// 1A2B3C4D\r\n" gives key "bg01", ver 3, crc 0x1A2B3C4D. Tabs, spaces and CRs inside fields
	/// are dropped. Listed names are updated in place and reset to UNKNOWN; new names are added.
	/// </summary>
	public static void  MakeDLList(string txt)
	{
		int    len    = txt.Length;
		int    i      = 0;
		while(i< len)
		{
			// アセット
			System.Text.StringBuilder sb = new System.Text.StringBuilder(0, 256);
			char c;
			// The name field also skips '\n', so line breaks left before a name never join the
			// key.
			while(i < len && (c = txt[i++]) != ','){
				if (c == '\t' || c == '\r' || c == ' ' || c == '\n'){
			    }else{
				    sb.Append(c);
				}
			}
			string  key  = sb.ToString();
			// Empty name, such as trailing blank text, ends the parse.
			if (key.Length == 0){
				break;
			}

			// オブジェクトの保持
			DLList  dll;
			bool    neww;
			if (sDLList.TryGetValue(key, out dll)){
				neww = false;
				dll.stat = DLSTAT.UNKNOWN;
			}else{
				neww = true;
				dll = new DLList();
			}

			// バージョン
			sb = new System.Text.StringBuilder(0, 256);
			while(i < len && (c = txt[i++]) != ','){
				if (c == '\t' || c == '\r' || c == ' '){
			    }else{
				    sb.Append(c);
				}
			}
			// int.Parse throws on empty or non-digit text; rows parsed before it stay in sDLList.
			dll.ver = int.Parse(sb.ToString());

			// ＣＲＣ
			sb = new System.Text.StringBuilder(0, 256);
			// The CRC runs to the end of the line, or to the end of the text on a last line with
			// no newline.
			while(i < len && (c = txt[i++]) != '\n'){
				if (c == '\t' || c == '\r' || c == ' '){
			    }else{
				    sb.Append(c);
				}
			}
			dll.crc  = System.Convert.ToUInt32(sb.ToString(),16);
			
			// 新規のアセットであった場合には追加する
			if (neww){
				sDLList.Add(key, dll);		
			}
		}
	}

	// キャッシュクリア
	public static void  CleanCache()
	{
		// キャッシュをクリアしても、再 DL と CRC チェックは走らない
		Caching.CleanCache();
		
		// アセット管理も全部クリア
		sDLList.Clear();
	}
		
	// 各ゲームから WWW で独自で DL する場合
	public static IEnumerator  AssetLoad(string asset, int ver, uint crc)
	{
		// Throws KeyNotFoundException unless MakeDLList listed the asset; the version and CRC used
		// are the arguments, not the listed ones.
		DLList dll = sDLList[asset];
		dll.stat = DLSTAT.UNKNOWN;
		string url = MakeURL(asset);
		float  tout = 0;

		if (Caching.MarkAsUsed(url, ver)){
		}		
		using (WWW www = WWW.LoadFromCacheOrDownload(url, ver, crc)){
			if (www == null){
				dll.stat = DLSTAT.ERROR;
				yield break;
			}
			// Each frame checks the error, then the timeout, then adds the frame time; at 60 fps
			// the 180-second limit is about 10800 frames.
			while(!www.isDone){
				// ダウンロードエラーハンドリング
				if (!string.IsNullOrEmpty(www.error)){
					dll.stat = DLSTAT.ERROR;
					yield break;
				}
				// タイムアウトハンドリング
				if (tout >= cTIMEOUTMAX){
					dll.stat = DLSTAT.ERROR;
					yield break;
				}

				tout += Time.deltaTime;
				yield return null;
			}

			if (dll.stat != DLSTAT.ERROR){
				// アセットバンドルの読み込み成功
				if (www.assetBundle != null){
					dll.stat = DLSTAT.LOADED;
					// Unload(true) frees the bundle and anything loaded from it at once; this path
					// only confirms the download and load.
					www.assetBundle.Unload(true);
				}else{	 
					dll.stat = DLSTAT.ERROR;	// 怪しすぎる
				}
			}else{
				dll.stat = DLSTAT.ERROR;		// CRC か ロードが失敗
			}
		}
	}

    // 各ゲームへこちらから直接読み込みを依頼して、
    // ハンドルを受け取る場合
    //  その１：同期的に展開
	public static DLSTAT  ResourcesOpen(string asset)
	{
		// An asset already opened returns its entry's status, even while loading, so no second
		// download starts. OK here means the load started, not finished; poll IsOpen or
		// ResourcesRead for LOADED.
		DLAsset  dla;
		if (sDLAsset.TryGetValue(asset, out dla)){
			return dla.stat;
		}

		DLList  dll;
		if (sDLList.TryGetValue(asset, out dll) == false){
			return DLSTAT.ERROR;
		}

		sThis.sLoading = resourcesOpen(asset, dll.ver, dll.crc);
		sThis.StartCoroutine(sThis.sLoading);
		return DLSTAT.OK;
	}

	// byte → テキスト ( Dec ) 
	public static DLSTAT  ResourcesDecode(string asset)
	{
		// Works only on a LOADED entry; its stat stays LOADED, so ResourcesRead then reads from
		// the rebuilt bundle.
		DLAsset  dla;
		if (sDLAsset.TryGetValue(asset, out dla) == false){
			return DLSTAT.ERROR;
		}

		if (dla.stat != DLSTAT.LOADED){
			return dla.stat;
		}
		
		TextAsset ta = dla.asset.mainAsset as TextAsset;
		byte[]    dt = ta.bytes;
		int       len = dt.Length;
		byte[]    src = new byte[len];
		int       i;
		int       p = 0;
		// p grows by 89 per byte and only its low 8 bits survive the cast, so bytes 0, 1 and 2 are
		// XORed with 89, 178 and 11 (267 & 255).
		for (i = 0 ; i < len ; i++){
			p += 89;
			src[i] = (byte)(dt[i] ^ p);
		}

		// The old bundle is unloaded only after its bytes were copied into src.
		dla.asset.Unload(true);
		
		dla.asset = AssetBundle.CreateFromMemoryImmediate(src);
		return DLSTAT.OK;
	}
	
	// 展開されたアセットを探す
	public static DLAsset  IsOpen(string asset)
	{
		// Returns entries still loading or failed too; null only if never opened or already
		// closed.
		DLAsset dla;
		if (sDLAsset.TryGetValue(asset, out dla)){
			return dla;
		}
		return null;
	}
	
	// 個別リード
	public static DLSTAT  ResourcesRead(string asset, string file, out Object obj)
	{
		return ResourcesRead<Object>(asset, file, out obj);
	}	

	public static DLSTAT  ResourcesRead<T>(string asset, string file, out T obj) where T : Object
	{
		// obj stays null on every path that does not return OK.
		obj = null;

		DLAsset  dla;
		if (sDLAsset.TryGetValue(asset, out dla) == false){
			return DLSTAT.ERROR;
		}

		if (dla.stat != DLSTAT.LOADED){
			return dla.stat;
		}

		// Load gives null for a missing name or another type, yet OK is still returned, so callers
		// must check obj.
		obj = dla.asset.Load (file, typeof(T)) as T;;
        return DLSTAT.OK;
    }

    public static DLSTAT ResourcesClose(string asset)
    {
        DLAsset dla;
        if (sDLAsset.TryGetValue(asset, out dla) == false)
        {
            return DLSTAT.ERROR;
        }

        // An UNKNOWN entry is left in the table and the close is refused.
        if (dla.stat == DLSTAT.UNKNOWN)
        {
            return dla.stat;
        }

        if (dla.asset != null)
        {
            // Unload(false) frees the bundle but keeps objects already taken from it by
            // ResourcesRead.
            dla.asset.Unload(false);
            dla.asset = null;
        }

        // Removing the entry lets a later ResourcesOpen download the asset afresh.
        sDLAsset.Remove(asset);
        return DLSTAT.OK;
    }

    // ResourcesOpen の本体ルーチン
    private static IEnumerator resourcesOpen(string asset, int ver, uint crc)
    {
        DLAsset dla = new DLAsset();
        // Registered before the download, so repeat ResourcesOpen calls see this entry's stat.
        sDLAsset.Add(asset, dla);

        string url = MakeURL(asset);
        float tout = 0;

        using (WWW www = WWW.LoadFromCacheOrDownload(url, ver, crc))
        {
            if (www == null)
            {
                dla.stat = DLSTAT.ERROR;
                yield break;
            }
            while (!www.isDone)
            {
                // ダウンロードエラーハンドリング
                if (!string.IsNullOrEmpty(www.error))
                {
                    dla.stat = DLSTAT.ERROR;
                    yield break;
                }
                // タイムアウトハンドリング
                if (tout >= cTIMEOUTMAX)
                {
                    dla.stat = DLSTAT.ERROR;
                    yield break;
                }

                tout += Time.deltaTime;
                yield return null;
            }

            if (dla.stat != DLSTAT.ERROR)
            {
                // アセットバンドルの読み込み成功
                if (www.assetBundle != null)
                {
                    // The bundle stays loaded and owned by this entry until ResourcesClose.
                    dla.asset = www.assetBundle;
                    dla.stat = DLSTAT.LOADED;
                }
                else
                {
                    dla.stat = DLSTAT.ERROR;  // 怪しすぎる
                }
            }
        }
	}
}

/// <summary>
/// One manifest row: version and CRC handed to the cache, and the status of the last AssetLoad.
/// </summary>
public class DLList
{
	public  DLSTAT	stat;
	public  int		ver;
	public  uint	crc;
}

/// <summary>
/// Handle for an opened bundle; asset is null until a successful load and after close.
/// </summary>
public class DLAsset
{
	public  DLSTAT			 stat;              // ステータス
	public  AssetBundle		 asset;
}
