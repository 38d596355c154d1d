/*
 * Requests one lesson's details from the lesson server and switches to the scene that plays it.
 * reqLessonDetail posts the lesson id and token as JSON. GetLessonDetail stores the reply in the
 * shared staticData and hands it to GotoLessonDetail, which picks the audio, video or rhythm scene
 * by lesson type. The shared IsLoading flag is the only guard: it is set before the request and
 * cleared on every outcome, so a second call while a request is in flight is ignored.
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

public class LessonDetailNet : MonoBehaviour
{
    void Start()
    {
        
    }



    public void reqLessonDetail(string lessonID, string token)
    {
        // When a request is already running, whether from here or another class using the same
        // flag, this call does nothing rather than queuing.
        if (!Game.Instance.staticData.IsLoading)
        {
            Game.Instance.staticData.IsLoading = true;
            ReqLessonDetail tempQ = new ReqLessonDetail { LessonId = lessonID,  Token = token};
            string toJsonStr = JsonConvert.SerializeObject(tempQ);
            string url = "http://api.lessonserver.example:6963/" + "lessonDetail";
            StartCoroutine(GetLessonDetail(url, toJsonStr));
        }
    }


    IEnumerator DownAudioImg(string img)
    {
        AsyncImageDownload instance = AsyncImageDownload.GetInstance();
        instance.OnlyDownload(img);
        // This is a fixed one-second wait, not a completion check: the audio scene is loaded after
        // it whether or not the image has arrived.
        yield return new WaitForSeconds(1);
        Game.Instance.LoadLevel((int)SCENE_TYPE.AUDIO);
    }

    private void GotoLessonDetail(LessonDetailAckData data)
    {
        // Type is compared as a string. Any value other than "0", "1" or "2" loads no scene,
        // though the caller still clears IsLoading.
        switch (data.Type)
        {
            case "0":
                Game.Instance.staticData.CurAudioName = data.MediaInfos.FileUrl;
                Game.Instance.staticData.CurAudioImgUrl = data.MediaInfos.ImgUrl;
                AsyncImageDownload instance = AsyncImageDownload.GetInstance();
                // Example: a cached cover image loads the audio scene at once, while a missing one
                // first starts DownAudioImg, so the scene opens about a second later.
                if (instance.ImgIsExists(data.MediaInfos.ImgUrl))
                {
                    Game.Instance.LoadLevel((int)SCENE_TYPE.AUDIO);
                }
                else
                {
                    StartCoroutine(DownAudioImg(data.MediaInfos.ImgUrl));
                }
                break;
            case "1":
                Game.Instance.staticData.CurVideoName = data.MediaInfos.FileUrl;
                Game.Instance.LoadLevel((int)SCENE_TYPE.VIDEO);
                break;
            case "2":
                Game.Instance.staticData.InitRhythmInfo();
                Game.Instance.staticData.SelectRhythmFromNet = data.RhythmInfo;
                Game.Instance.LoadLevel((int)SCENE_TYPE.UTAU);
                break;
        }
    }

    IEnumerator GetLessonDetail(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        // isNetworkError covers only transport failures; HTTP error codes reach the else branch
        // and are handled by the status check.
        if (request.isNetworkError)
        {
            Game.Instance.staticData.IsLoading = false;
        }
        else
        {
            Debug.Log("Response:==================== " + request.downloadHandler.text);

            if (request.responseCode == 200)
            {
                string tempJson = System.Text.Encoding.UTF8.GetString(request.downloadHandler.data);
                LessonDetailAck ack = JsonConvert.DeserializeObject<LessonDetailAck>(tempJson);
                Game.Instance.staticData.LessonDetailData = ack.Data;
                // The scene switch is requested before IsLoading is cleared, so for an audio
                // lesson waiting on its image the flag is already false during the one-second
                // wait.
                GotoLessonDetail(Game.Instance.staticData.LessonDetailData);
                Game.Instance.staticData.IsLoading = false;
            }
            else
            {
                Debug.Log("Request failed (status:" + request.responseCode + ").");
                Game.Instance.staticData.IsLoading = false;
            }
        }
        // Every branch falls through to here, so the request is disposed on success and on failure
        // alike.
        request.Dispose();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
