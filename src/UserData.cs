/// <summary>
/// The user the game server knows, as its sign-up answer gives it.
/// </summary>
public class User
{
	public string id;
	public string nickname;
}

public class UserData
{
	public User User;
}
