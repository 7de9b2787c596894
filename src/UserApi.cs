/*
 * Builds a sign-up request on the shared WebServiceClient. Its fields are cleared first, then the
 * nine values are added under their own names. The request is sent to the user/signup path with
 * the caller's response handler.
 */
using Achievements;

/// <summary>
/// The game's web API calls, sent through WebServiceClient.
/// </summary>
public class UserApi : Singleton<UserApi>
{
    public void PostUserSignupV2(string id, string password, string platform, string email, string pushKey, string deviceId, string telecomId, string mdn, string recommender, WebServiceClient.ResponseHandler callback)
    {
        WebServiceClient client = Singleton<WebServiceClient>.Instance;
        client.ClearFields();
        client.AddField("id", id);
        client.AddField("password", password);
        client.AddField("platform", platform);
        client.AddField("email", email);
        client.AddField("pushKey", pushKey);
        client.AddField("deviceId", deviceId);
        client.AddField("telecomId", telecomId);
        client.AddField("mdn", mdn);
        client.AddField("recommender", recommender);
        client.SendRequest("user/signup", callback);
    }
}
