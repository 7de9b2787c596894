using Achievements;

/// <summary>
/// 앱 일시정지/재개 시점의 RealTime.deltaTime.
/// </summary>
public class DeltaTime : Singleton<DeltaTime>
{
	public float deltaTimePaused;
	public float deltaTimeResumed;
}
