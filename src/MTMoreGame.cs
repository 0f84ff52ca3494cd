/*
 * Fetches a manifest of other games to promote, caches each game's GIF on disk and shows a
 * randomly chosen ready entry in a view. Fetch starts the chain: LoadManifest parses the entries,
 * then Verifyfile checks any existing local GIFs against their MD5 hashes, then OnLoadGif
 * downloads each remaining GIF one at a time. Each step starts the next from its own completion,
 * and all steps share mMoreGameList and the retry delay. Show and CanShow read the Completed flags
 * that this chain sets, so entries become showable one by one as they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.IO;



public class MTMoreGame : MonoBehaviour
{
    static MTMoreGame sInstance;

    /// <summary>
    /// Starts at none, and Fetch only acts in that state, so a second Fetch call is ignored while
    /// the chain runs or after it ends.
    /// </summary>
    MoreGameState mCurrentState;

    public static MTMoreGame Instance
    {
        get
        {
            if (sInstance == null)
            {
                // The component is created on first access on a new hidden-from-save object that
                // survives scene loads, so the whole download chain keeps running across scenes.
                sInstance = new GameObject("__mt_moregame__").AddComponent<MTMoreGame>();
                sInstance.gameObject.hideFlags = HideFlags.DontSave;
                DontDestroyOnLoad(sInstance.gameObject);
            }
            return sInstance;
        }
    }

    /// <summary>
    /// 存放地方
    /// </summary>
    public string MoreGamePath
    {
        get
        {
            // The folder is created on every access if it is missing, and the result ends with a
            // slash so a file name can be appended directly.
            string mMoreGamePath = Application.persistentDataPath + "/MTMoreGame";
            if (!Directory.Exists(mMoreGamePath))
            {
                Directory.CreateDirectory(mMoreGamePath);
            }
            return mMoreGamePath + "/";
        }
    }

    /// <summary>
    /// 获取moregame 列表
    /// </summary>
    /// <param name="gameID">游戏唯一ID</param>
    public void Fetch(string gameID,string host = "https://moregame.example/MTMoreGame")
    {
        if (mCurrentState == MoreGameState.none)
        {
            mCurrentState = MoreGameState.fetching;
            mSystemLanguage = Application.systemLanguage.ToString().ToLower();
            // Any Chinese variant collapses to one suffix; for example ChineseSimplified
            // lowercases to "chinesesimplified", contains "chinese", and becomes "chinese".
            if (mSystemLanguage.Contains(SystemLanguage.Chinese.ToString().ToLower()))
            {
                mSystemLanguage = SystemLanguage.Chinese.ToString().ToLower();
            }
           
            
            // The dash makes the suffix ready to append to a key, giving for example
            // "name-chinese".
            mSystemLanguage = "-"+mSystemLanguage;
            mGameID = gameID;
            // A trailing slash is added so that "manifest.json" and the game folders can be
            // appended to mHost directly.
            if (host[host.Length-1] !='/')
            {
                host += "/";
            }
            mHost = host;
            OnLoadManifest();
        }
    }

    enum  MoreGameState
    {
        none,
        fetching,
        fetchsucceed,
        fetchfailed,
    }

    /// <summary>
    /// 可以启动moregame
    /// </summary>
    /// <returns></returns>
    public bool CanShow()
    {
        bool ret = false;
        foreach (var item in mMoreGameList)
        {
            if (item.Completed)
            {
                ret = true;
                break;
            }
        }
        // This is false while a view is still alive, because that view sets LastMoreGameView in
        // Awake and clears it in OnDestroy.
        return !MTMoreGameView.LastMoreGameView && ret;
    }

    /// <summary>
    /// 启动预置
    /// </summary>
    public MTMoreGameView Show(string prefabPath, Transform parent)
    {
        MTMoreGameView rm = null;
        if (CanShow())
        {
            rm = MTUtils.Instantiate(prefabPath, parent).AddComponent<MTMoreGameView>();

            List<MoreGameInfo> readys = new List<MoreGameInfo>();
            foreach (var item in mMoreGameList)
            {
                if (item.Completed)
                {
                    readys.Add(item);
                }
            }
            
            // CanShow guarantees at least one ready entry, and the exclusive upper bound gives an
            // index from 0 to Count-1.
            MoreGameInfo mgi = readys[UnityEngine.Random.Range(0, readys.Count)];
            rm.SetInformation(mgi.GifLocalPath, mgi.Name, mgi.Title, mgi.ButtonText, mgi.URL);
        }
        return rm;
    }

    public MTMoreGameView Show(Transform parent)
    {
        return Show("Prefabs/MoreGameTemplate", parent);
    }


    public void Hide()
    {
        if (MTMoreGameView.LastMoreGameView)
        {
            Destroy(MTMoreGameView.LastMoreGameView.gameObject);
        }
       
    }

    List<MoreGameInfo> mMoreGameList = new List<MoreGameInfo>();
    /// <summary>
    /// This delay is shared by the manifest and GIF retries and doubles after each failure: 8s,
    /// then 16s, then 32s.
    /// </summary>
    int mNextReloadTime = 8;//起始重试延时8s
    string mGameID="";
    private string mHost="";
    string mSystemLanguage = "";

    //获取相应语言的字段
    string getLocationString(JsonData jd,string key)
    {
        // For key "name" with suffix "-english", this tries "name-english", then "name", and
        // otherwise returns an empty string.
        string i18NKey = key + mSystemLanguage;
        if (jd.Keys.Contains(i18NKey))
        {
            return jd[i18NKey].ToString();
        }
        if (jd.Keys.Contains(key))
        {
            return jd[key].ToString(); 
        }
        return "";
    }

    //获取主机信息
    void OnLoadManifest()
    {
        StartCoroutine(LoadManifest());
    }

    void OnLoadGif()
    {
        MoreGameInfo first = null;
        foreach (var item in mMoreGameList)
        {
            if (!item.Completed)
            {
                first = item;
                break;
            }
        }

        if (first != null)
        {
            StartCoroutine(LoadGif(first));
        }
        else
        {
            mCurrentState = MoreGameState.fetchsucceed;
            Debug.Log("moregame GIF 同步完毕!");
        }
    }

    System.Collections.IEnumerator LoadGif(MoreGameInfo mgi)
    {
        // The current time is appended as a query string so each request URL differs from earlier
        // ones.
        WWW www = new WWW(mgi.GifHostPath + "?" + DateTime.Now.ToString());
        yield return www;
        if (www.error == null)
        {
            // Only a successful download marks the entry Completed, and the call then moves on to
            // the next incomplete entry.
            File.WriteAllBytes(mgi.GifLocalPath, www.bytes);
            mgi.Completed = true;
            Debug.Log("moregame GIF 下载成功:" + mgi.GifLocalPath);
            OnLoadGif();
        }
        else
        {
            Debug.Log("moregame gif获取失败:" + www.error);
            // A failed download is retried after the current delay; OnLoadGif picks the same entry
            // again because it is still incomplete.
            Invoke("OnLoadGif", mNextReloadTime);
            mNextReloadTime *= 2;
        }
    }

    //加载配置文件
    IEnumerator LoadManifest()
    {
        // Clearing first stops entries from a failed earlier attempt from being duplicated when
        // the retry parses the manifest.
        mMoreGameList.Clear();
        WWW www = new WWW(mHost + "manifest.json?" + DateTime.Now.ToString());

        yield return www;

        if (www.error == null)
        {
            //获取更多游戏列表
            JsonData jd = JsonMapper.ToObject(www.text);
            foreach (string item in jd.Keys)
            {
                // The manifest is keyed by game ID; the calling game's own entry and entries
                // without a true "open" value are skipped.
                if (item != mGameID)
                {
                    JsonData jditem = jd[item];
                    if (jditem.Keys.Contains("open") && bool.Parse(jditem["open"].ToString()))
                    {
                        MoreGameInfo mgInfo = new MoreGameInfo();
                        mgInfo.GameID = item;
                        mgInfo.Completed = false;
                        mgInfo.Name = getLocationString(jditem,"name");
                        mgInfo.Title = getLocationString(jditem,"title");
                        mgInfo.ButtonText = getLocationString(jditem,"play");
                        mgInfo.GifHash = jditem["gif-hash"].ToString();
                        mgInfo.GifLocalPath = MoreGamePath + mgInfo.GameID +".gif";
                        string gifpath = jditem["gif"].ToString();

                        // A relative value is resolved under the game's folder; for example game
                        // "g1" with gif "a.gif" becomes mHost + "g1/a.gif".
                        if (gifpath.StartsWith("http"))
                        {
                            mgInfo.GifHostPath = gifpath;
                        } else
                        {
                            mgInfo.GifHostPath = mHost + mgInfo.GameID + "/" + jditem["gif"].ToString();
                        }
                        
                        mgInfo.URL = jditem["url"].ToString();
                        mMoreGameList.Add(mgInfo);
                    }
                }
            }

            Debug.Log("moregame manifest 下载成功:" + www.text);
            if (mMoreGameList.Count>0)
            {
                Verifyfile();
            }
        }
        else
        {
            Debug.Log("moregame manifest获取失败:" + www.error);
            // The retry calls OnLoadManifest directly instead of Fetch, so it runs even though the
            // state is no longer none.
            mCurrentState = MoreGameState.fetchfailed;
            Invoke("OnLoadManifest", mNextReloadTime);
            mNextReloadTime *= 2;
        }
    }

    #region 验证GIF文件完整性 MD5
    int mVerifyIndex = 0;
    void Verifyfile()
    {
        if (mVerifyIndex < mMoreGameList.Count)
        {
            // The post-increment moves the cursor before the asynchronous hash check, so each
            // callback continues with the next entry.
            MoreGameInfo mgi = mMoreGameList[mVerifyIndex++];
            if (File.Exists(mgi.GifLocalPath))
            {
                // A local file whose MD5 matches the manifest's "gif-hash" is marked Completed, so
                // it is not downloaded again.
                CryptUtils.Md5FromFileAsyn(mgi.GifLocalPath, (md5) =>
                {
                    if (md5 == mgi.GifHash)
                    {
                        mgi.Completed = true;
                    }

                    Verifyfile();
                });
            }
            else
            {
                Verifyfile();
            }
        }
        else
        {
            Debug.Log("moregame 文件验证完成 开始同步GIF");
            // After every entry has been checked, only the entries that are still incomplete are
            // downloaded.
            OnLoadGif();
        }
    }
    #endregion

    /// <summary>
    /// Holds one manifest entry; Completed is set either by the hash check or by a finished
    /// download.
    /// </summary>
    private class MoreGameInfo
    {
        public bool Completed = false;//GIF是否下载完成
        public string GameID = "";  //游戏唯一ID
        public string Name = "";    //被推广的游戏名字
        public string Title = "";   //被推广的游戏Tile 用于替代 被推广游戏的logo
        public string GifLocalPath = "";  //GIF本地路径
        public string GifHostPath = "";   //GIF远程路径
        public string GifHash = "";   //GIF 文件 MD5效验码
        public string ButtonText = ""; //立即游戏按钮文案
        public string URL = ""; //游戏URL
    }
}
