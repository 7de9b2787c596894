/// <summary>
/// 보드의 진행 상태.
/// </summary>
public class StateController {
	public enum ControllerState { Idle, Active, Paused }

	public ControllerState State { get; set; }
}
