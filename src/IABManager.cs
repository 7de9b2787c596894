/*
 * Connects the billing plugin to the game. Setup creates a persistent object named IABManager and
 * passes that name to BillingPlugin.Init, which sends the IAB callbacks to that object by name.
 * After a purchase, the coins for the product id go to whichever scene manager instance exists, or
 * straight into the game data. The data is then saved and the product is consumed.
 */
using UnityEngine;
using System;
using Achievements;
using Billing;

/// <summary>
/// 인앱 결제 리스너. 결제된 코인 상품을 지급하고 소비한다.
/// </summary>
public class IABManager : MonoBehaviour, IBillingListener
{
	public static readonly string[] ProductIds = { "coin_500", "coin_1200", "coin_3000" };
	/// <summary>
	/// This array runs parallel to ProductIds: coin_1200 is at index 1, so it gives 1200 coins.
	/// </summary>
	static readonly int[] productCoins = { 500, 1200, 3000 };

	public static void Setup()
	{
		GameObject go = new GameObject("IABManager");
		go.AddComponent<IABManager>();
		DontDestroyOnLoad(go);
		BillingPlugin.Init("IABManager");
	}

	public static void Purchase(string productId)
	{
		BillingPlugin.Purchase(productId);
	}

	public void IABInitialized(string message) { Debug.Log("IABInitialized"); }

	public void IABFailedToInitialize(string message) { Debug.Log("IABFailedToInitialize: " + message); }

	public void IABPurchased(string message)
	{
		// An id that is not in ProductIds gives index -1, and the array lookup throws before
		// anything is credited, saved or consumed.
		int coin = productCoins[Array.IndexOf(ProductIds, message)];
		if (MainSceneManager.Instance != null)
			MainSceneManager.Instance.AddCoin(coin);
		else if (StageSceneManager.Instance != null)
			StageSceneManager.Instance.AddCoin(coin);
		else
			Singleton<GameDataManager>.Instance.GetGameData().Coin += coin;

		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		BillingPlugin.Consume(message);
	}

	public void IABFailedToPurchase(string message)
	{
		MessageBox.Instance.Open(MessageBoxType.OK, "Purchase failed.\n" + message, null, null, null, Vector3.zero);
	}

	public void IABCancelledToPurchase(string message) { Debug.Log("IABCancelledToPurchase: " + message); }

	public void IABConsumed(string message) { Debug.Log("IABConsumed: " + message); }

	public void IABFailedToConsume(string message) { Debug.Log("IABFailedToConsume: " + message); }
}
