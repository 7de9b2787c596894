/*
 * Holds references to the login inputs and dialogs, and defines no behavior.
 */
using UnityEngine;
using Framework.Sound;

public class TitleFront : MonoBehaviour {
	public UIInput idInput;
	public UIInput passwordInput;
	public GameObject loginDialog;		// 로그인 다이얼로그.
	public SignupDialog signupDialog;	// 회원가입 다이얼로그.
}
