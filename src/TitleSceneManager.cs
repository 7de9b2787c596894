using UnityEngine;

/// <summary>
/// The title scene: its sign-up button opens the sign-up dialog.
/// </summary>
public class TitleSceneManager : MonoBehaviour
{
	public TitleFront titleFront;

	public static TitleSceneManager Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}

	public void OnClickSignup()
	{
		titleFront.signupDialog.Open(null, delegate { });
	}
}
