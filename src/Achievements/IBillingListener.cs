/*
 * Declares the callbacks that in-app billing code raises for setup, purchase and consume outcomes,
 * each passing a single message string.
 */
namespace Achievements
{
 public interface IBillingListener
 {
  void IABInitialized(string message);
  void IABFailedToInitialize(string message);
  void IABPurchased(string message);
  void IABFailedToPurchase(string message);
  void IABCancelledToPurchase(string message);
  void IABConsumed(string message);
  void IABFailedToConsume(string message);
 }
}
