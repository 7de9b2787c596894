/// <summary>
/// Abstracts platform services: country and locale lookups, the app version, quitting, and sharing
/// text.
/// </summary>
public interface IPlatformUtil
{
 string GetLocaleDisplayCountry();
 string GetLocaleCountry();
 string GetDeviceCountry();
 string GetNetworkCountry();
 void QuitApplication();
 string GetAppVersionName();
 void ShareVia(string text);
}
