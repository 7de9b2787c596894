using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Framework.Sound;
using Achievements;

/// <summary>
/// 스테이지 보드. 블록 배치, 매칭, 아이템, 시간, 클리어와 게임오버를 맡는다.
/// </summary>
public class BoardManager : MonoBehaviour {
	public GameObject tilePrefab;
	public GameObject clearEffectPrefab;
	public GameObject gameOverEffectPrefab;

	const float TILE_WIDTH = 60f;
	const float TILE_HEIGHT = 72f;

	public readonly StateController StageState = new StateController();

	Tile[,] allTiles;
	List<TileObject> tiles = new List<TileObject>();
	TileObject selectedTile;
	TileObject[] hintTiles;
	UISprite timeBar;
	float timeLimit;
	float remainTime;
	float lastMatchTime = -100f;
	float feverEndTime;
	int combo;
	// Set when the stage is cleared or over: it stays ended, whatever sets StageState Active.
	bool isEnded;
	System.Random random = new System.Random();

	public bool IsHintMode { get { return hintTiles != null; } }
	public bool IsShuffling { get; set; }
	public bool IsBombMode { get; private set; }
	public bool IsTileObjectDown { get; set; }
	public int StageClearGrade { get; private set; }
	public int ScoreValue { get; private set; }
	public int RewardCoinValue { get; private set; }
	public float RealPlayTime { get; private set; }

	void Start() {
		StartCoroutine(StartStage());
	}

	IEnumerator StartStage() {
		// StageSceneManager.Start loads the stage file in this same frame.
		yield return null;
		StageData stageData = Singleton<StageDataManager>.Instance.StageData;
		timeLimit = remainTime = stageData.timeLimit;
		timeBar = StageSceneManager.Instance.timeProgressBar.GetComponent<UISprite>();
		BuildBoard(stageData.board);
		if (FindConnectablePair() == null)
			ShuffleBlockBoard(1, false);

		StageSceneManager.Instance.SetStage(Singleton<StageDataManager>.Instance.CurrentStage);
		StageSceneManager.Instance.SetScore(0);
		SoundManager.Instance.PlayOneShot("stage_game_start_voice");
		StageState.State = StateController.ControllerState.Active;
	}

	// '.' is empty, a digit a block of that code; the stage's rows keep an empty ring around
	// the blocks, so routes may run along the edge. z is the row; x counts a row's cells from
	// its right end, as it runs leftwards (GetWorldSpacePostion). Tiles are named by row and column.
	void BuildBoard(string[] rows) {
		int width = rows[0].Length;
		allTiles = new Tile[width, rows.Length];
		for (int z = 0; z < rows.Length; z++) {
			for (int column = 0; column < width; column++) {
				int x = width - 1 - column;
				Tile tile = new Tile { Point = new BoardPosition(x, z), TileCode = rows[z][column] - '0', Type = rows[z][column] == '.' ? ETileType.Empty : ETileType.Normal };
				allTiles[x, z] = tile;
				if (tile.Type == ETileType.Empty)
					continue;

				GameObject tileObj = NGUITools.AddChild(gameObject, tilePrefab);
				tileObj.name = "Tile_" + z + "_" + column;
				tileObj.transform.localPosition = GetWorldSpacePostion(tile.Point);
				TileObject tileObject = tileObj.GetComponent<TileObject>();
				tileObject.Tile = tile;
				tileObject.Board = this;
				tileObject.SetMark(false);
				tiles.Add(tileObject);
			}
		}
		Singleton<PathFinder>.Instance.Initialize(width, rows.Length);
	}

	void Update() {
		if (StageState.State != StateController.ControllerState.Active || isEnded)
			return;
		RealPlayTime += Time.deltaTime;
		remainTime -= Time.deltaTime;
		timeBar.fillAmount = remainTime / timeLimit;
		if (remainTime <= 0f)
			GameOver();
	}

	// x runs leftwards across the screen and z down it, so that PathManager's pieces face the way
	// the line goes: PathFinder's x - 1 move (Right) gets the right-facing pieces, z - 1
	// (Up) the top-facing ones.
	public static Vector3 GetWorldSpacePostion(BoardPosition position) {
		return new Vector3(-position.x * TILE_WIDTH, -position.z * TILE_HEIGHT, 0f);
	}

	public void OnTileClick(TileObject tileObject) {
		if (StageState.State != StateController.ControllerState.Active || isEnded || IsShuffling || tileObject.Tile.Type == ETileType.Empty)
			return;

		TileObject first = selectedTile;
		selectedTile = null;
		if (first != null)
			first.SetMark(false);

		if (IsBombMode) {
			IsBombMode = false;
			SoundManager.Instance.PlayOneShot("stage_bomb");
			RemovePair(tileObject, tiles.Find(t => t != tileObject && t.Tile.TileCode == tileObject.Tile.TileCode));
			CheckBoard();
		}
		else if (first == null) {
			selectedTile = tileObject;
			tileObject.SetMark(true);
			SoundManager.Instance.PlayOneShot("stage_block_click");
		}
		else if (first != tileObject) {
			if (first.Tile.TileCode == tileObject.Tile.TileCode && Singleton<PathFinder>.Instance.FindBestRoute(allTiles, 0, first.Tile, tileObject.Tile) >= 0) {
				List<PathStep> route = new List<PathStep>(Singleton<PathFinder>.Instance.GetRoutes());
				SoundManager.Instance.PlayOneShot("stage_block_match");
				RemovePair(first, tileObject);
				StartCoroutine(GetComponent<PathManager>().DrawPath(route, CheckBoard));
			}
			else {
				SoundManager.Instance.PlayOneShot("stage_block_not_match");
			}
		}
	}

	// Removes the pair and scores it: matches within COMBO_TIME of each other are combos, and
	// every FEVER_COMBO-th combo starts a fever that multiplies the score.
	void RemovePair(TileObject a, TileObject b) {
		ClearHint();
		foreach (TileObject tileObject in new[] { a, b }) {
			tileObject.Tile.Type = ETileType.Empty;
			tiles.Remove(tileObject);
			ParticleManager.Instance.PlayDestroyEffect(tileObject);
			Destroy(tileObject.gameObject);
		}
		SoundManager.Instance.PlayOneShot("stage_block_destroy");

		GameData gameData = Singleton<GameDataManager>.Instance.GetGameData();
		gameData.pairCount++;
		if (Time.time - lastMatchTime <= RewardTables.COMBO_TIME) {
			combo++;
			gameData.comboCount++;
			if (combo % RewardTables.FEVER_COMBO == 0) {
				feverEndTime = Time.time + RewardTables.FEVER_TIME;
				gameData.feverCount++;
				SoundManager.Instance.PlayOneShot("stage_fever_trigger");
			}
		}
		else {
			combo = 0;
		}
		lastMatchTime = Time.time;

		ScoreValue += RewardTables.PAIR_SCORE * (1 + combo) * (Time.time < feverEndTime ? RewardTables.FEVER_SCORE_MULTIPLIER : 1);
		RewardCoinValue += RewardTables.PAIR_COIN;
		StageSceneManager.Instance.SetScore(ScoreValue);
	}

	// After a removal: an empty board clears the stage; a board with no connectable pair
	// shuffles for free.
	void CheckBoard() {
		if (isEnded)
			return;
		if (tiles.Count == 0)
			StageClear();
		else if (FindConnectablePair() == null)
			ShuffleBlockBoard(1, false);
	}

	TileObject[] FindConnectablePair() {
		for (int i = 0; i < tiles.Count; i++)
			for (int j = i + 1; j < tiles.Count; j++)
				if (tiles[i].Tile.TileCode == tiles[j].Tile.TileCode && Singleton<PathFinder>.Instance.FindBestRoute(allTiles, 0, tiles[i].Tile, tiles[j].Tile) >= 0)
					return new[] { tiles[i], tiles[j] };
		return null;
	}

	public void EnableHintMode() {
		hintTiles = FindConnectablePair();
		if (IsHintMode)
			foreach (TileObject tileObject in hintTiles)
				tileObject.SetMark(true);
	}

	void ClearHint() {
		if (IsHintMode)
			foreach (TileObject tileObject in hintTiles)
				tileObject.SetMark(false);
		hintTiles = null;
	}

	// Mixes the remaining blocks' codes until a connectable pair exists (an empty board has
	// none to find). The shuffle item (isItem) pays for it here.
	public void ShuffleBlockBoard(int shuffleCount, bool isItem) {
		if (isItem) {
			StageSceneManager.Instance.AddCoin(-RewardTables.SHUFFLE_COIN_DECREASE);
			Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		}
		ClearHint();
		if (selectedTile != null)
			selectedTile.SetMark(false);
		selectedTile = null;

		do {
			for (int n = 0; n < shuffleCount; n++) {
				for (int i = tiles.Count - 1; i > 0; i--) {
					int j = random.Next(i + 1);
					int code = tiles[i].Tile.TileCode;
					tiles[i].Tile.TileCode = tiles[j].Tile.TileCode;
					tiles[j].Tile.TileCode = code;
				}
			}
		} while (tiles.Count > 0 && FindConnectablePair() == null);

		foreach (TileObject tileObject in tiles)
			tileObject.SetMark(false);
		IsShuffling = false;
	}

	public void EnableBombMode() {
		IsBombMode = true;
	}

	public bool IsTimeIncreasable() {
		return remainTime < timeLimit;
	}

	public void IncreaseRemainTime(float seconds) {
		remainTime = Math.Min(remainTime + seconds, timeLimit);
	}

	// The grade is 1 plus the number of gradeCutoffs (percent of the time bar) that the time
	// left reaches, at most 3.
	void StageClear() {
		float percent = remainTime * 100f / timeLimit;
		StageClearGrade = 1;
		foreach (int cutoff in Singleton<StageDataManager>.Instance.StageData.gradeCutoffs)
			if (percent >= cutoff)
				StageClearGrade++;
		StageClearGrade = Math.Min(StageClearGrade, 3);

		int stage = Singleton<StageDataManager>.Instance.CurrentStage;
		GameData gameData = Singleton<GameDataManager>.Instance.GetGameData();
		gameData.stageClearGrades[stage - 1] = Math.Max(gameData.stageClearGrades[stage - 1], StageClearGrade);
		gameData.OpenStage = Math.Max(gameData.OpenStage, stage + 1);
		gameData.stageCount++;
		EndStage();

		SoundManager.Instance.PlayOneShot("stage_clear");
		EffectSpawner.Instance.Spawn(clearEffectPrefab, gameObject, Vector3.zero).name = "ClearEffectObject";
	}

	void GameOver() {
		EndStage();
		SoundManager.Instance.PlayOneShot("stage_game_over");
		SoundManager.Instance.PlayOneShot("stage_game_over_voice");
		EffectSpawner.Instance.Spawn(gameOverEffectPrefab, gameObject, Vector3.zero).name = "GameOverEffectObject";
	}

	// A cleared or lost stage ends: the pairs' coins that the result shows are credited, and
	// the game data is saved.
	void EndStage() {
		StageState.State = StateController.ControllerState.Idle;
		isEnded = true;
		StageSceneManager.Instance.AddCoin(RewardCoinValue);
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
	}

	public void OnClearEffectEnd() {
		StageSceneManager.Instance.OpenResultDialog(true);
	}

	public void OnGameOverEffectEnd() {
		StageSceneManager.Instance.OpenResultDialog(false);
	}
}
