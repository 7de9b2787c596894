/// <summary>
/// None comes first, so it is zero and the default for unassigned fields.
/// </summary>
public enum GameResultProcessType {
 None, // 과거 호환
 NextStage, // 다음 스테이지 클리어
 RetryStage, // 본 스테이지 다시 넣기
 MoveToMainMenu, // 메뉴로 돌아가기
}
