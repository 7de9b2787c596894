/*
 * Gives each dialog a static Instance, set and hidden on Awake; Show stores a close callback and
 * reveals the dialog at the origin, and Close runs that callback, then hides it.
 */
using UnityEngine;
using System;

/// <summary>
/// 다이얼로그 공통 부분 (SignupDialog 방식): Instance, 열림 상태, 닫기 콜백.
/// </summary>
public class Dialog<T> : MonoBehaviour where T : Dialog<T>
{
	Action onClose;

	public static T Instance { get; set; }

	[HideInInspector]
	public bool IsOpened { get; set; }

	void Awake() {
		Instance = (T)this;
		gameObject.SetActive(false);
	}

	protected void Show(Action onClose)
	{
		this.onClose = onClose;
		transform.position = Vector3.zero;
		IsOpened = true;
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		// Show must have run first, since onClose is only set there.
		onClose();
		gameObject.SetActive(false);
		IsOpened = false;
	}

	public void OnClose()
	{
		Close();
	}
}
