/*
 * Sends a new user's name and password to the server's registration endpoint. The button handler
 * OnClickRequest reads the two input fields and passes them to reqRegister, which builds the JSON
 * body with an empty UDID and starts GetRegisterResult. The result is only written to the log. The
 * one shared state touched is IsLoading, set when the request starts and cleared on every
 * response.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RegisterUser : MonoBehaviour
{
    public InputField inputName;
    public InputField inputPwd;

    bool requestFinished = false;
    private bool requestErrorOccurred = false;

    void Start()
    {
        
    }


    void Update()
    {
        
    }

    public void reqRegister(string name, string pwd)
    {
        Game.Instance.staticData.IsLoading = true;
        // There is no IsLoading check here, so repeated clicks each send their own request.
        RegisterReq tempQ = new RegisterReq { UserName = name, UserPwd = pwd , UDID = string.Empty};

        string toJsonStr = JsonConvert.SerializeObject(tempQ);
        string url = "http://api.lessonserver.example:6963/" + "registUser";
        StartCoroutine(GetRegisterResult(url, toJsonStr));
    }

    public void OnClickRequest()
    {
        reqRegister(inputName.text, inputPwd.text);
    }

    IEnumerator GetRegisterResult(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        requestFinished = true;
        // A transport failure logs the error text and clears the loading flag; HTTP status codes
        // are handled in the else branch.
        if (request.isNetworkError)
        {
            Debug.Log("Something went wrong, and returned error: " + request.error);
            requestErrorOccurred = true;
            Game.Instance.staticData.IsLoading = false;
        }
        else
        {
            Debug.Log("Response:==================== " + request.downloadHandler.text);

            // A 200 parses the reply and logs its Result; a 401 only clears the loading flag; any
            // other status is logged and marked as an error.
            if (request.responseCode == 200)
            {
                string tempJson = System.Text.Encoding.UTF8.GetString(request.downloadHandler.data);
                Debug.Log(tempJson);
                LKRegistAck ack = JsonConvert.DeserializeObject<LKRegistAck>(tempJson);
                Debug.Log("tempJson  register ==================" + ack.Data.Result);
                Debug.Log("Request finished successfully! New User created successfully.");
                Game.Instance.staticData.IsLoading = false;

            }
            else if (request.responseCode == 401)
            {
                Game.Instance.staticData.IsLoading = false;
            }
            else
            {
                Debug.Log("Request failed (status:" + request.responseCode + ").");
                requestErrorOccurred = true;
                Game.Instance.staticData.IsLoading = false;
            }

            // After a 200 or 401 this waits one more frame before the request is disposed.
            if (!requestErrorOccurred)
            {
                yield return null;
            }
        }
        request.Dispose();
    }
}
