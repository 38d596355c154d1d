/*
 * Runs the startup version check. Start clears the note table, marks loading, requests the
 * versioned data and starts a quit timer. GetVersion parses the reply, passes the table version to
 * CheckVersion and fills MusicNoteTable. CheckVersion compares that version with the one stored in
 * PlayerPrefs; when the server's is newer, it deletes cached images and saves the new number.
 * Update polls IsReadFinish every frame and loads level 1 once it is set.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VersionLK : MonoBehaviour
{
    bool requestFinished = false;
    private bool requestErrorOccurred = false;

    void Start()
    {
        Game.Instance.staticData.MusicNoteTable.Clear();
        Game.Instance.staticData.IsLoading = true;
        OnClickReqGetVersion();
        StartCoroutine(NetIsErrorQuit());
    }

    public void OnClickReqGetVersion()
    {
        string url = "http://api.lessonserver.example:6963/" + "versionedData";
        StartCoroutine(GetVersion(url));
    }

    private void DoGetResData(string version)
    {
        CheckVersion(version);
    }

    void GotoLoginScene()
    {
        // This runs every frame; nothing happens until IsReadFinish becomes true.
        if(Game.Instance.staticData.IsReadFinish)
        {
            Game.Instance.LoadLevel(1);
        }
    }

    public void DoDeleteLocalImage()
    {
        Game.Instance.staticData.IsReadFinish = false;
        Game.Instance.staticData.IsLoading = true;
        AsyncImageDownload instance = AsyncImageDownload.GetInstance();
        instance.DeleteOldFile();
        Game.Instance.staticData.IsLoading = false;
        Game.Instance.staticData.IsReadFinish = true;
    }

    private void loadNetTable(List<MusicNoteTable> table)
    {
        foreach (MusicNoteTable item in table)
        {
            Game.Instance.staticData.MusicNoteTable.Add(item.Id, item);
        }
    }

    private void CheckVersion(string version)
    {
        Debug.Log("version === " + version );
        // Parsing with the invariant culture makes "1.5" read the same on any device locale; a
        // non-numeric value makes float.Parse throw.
        float netVersion = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
        float localVersion = PlayerPrefs.GetFloat("LKVersionInfo");
        // PlayerPrefs.GetFloat returns 0 when the key is absent, so on first launch any positive
        // version counts as newer. Example: server "1.2" with 1.1 stored deletes the images and
        // stores 1.2.
        if (netVersion > localVersion)
        {
            DoDeleteLocalImage();
            PlayerPrefs.SetFloat("LKVersionInfo", netVersion);
        }
        else
        {
            Game.Instance.staticData.IsLoading = false;
            Game.Instance.staticData.IsReadFinish = true;
        }
    }

    /// <summary>
    /// Started unconditionally from Start: after five seconds it shows a tip, and two seconds later
    /// it quits, unless this object's coroutines are stopped first.
    /// </summary>
    IEnumerator NetIsErrorQuit()
    {
        yield return new WaitForSeconds(5);

        Game.Instance.minevexUtility.ShowTip("网络未连接！请检查后重新启动。");
        yield return new WaitForSeconds(2);        
        Game.Instance.minevexUtility.GameQuit();
    }

    IEnumerator GetVersion(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        // On a network or HTTP error only the error is logged; IsReadFinish is not set, so the
        // scene does not advance.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            if (www.isDone)
            {
                string tempJson = System.Text.Encoding.UTF8.GetString(www.downloadHandler.data);
                LKVerAck ack = JsonConvert.DeserializeObject<LKVerAck>(tempJson);
                // The version check runs before the note table is filled, but both run in the same
                // frame, before Update can act on IsReadFinish.
                DoGetResData(ack.Data.TableVersion);
                loadNetTable(ack.Data.Musicnote);
            }
        }
        www.Dispose();
    }

    // Update is called once per frame
    void Update()
    {
        GotoLoginScene();
    }
}
