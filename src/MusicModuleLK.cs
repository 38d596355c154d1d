/*
 * Fetches the list of music modules once, caches it in staticData.ModuleDic, then opens level 3.
 * reqMusicModule skips the network when the cache already holds entries. Otherwise GetMusicModule
 * posts the token, refills the cache from the reply and starts FinishDownGoToModule, which queues
 * each module's image download and waits briefly before the scene load. IsLoading is set while the
 * request runs and cleared on every path, but this entry point does not check it before starting.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MusicModuleLK : MonoBehaviour
{
    bool requestFinished = false;
    /// <summary>
    /// Set on a network failure or a non-200 status; while it is false, GetMusicModule yields one
    /// more frame before disposing the request.
    /// </summary>
    private bool requestErrorOccurred = false;

    void Start()
    {
        
    }

    public void reqMusicModule(string token)
    {
        // The cache is the only test: once ModuleDic has any entry, later calls never contact the
        // server and go straight to level 3.
        if (Game.Instance.staticData.ModuleDic.Count == 0)
        {
            Game.Instance.staticData.IsLoading = true;
            LKReqMusicModule tempQ = new LKReqMusicModule { Token = token };
            string toJsonStr = JsonConvert.SerializeObject(tempQ);
            string url = "http://api.lessonserver.example:6963/" + "musicModule";
            StartCoroutine(GetMusicModule(url, toJsonStr));
        }
        else
        {
            Game.Instance.staticData.IsLoading = false;
            Game.Instance.LoadLevel(3);
        }

    }

    IEnumerator DownLoadModuleImg()
    {
        Debug.Log("down1111 start");
        // The loop only starts each download and does not wait for any of them; the single yield
        // below ends the coroutine one frame later.
        foreach (KeyValuePair<string,LKMusicModuleDataAck> kvp in Game.Instance.staticData.ModuleDic)
        {
            AsyncImageDownload instance = AsyncImageDownload.GetInstance();
            instance.OnlyDownload(kvp.Value.ImgUrl);
        }
        Debug.Log("down1111 end");
        yield return null;
    }

    IEnumerator FinishDownGoToModule()
    {
        yield return StartCoroutine(DownLoadModuleImg());
        // This fixed half-second pause is the only wait between queuing the images and leaving the
        // scene; IsLoading stays true until then.
        yield return new WaitForSeconds(0.5f);
        Game.Instance.staticData.IsLoading = false;
        Game.Instance.LoadLevel(3);
    }

    IEnumerator GetMusicModule(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        requestFinished = true;
        if (request.isNetworkError)
        {
            requestErrorOccurred = true;
            Game.Instance.staticData.IsLoading = false;
        }
        else
        {
            Debug.Log("Response:==================== " + request.downloadHandler.text);

            if (request.responseCode == 200)
            {
                // The cache is cleared only on a 200 response, so a failed request leaves any old
                // entries in place. Each reply entry is then copied field by field into a fresh
                // object keyed by ModuleKey.
                Game.Instance.staticData.ModuleDic.Clear();
                string tempJson = System.Text.Encoding.UTF8.GetString(request.downloadHandler.data);
                Debug.Log(tempJson);
                LKMusicModuleAck ack = JsonConvert.DeserializeObject<LKMusicModuleAck>(tempJson);
                // An empty module list shows a tip and keeps the user in the current scene instead
                // of opening level 3.
                if(ack.Data.Count > 0)
                {
                    for (int i = 0; i< ack.Data.Count;i++)
                    {
                        LKMusicModuleDataAck toDic = new LKMusicModuleDataAck();
                        toDic.ImgUrl = ack.Data[i].ImgUrl;
                        toDic.ModuleKey = ack.Data[i].ModuleKey;
                        toDic.Des = ack.Data[i].Des;
                        toDic.IsEnable = ack.Data[i].IsEnable;
                        toDic.DisEnableMsg = ack.Data[i].DisEnableMsg;
                        Game.Instance.staticData.ModuleDic.Add(toDic.ModuleKey, toDic);
                    }
                    
                    // This runs as a separate coroutine, so GetMusicModule goes on to dispose the
                    // request without waiting for the image step or the scene load.
                    StartCoroutine(FinishDownGoToModule());
                }
                else
                {
                    Game.Instance.staticData.IsLoading = false;
                    Game.Instance.minevexUtility.ShowTip("该模块数据为空");
                }

            }
            else
            {
                Debug.Log("Request failed (status:" + request.responseCode + ").");
                requestErrorOccurred = true;
                Game.Instance.staticData.IsLoading = false;
            }

            // This is reached only outside the network-error branch; when no error was flagged it
            // delays disposal by one frame.
            if (!requestErrorOccurred)
            {
                yield return null;
            }
        }
        request.Dispose();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
