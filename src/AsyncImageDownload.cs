/*
 * Caches images fetched by URL as files under persistentDataPath/ImageCache, each named by the
 * uppercase hex MD5 of the URL's UTF-8 bytes. OnlyDownload starts at most one download coroutine
 * per URL and records it in m_Downloading. OnlyLoadLocal builds a sprite from the cached file;
 * while that URL is still downloading, it queues the Image so the coroutine loads it when done.
 * GetInstance creates the one instance lazily on a GameObject kept across scene loads, and that
 * object also runs the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 图片下载到本地缓存, 从缓存加载
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload m_Instance;
    //下载中的图片, 和下载完成后要显示它的Image
    private readonly Dictionary<string, List<Image>> m_Downloading = new Dictionary<string, List<Image>>();

    public static AsyncImageDownload GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("AsyncImageDownload");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<AsyncImageDownload>();
        }
        return m_Instance;
    }

    string CachePath
    {
        get { return Path.Combine(Application.persistentDataPath, "ImageCache"); }
    }

    string LocalPath(string url)
    {
        return Path.Combine(CachePath, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url))));
    }

    public bool ImgIsExists(string url)
    {
        return File.Exists(LocalPath(url));
    }

    /// <summary>
    /// 下载到缓存, 已有的不再下载
    /// </summary>
    public void OnlyDownload(string url)
    {
        // A URL that is already cached or already in flight is skipped, so repeated calls start
        // only one download.
        if (!ImgIsExists(url) && !m_Downloading.ContainsKey(url))
        {
            m_Downloading[url] = new List<Image>();
            StartCoroutine(Download(url));
        }
    }

    IEnumerator Download(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("图片下载失败: " + url + " " + www.error);
        }
        else
        {
            Directory.CreateDirectory(CachePath);
            File.WriteAllBytes(LocalPath(url), www.downloadHandler.data);
        }
        // The entry is removed even after a failure, so a later OnlyDownload tries again.
        List<Image> images = m_Downloading[url];
        m_Downloading.Remove(url);
        foreach (Image image in images)
        {
            // Images destroyed while waiting fail Unity's null test and are skipped; after a
            // failure no file exists, so the remaining Images stay unchanged.
            if (image)
            {
                OnlyLoadLocal(url, image);
            }
        }
    }

    /// <summary>
    /// 只从缓存加载图片; 正在下载的, 下载完成后加载
    /// </summary>
    public void OnlyLoadLocal(string url, Image image)
    {
        if (!ImgIsExists(url))
        {
            // When the URL is neither cached nor downloading, the Image is left as it is and no
            // download starts.
            if (m_Downloading.ContainsKey(url))
            {
                m_Downloading[url].Add(image);
            }
            return;
        }
        // LoadImage resizes this 2x2 texture to the decoded image's size.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(LocalPath(url)));
        texture.name = Path.GetFileNameWithoutExtension(url);
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 清空缓存
    /// </summary>
    public void DeleteOldFile()
    {
        if (Directory.Exists(CachePath))
        {
            foreach (string file in Directory.GetFiles(CachePath))
            {
                File.Delete(file);
            }
        }
    }
}
