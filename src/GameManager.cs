using UnityEngine;
using Achievements;

/// <summary>
/// The device's platform services and the signed-up user.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public IPlatformUtil PlatformUtil = new PlatformUtil();
	public string Platform = Application.platform.ToString();
	public UserData UserData = new UserData();
}
