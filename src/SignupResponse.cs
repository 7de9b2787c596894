/// <summary>
/// The game server's answer to a sign-up: 200 with the user, or 301 (id taken) with a message.
/// </summary>
public class SignupResponse
{
    public int result_code;
    public string msg;
    public User user;
}
