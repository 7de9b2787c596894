using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// IPlatformUtil on this device: the countries come from the current culture's region
/// (LANG=ko_KR.UTF-8 gives "kr"; a culture without a region gives "").
/// </summary>
public class PlatformUtil : IPlatformUtil
{
	static RegionInfo Region()
	{
		string name = CultureInfo.CurrentCulture.Name;
		return name.Contains("-") ? new RegionInfo(name) : null;
	}

	static string Country()
	{
		RegionInfo region = Region();
		return region == null ? "" : region.TwoLetterISORegionName.ToLower();
	}

	public string GetLocaleDisplayCountry()
	{
		RegionInfo region = Region();
		return region == null ? "" : region.DisplayName;
	}

	public string GetLocaleCountry()
	{
		return Country();
	}

	public string GetDeviceCountry()
	{
		return Country();
	}

	public string GetNetworkCountry()
	{
		return Country();
	}

	public void QuitApplication()
	{
		Application.Quit();
	}

	public string GetAppVersionName()
	{
		return Application.version;
	}

	// Hands the text to Android's share sheet.
	public void ShareVia(string text)
	{
		Application.OpenURL("intent:#Intent;action=android.intent.action.SEND;type=text/plain;S.android.intent.extra.TEXT=" + Uri.EscapeDataString(text) + ";end");
	}
}
