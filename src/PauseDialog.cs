/*
 * On Awake it stores itself as Instance, hides itself and finds the BoardManager through the
 * "Board" tag, so a tagged board must already exist. Open stores the close callback, sets the
 * stage state to Paused and shows the dialog. OnClose hides it, sets the state back to Active and
 * then runs that callback.
 */
using UnityEngine;
using System;

/// <summary>
/// 일시정지 다이얼로그. 열려 있는 동안 보드를 멈춘다.
/// </summary>
public class PauseDialog : MonoBehaviour {
	Action closeDelegate;
	BoardManager boardManager;

	public static PauseDialog Instance { get; set; }

	public bool IsOpened { get; set; }

	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
		boardManager = GameObject.FindGameObjectWithTag("Board").GetComponent<BoardManager>();
	}

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock) {
		IsOpened = true;
		closeDelegate = onClose;
		boardManager.StageState.State = StateController.ControllerState.Paused;
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
		IsOpened = false;
		boardManager.StageState.State = StateController.ControllerState.Active;
	}

	public void OnClose() {
		Close();
		closeDelegate();
	}
}
