/// <summary>
/// 보드의 진행 상태. Failed는 일시정지로도 쓰인다.
/// </summary>
public class StateController {
	public enum ControllerState { Idle, Active, Failed }

	public ControllerState State { get; set; }
}
