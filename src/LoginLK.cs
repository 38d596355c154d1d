/*
 * Drives a login screen that is operated by keyboard or joystick. Start restores the saved
 * credentials and remember flag from PlayerPrefs and sets keyIndex, which Update moves with the
 * arrow keys and DoArrowPos shows as highlight and focus. Confirm on index 2 calls reqLogin, which
 * sets the shared IsLoading flag and starts the GetLoginLK coroutine; while that flag is set,
 * Update ignores all input. On success the coroutine stores the token, saves or clears the
 * credentials according to the toggle, then asks the MusicModuleLK on "ReqModule" for the music
 * module. Escape or right-click opens a quit confirmation whose Yes/No choice is kept in
 * confirmIsLeft.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.Networking;

public class LoginLK : MonoBehaviour
{
	public InputField inputName;
	public InputField inputPwd;
	private string curUserName = string.Empty;
	private string curPassword = string.Empty;
	private string UserUDID = string.Empty;
	private bool requestFinished;
	private bool requestErrorOccurred;
	/// <summary>
	/// Focus slot: 0 is the name field, 1 the password field, 2 the login button and 3 the remember
	/// toggle.
	/// </summary>
	private int keyIndex;
	public Toggle rememberToggle;
	private TouchScreenKeyboard keyboard;
	/// <summary>
	/// Any nonzero stored value ticks the toggle in Start.
	/// </summary>
	private int isRemember; //0:不会，1：记住
	public Button enterBtn;
	/// <summary>
	/// True picks the dialog's Yes button and false its No button; it is read when the confirm key
	/// is pressed.
	/// </summary>
	private bool confirmIsLeft = true;
	private EventSystem m_EventSystem;

	void Start ()
	{
		m_EventSystem = EventSystem.current;
		curUserName = PlayerPrefs.GetString ("UserNamePrefs"); //获取 name
		curPassword = PlayerPrefs.GetString ("PassWordPrefs"); //获取 pwd
		// GetInt returns 0 for a key that was never written, so a first run starts with the toggle
		// off.
		isRemember = PlayerPrefs.GetInt ("IsRememberPrefStr"); //获取是否记住密码
		if (isRemember == 0) {
			rememberToggle.isOn = false; //不记住
		} else {
			rememberToggle.isOn = true;  //记住密码
		}
		UserUDID = Game.Instance.minevexUtility.GetPcInfo (); //获取机器硬盘信息作为唯一标识
		// A saved name moves focus to the login button, so one confirm press logs in; otherwise
		// keyIndex stays 0 and the name field gets focus.
		if (curUserName.Length > 0) { //标识登录成功过
			inputName.text = curUserName;
			keyIndex = 2;
		}
		if (curPassword.Length > 0) {
			inputPwd.text = curPassword;
		}
		// Runs after keyIndex is set so that the first highlight matches it.
		DoArrowPos ();
	}

	public void reqLogin (string name, string pwd, string udid)
	{
		// Drops a second request while one is in flight; each outcome branch of GetLoginLK clears
		// the flag again.
		if (!Game.Instance.staticData.IsLoading) {
			Game.Instance.staticData.IsLoading = true;
			LKLoginReq lkLoginReq = new LKLoginReq ();
			lkLoginReq.UDID = udid;
			lkLoginReq.UserName = name;
			lkLoginReq.UserPwd = pwd;
			// Kept so that the coroutine saves exactly the submitted values when the remember
			// toggle is on.
			curUserName = name;
			curPassword = pwd;
			String param = JsonConvert.SerializeObject (lkLoginReq);
			String url = "http://api.example:6963/" + "userLogin";
			StartCoroutine (GetLoginLK (url, param));
		}
	}

	public void OnClickRemember ()
	{
		Debug.Log ("OnClickRemember == " + rememberToggle.isOn);
	}

	public void OnClickRequest ()
	{
		reqLogin (inputName.text, inputPwd.text, UserUDID);
	}

	public void GetModuleFromNet ()
	{
		// Looks the object up by name in the scene on each call; the module request uses the token
		// that GetLoginLK has just stored.
		MusicModuleLK requestModule = GameObject.Find ("ReqModule").GetComponent<MusicModuleLK> ();
		Debug.Log ("req module");
		requestModule.reqMusicModule (Game.Instance.staticData.CurToken);
	}

	IEnumerator GetLoginLK (String url, String bodyJsonString)
	{
		UnityWebRequest request = new UnityWebRequest (url, "POST");
		// The JSON body is sent as raw UTF-8 bytes, and the yield below waits across frames for
		// the reply.
		byte[] bodyRaw = new System.Text.UTF8Encoding ().GetBytes (bodyJsonString);
		request.uploadHandler = new UploadHandlerRaw (bodyRaw);
		request.downloadHandler = new DownloadHandlerBuffer ();
		request.SetRequestHeader ("Content-Type", "application/json");
		yield return request.SendWebRequest ();
		requestFinished = true;
		// A transport failure clears the loading flag without showing a tip, so the player can try
		// again.
		if (request.isNetworkError) {
			requestErrorOccurred = true;
			Game.Instance.staticData.IsLoading = false;
		} else {
			Debug.Log ("Response:==================== status " + request.responseCode);
			// Success needs both HTTP 200 and a body Code of "200"; any other body code, a 401 or
			// any other status all show the same wrong-credentials tip.
			if (request.responseCode == 200) {
				String jsonResp = System.Text.Encoding.UTF8.GetString (request.downloadHandler.data);
				LKLoginAck data = JsonConvert.DeserializeObject<LKLoginAck> (jsonResp);
				if (data.Code == "200") {
					Game.Instance.staticData.CurToken = data.Data.Token;
					// With the toggle on, the name, password and nickname are saved and the flag
					// set to 1 for Start to restore; with it off, all three are overwritten with
					// empty strings and the flag set to 0.
					if (rememberToggle.isOn) {
						UnityEngine.PlayerPrefs.SetString ("UserNamePrefs", curUserName);
						UnityEngine.PlayerPrefs.SetString ("PassWordPrefs", curPassword);
						UnityEngine.PlayerPrefs.SetString ("NickNamePrefs", data.Data.NickName);
						UnityEngine.PlayerPrefs.SetInt ("IsRememberPrefStr", 1);
					} else {
						UnityEngine.PlayerPrefs.SetString ("UserNamePrefs", string.Empty);
						UnityEngine.PlayerPrefs.SetString ("PassWordPrefs", string.Empty);
						UnityEngine.PlayerPrefs.SetString ("NickNamePrefs", string.Empty);
						UnityEngine.PlayerPrefs.SetInt ("IsRememberPrefStr", 0);
					}
					// Cleared before the module request so that the flag no longer blocks input or
					// new requests.
					Game.Instance.staticData.IsLoading = false;
					GetModuleFromNet ();
				} else {
					Game.Instance.staticData.IsLoading = false;
					Game.Instance.minevexUtility.ShowTip ("用户名或密码错误");
				}
			} else if (request.responseCode == 401) {
				Game.Instance.staticData.IsLoading = false;
				Game.Instance.minevexUtility.ShowTip ("用户名或密码错误");
			} else {
				Game.Instance.staticData.IsLoading = false;
				Game.Instance.minevexUtility.ShowTip ("用户名或密码错误");
				Debug.Log ("Request failed (status:" + request.responseCode + ").");
				requestErrorOccurred = true;
			}
			// When no error has been recorded, waits one more frame before the request is
			// released.
			if (!requestErrorOccurred) {
				yield return null;
			}
		}
		request.Dispose ();
	}

	//=============================方向键控制处理
	void DoArrowPos ()
	{
		Image image1 = inputName.GetComponent<Image> ();
		Image image2 = inputPwd.GetComponent<Image> ();
		Text textChild = enterBtn.GetComponentInChildren<Text> (); //登陆按钮文字
		float whiteV = 1f;
		float greenV = 1.8f;
		// Focused field is tinted 1 per channel and the other 1.8; slot 2 makes the login label
		// bold 18, and slot 3 leaves both fields at 1.8 with a normal 14 label. Values outside 0–3
		// change nothing.
		switch (keyIndex) {
		case 0:
			textChild.fontSize = 14;
			textChild.fontStyle = FontStyle.Normal;
			// Gives the name field text focus so that typed keys go into it.
			inputName.ActivateInputField ();
			image1.color = new Color (whiteV, whiteV, whiteV);
			image2.color = new Color (greenV, greenV, greenV);
			break;
		case 1:
			textChild.fontSize = 14;
			textChild.fontStyle = FontStyle.Normal;
			inputPwd.ActivateInputField ();
			image2.color = new Color (whiteV, whiteV, whiteV);
			image1.color = new Color (greenV, greenV, greenV);
			break;
		case 2:
			image2.color = new Color (greenV, greenV, greenV);
			image1.color = new Color (greenV, greenV, greenV);
			textChild.fontSize = 18;
			textChild.fontStyle = FontStyle.Bold;
			break;
		case 3:
			image2.color = new Color (greenV, greenV, greenV);
			image1.color = new Color (greenV, greenV, greenV);
			textChild.fontSize = 14;
			textChild.fontStyle = FontStyle.Normal;
			break;
		}
	}

	//检测按键
	void Update ()
	{
		// While a login request runs, every key is ignored, including confirm and escape.
		if (Game.Instance.staticData.IsLoading) {
			return;
		}
		if (Input.anyKeyDown) {
			Game.Instance.sound.PlayEffect ("back", 0);
		}
		// While a confirm dialog exists, left and right select Yes or No by name instead of moving
		// keyIndex.
		if (Game.Instance.minevexUtility.ConfirmDialog) {
			if (Input.GetKeyDown (UnityEngine.KeyCode.LeftArrow)) {
				confirmIsLeft = true;
				Button btnYes = GameObject.Find ("Yes").GetComponent<Button> ();
				btnYes.Select ();
			}
			if (Input.GetKeyDown (UnityEngine.KeyCode.RightArrow)) {
				confirmIsLeft = false;
				Button btnNo = GameObject.Find ("No").GetComponent<Button> ();
				btnNo.Select ();
			}
		} else {//非confirm对话框键按键
			if (Input.GetKeyDown (UnityEngine.KeyCode.LeftArrow)) { 
				// Left from the toggle returns to the button; left on the button only pulses it,
				// growing to 1.2 over 0.1 s and then shrinking back over 0.1 s.
				if (keyIndex == 3) {
					keyIndex = 2;
					DoArrowPos ();
				} else if (keyIndex == 2) {
					Sequence s = DOTween.Sequence ();
					Tweener t_1 = enterBtn.transform.DOScale (1.2F, 0.1F);
					Tweener t_2 = enterBtn.transform.DOScale (1.0F, 0.1F);
					s.Append (t_1);
					s.Append (t_2);
				}
			}
            
			if (Input.GetKeyDown (UnityEngine.KeyCode.RightArrow)) {
				// Mirrors the left key: the button moves to the toggle, and on the toggle the key
				// only pulses it.
				if (keyIndex == 2) {
					keyIndex = 3;
					DoArrowPos ();
				} else if (keyIndex == 3) {
					Sequence s = DOTween.Sequence ();
					Tweener t_1 = rememberToggle.transform.DOScale (1.2F, 0.1F);
					Tweener t_2 = rememberToggle.transform.DOScale (1.0F, 0.1F);
					s.Append (t_1);
					s.Append (t_2);
				}
			}
        
			if (Input.GetKeyDown (UnityEngine.KeyCode.UpArrow)) {
				// Up steps 2 to 1 to 0 and stops at 0; from the toggle (3) it does nothing.
				if (keyIndex > 0 && keyIndex <= 2) {
					keyIndex--;
					DoArrowPos ();
				}
			}
			if (Input.GetKeyDown (UnityEngine.KeyCode.DownArrow)) {
				// Down steps 0 to 1 to 2 and stops at 2; reaching 2 or already being there pulses
				// the button, so a press from 1 both moves and pulses.
				if (keyIndex < 2) {
					keyIndex++;
					DoArrowPos ();
				}
				if (keyIndex == 2) {
					Sequence s = DOTween.Sequence ();
					Tweener t_1 = enterBtn.transform.DOScale (1.2F, 0.1F);
					Tweener t_2 = enterBtn.transform.DOScale (1.0F, 0.1F);
					s.Append (t_1);
					s.Append (t_2);
				}
			}
		}
		//======确定键
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.Joystick1Button0)) {
			//确定对话框open
			if (Game.Instance.minevexUtility.ConfirmDialog) {
				// With a dialog present, confirm acts only if the dialog is visible, and the
				// keyIndex actions are skipped either way.
				if (Game.Instance.minevexUtility.ConfirmDialog.isVisible) {
					if (confirmIsLeft) {
						Game.Instance.minevexUtility.GameQuit ();
					} else {
						Game.Instance.minevexUtility.ConfirmDialog.Close ();
					}
				}
			} else if (keyIndex == 2) {
				OnClickRequest ();
			} else if (keyIndex == 3) {
				// Flips the toggle; its value is only read when a login succeeds.
				rememberToggle.isOn = !rememberToggle.isOn;
			}
		}
		//======返回键
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetMouseButtonDown (1)) {
			// Escape or the right mouse button opens the quit confirmation.
			Game.Instance.minevexUtility.ShowConfirmDialogExample ();
		}
	}

	void OnGUI ()
	{
		// Logs the key code of each keyboard event; OnGUI can run several times per frame, once
		// for each event.
		Event e = Event.current;
		if (e.isKey) {
			Debug.Log ("Detected key code: " + e.keyCode);
		}
	}
}
