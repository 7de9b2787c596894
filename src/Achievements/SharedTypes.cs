/*
 * Shared enums, constant codes and a reporting interface for the Achievements namespace; several
 * of the enums pin explicit numeric values.
 */
namespace Achievements
{
 public enum MessageBoxType
 {
  OK = 0,
  YesNo = 1,
 }

 /// <summary>
 /// Holds only string constants, so it is used through its type name and its instances carry no
 /// data.
 /// </summary>
 public struct ProviderCodes
 {
  public const string NoCode = "NO";
  public const string LoCode = "LO";
  public const string FbCode = "FB";
  public const string GpCode = "GP";
  public const string KgCode = "KG";
 }

 public enum PathDirection
 {
  /// <summary>
  /// Unset is -1, so default(PathDirection), which is zero, means Right, not Unset.
  /// </summary>
  Unset = -1,
  Right = 0,
  Up = 1,
  Down = 2,
  Left = 3,
 }

 internal enum SwitchState
 {
  Off = 0,
  On = 1,
 }

 public enum AchievementType
 {
  UseCombo = 0,
  UseFever = 1,
  Do1000Pair = 2,
  ClearStage2 = 3,
  ClearStage4 = 4,
  ClearPuzzle = 5,
 }

 public interface IReportingService
 {
  void SetFlag(string key, bool value);
  string GetValue(string key);
  void Report(string message, string detail = null);
  void Log(string message);
 }

 public enum PlayMode
 {
  /// <summary>
  /// Numbering starts at 1, so default(PlayMode) is 0 and matches neither member.
  /// </summary>
  Once = 1,
  Loop = 2,
 }
}
