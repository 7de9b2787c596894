/*
 * Builds the title scene. A UIManager holds a hidden loading panel and a message box. A TitleFront
 * holds the sign-up dialog with its three text inputs, and a TitleSceneManager gets a reference to
 * that front. The input names are the ones the host's `type` command finds, as in `type idInput
 * user1`.
 */
using UnityEngine;

public static partial class Scenes
{
	// The title: `call TitleSceneManager OnClickSignup` opens the sign-up dialog; the back key goes to MainScene.
	static partial void BuildTitleScene()
	{
		var ui = Build.Add<UIManager>("UIManager");
		ui.loadingPanel = Build.Obj("LoadingPanel", ui.gameObject);
		ui.loadingPanel.SetActive(false);

		AddMessageBox(ui.gameObject);

		var front = Build.Add<TitleFront>("TitleFront");
		var signup = Build.Add<SignupDialog>("SignupDialog", front.gameObject);
		signup.idInput = Build.Add<UIInput>("idInput", signup.gameObject);
		signup.passwordInput = Build.Add<UIInput>("passwordInput", signup.gameObject);
		signup.passwordConfirmInput = Build.Add<UIInput>("passwordConfirmInput", signup.gameObject);
		front.signupDialog = signup;

		Build.Add<TitleSceneManager>("TitleSceneManager").titleFront = front;
	}
}
