using UnityEngine;
using Achievements;

/// <summary>
/// 보드 위의 블록 하나. 탭을 BoardManager에 넘긴다.
/// </summary>
public class TileObject : MonoBehaviour {
	public Tile Tile { get; set; }
	public BoardManager Board { get; set; }

	public void OnPress(bool isDown) {
		Board.IsTileObjectDown = isDown;
	}

	public void OnClick() {
		Board.OnTileClick(this);
	}

	// Shows the block's sprite, with the mark while it is selected or hinted.
	public void SetMark(bool isMarked) {
		GetComponent<UISprite>().spriteName = "stage_block_" + Tile.TileCode.ToString("00") + (isMarked ? "_select" : "");
	}
}
