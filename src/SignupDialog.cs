/*
 * Runs a signup form. Open shows it and limits both password fields to ASCII. The confirm click
 * checks the three inputs, and SignupUser posts the id and password. On result code 200 it stores
 * the returned user and loads MainScene. Close runs the onClose action given to Open and hides the
 * dialog.
 */
using UnityEngine;
using Achievements;
using JsonFx.Json;
using System;


public class SignupDialog : MonoBehaviour{

    public UIInput idInput, passwordInput, passwordConfirmInput;

    /// <summary>
    /// Returning char 0 rejects the typed character. For example 'a' (97) is kept, while any
    /// character above 127 is refused.
    /// </summary>
    static char ValidateInputChar(string text, int charIndex, char addedChar)
    {
        if (addedChar <= 127) return addedChar;
        else return (char)0;
    }

    void Awake() {
        // The dialog starts hidden and appears only when Open is called.
        gameObject.SetActive(false);
    }

    public void Open(Action onOk, Action onClose)
    {
		this.onClose = onClose;
        transform.position = Vector3.zero;

        gameObject.SetActive(true);
        passwordConfirmInput.onValidate = passwordInput.onValidate = ValidateInputChar;
	}

    public void Close()
    {
        // Open must have run first, because onClose is invoked without a null check.
        onClose ();
        gameObject.SetActive(false);
    }

	public void ShowMainScene()
	{
        UIManager.Instance.ShowLoading();
        Application.LoadLevelAsync("MainScene");
	}

    public void OnClickUserSignupConfirm()
    {
		// The checks run in order, and only the first failing one shows its message.
		if(string.IsNullOrEmpty(idInput.value))
		{
            MessageBox.Instance.Open(MessageBoxType.OK, "[ID]를 입력해 주세요.", () =>
            {

            }, null, null, Vector3.zero);
        }
        else if (string.IsNullOrEmpty(passwordInput.value))
        {
            MessageBox.Instance.Open(MessageBoxType.OK, "[PW]를 입력해 주세요.", ()=>
            {

            }, null, null, Vector3.zero);
        }
        else if (string.IsNullOrEmpty(passwordConfirmInput.value))
        {
            MessageBox.Instance.Open(MessageBoxType.OK, "[PW 확인]을 입력해\n주세요.", ()=>
            {

            }, null, null, Vector3.zero);
        }
        else if (passwordInput.value != passwordConfirmInput.value)
        {
            MessageBox.Instance.Open(MessageBoxType.OK, "[PW]가 일치하지\n않습니다.", ()=>
            {

            }, null, null, Vector3.zero);
        }
        else SignupUser();
	}

	private void SignupUser()
	{
        // The response delegate deserializes the reply as a SignupResponse and returns its
        // result_code to the caller.
        UserApi.Instance.PostUserSignupV2(idInput.value, passwordInput.value, GameManager.Instance.Platform,
            "email", "userPushKey", "deviceId", "telecomId", "mdn", "recommander",
            delegate (string responseData)
            {

                var response = JsonReader.Deserialize<SignupResponse>(responseData);
                Debug.Log("response code: " + response.result_code);

                // Codes other than 200 and 301 show nothing and leave the dialog open.
                if (response.result_code == 200)
                {
                    GameManager.Instance.UserData.User = response.user;

                    ShowMainScene();

                }
                else if (response.result_code == 301)     //아이디 중복
                {
                    MessageBox.Instance.Open(MessageBoxType.OK, response.msg, () =>
                    {

                    }, null, null, Vector3.zero);
                }

                // The result code is returned for every outcome, including the ones that show no
                // message.
                return response.result_code;


            });
    }

    public void OnClose()
    {
        Close();
    }

    #region Private Variables
    Action onClose;

    #endregion

}
