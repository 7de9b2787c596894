using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 메시지 박스. 한 버튼(OK) 또는 두 버튼(Yes/No)으로 열린다.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public UILabel textLabel;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;

	Action onOk, onYes, onNo;

	public static MessageBox Instance { get; set; }

	[HideInInspector]
	public bool IsOpened { get; set; }

	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Open(MessageBoxType kind, string text, Action onOk, Action onYes, Action onNo, Vector3 position)
	{
		this.onOk = onOk;
		this.onYes = onYes;
		this.onNo = onNo;
		textLabel.text = text;

		// OK는 OK 버튼만, YesNo는 Yes/No 버튼.
		bool isYesNo = kind == MessageBoxType.YesNo;
		okButton.SetActive(!isYesNo);
		yesButton.SetActive(isYesNo);
		noButton.SetActive(isYesNo);

		transform.localPosition = position;
		IsOpened = true;
		gameObject.SetActive(true);
	}

	// 뒤로 키로 닫기: Yes/No 박스는 No로 답한다 (OK 박스는 onNo가 없어 닫기만 한다).
	public void Close() { Answer(onNo); }

	// 먼저 닫고 콜백 실행 (콜백이 새 메시지 박스를 열 수 있음).
	public void OnClickOk() { Answer(onOk); }
	public void OnClickYes() { Answer(onYes); }
	public void OnClickNo() { Answer(onNo); }

	void Answer(Action callback)
	{
		gameObject.SetActive(false);
		IsOpened = false;
		if (callback != null) callback();
	}
}
