/*
 * Loads the term list for one part of a course, queues its images and opens level 4 with button
 * layout settings chosen by module. reqTerm is guarded by the shared IsLoading flag; it empties
 * the cached term collections and posts the part and token. GetTermList stores the reply in
 * staticData.TermListAll and starts FinishDownGoToTerm. That coroutine resets the term index,
 * queues every term image and writes layout values into staticData. IsLoading stays true until the
 * scene load is requested or an error path clears it.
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

public class TermNet : MonoBehaviour
{
    int m_SchoolSep;
    int m_StartPos;
    string m_PreBtnName = string.Empty;
    float m_BtnScaleOffset;

    void Start()
    {
        
    }



    public void reqTerm(string part, string token)
    {
        if (!Game.Instance.staticData.IsLoading)
        {
            // Clearing happens before the request, so a failed or empty reply leaves both
            // collections empty rather than holding the previous part's terms.
            Game.Instance.staticData.TermListAll.Clear();

            Game.Instance.staticData.IsLoading = true;
            ReqTermList tempQ = new ReqTermList { Part = part, Token = token };

            Game.Instance.staticData.TermNameDic.Clear();

            string toJsonStr = JsonConvert.SerializeObject(tempQ);
            string url = "http://api.lessonserver.example:6963/" + "termList";
            StartCoroutine(GetTermList(url, toJsonStr));
        }
    }

    IEnumerator DownLoadTermImg()
    {
        // Walks each term group and each term inside it. Downloads are only started here, and the
        // coroutine finishes after one frame.
        foreach (TermListDetail tdetail in Game.Instance.staticData.TermListAll)
        {
            List<TermListAckData> tdata = tdetail.TermDetail;

            foreach (TermListAckData tTemp in tdata)
            {
                AsyncImageDownload instance = AsyncImageDownload.GetInstance();
                instance.OnlyDownload(tTemp.ImgUrl);
               
            }
        }
        yield return null;
    }

    IEnumerator FinishDownGoToTerm()
    {
        // This is set before the image step so the index starts at the first group of the new
        // list.
        Game.Instance.staticData.TermListAllIndex = 0;
        yield return StartCoroutine(DownLoadTermImg());

        string curModule = Game.Instance.staticData.SelectModuleID;
        // Module "3" gets tighter spacing (98 instead of 120), a later start position (280 instead
        // of 240), the small button prefab and a larger scale offset (1.2 instead of 1.1); every
        // other module id gets the second set.
        if (curModule == "3")
        {
            Game.Instance.staticData.SchoolSep = 98;
            Game.Instance.staticData.StartPos = 280;
            Game.Instance.staticData.PreBtnName = "Prefabs/termBtnSmall";
            Game.Instance.staticData.BtnScaleOffset = 1.2f;
        }
        else
        {
            Game.Instance.staticData.SchoolSep = 120;
            Game.Instance.staticData.StartPos = 240;
            Game.Instance.staticData.PreBtnName = "Prefabs/termBtn";
            Game.Instance.staticData.BtnScaleOffset = 1.1f;
        }
        Game.Instance.staticData.IsLoading = false;
        Game.Instance.LoadLevel(4);
    }

    IEnumerator GetTermList(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        // Transport failures and non-200 statuses only clear IsLoading: no tip is shown and no
        // scene is loaded.
        if (request.isNetworkError)
        {
            Game.Instance.staticData.IsLoading = false;
        }
        else
        {             

            if (request.responseCode == 200)
            {
                string tempJson = System.Text.Encoding.UTF8.GetString(request.downloadHandler.data);
                TermListAck ack = JsonConvert.DeserializeObject<TermListAck>(tempJson);
                // A null Data field means the server returned no terms, so a tip is shown and the
                // user stays on the current screen.
                if(ack.Data != null)
                {
                    Game.Instance.staticData.TermListAll = ack.Data;
                    StartCoroutine(FinishDownGoToTerm());

                }
                else
                {
                    Game.Instance.staticData.IsLoading = false;
                    Game.Instance.minevexUtility.ShowTip("该课程未开启");
                }
                                      
            }
            else
            {
                Game.Instance.staticData.IsLoading = false;
            }
        }
        request.Dispose();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
