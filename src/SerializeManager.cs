#region

using System.Collections.Generic;
using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// Saves the board, placed blocks, tray shapes and score into GameData, and reads them back on
/// start.
/// </summary>
public class SerializeManager : MonoBehaviour {

	#region Public Variables
	public static SerializeManager INSTANCE;

	[HideInInspector] public List<SerializedBoardTile> savedBoardTiles;
	[HideInInspector] public List<SerializedUsedBlock> savedUsedBlocks;
	[HideInInspector] public List<SerializedShapeInTray> savedShapesInTray;
	[HideInInspector] public GameState gameState;
	[HideInInspector] public bool gettingData;
	#endregion

	#region Private Variables
	#endregion

	#region Singleton implementation
	private void Awake()
    {
		// Unlike the other managers, a later instance replaces the earlier one.
		INSTANCE = this;
	}

	#endregion

	#region Main Functions
	/// <summary>
	/// Deserialize data into scene if exists a game in progress
	/// </summary>
	void Start(){
		// A missing or empty saved state gets a fresh GameState whose score is 0.
		if(GameData.INSTANCE.gameDataObject.gameState == null || GameData.INSTANCE.gameDataObject.gameState.emptyState){
			gameState = new GameState();
		}else{
			gameState = GameData.INSTANCE.gameDataObject.gameState;
		}

		if(GameData.INSTANCE.gameDataObject.savedBoardTiles != null){
			savedBoardTiles = GameData.INSTANCE.gameDataObject.savedBoardTiles;
		}else{
			// Missing saved lists are replaced in GameData; the local field is then filled by the
			// null check that follows.
			GameData.INSTANCE.gameDataObject.savedBoardTiles = new List<SerializedBoardTile>();
		}
		if(savedBoardTiles == null){
			savedBoardTiles = new List<SerializedBoardTile>();
		}

		if(GameData.INSTANCE.gameDataObject.savedUsedBlocks != null){
			savedUsedBlocks = GameData.INSTANCE.gameDataObject.savedUsedBlocks;
		}else{
			GameData.INSTANCE.gameDataObject.savedUsedBlocks = new List<SerializedUsedBlock>();
		}
		if(savedUsedBlocks == null){
			savedUsedBlocks = new List<SerializedUsedBlock>();
		}

		if(GameData.INSTANCE.gameDataObject.savedShapesInTray != null){
			savedShapesInTray = GameData.INSTANCE.gameDataObject.savedShapesInTray;
		}else{
			GameData.INSTANCE.gameDataObject.savedShapesInTray = new List<SerializedShapeInTray>();
		}

		if(GameData.INSTANCE.gameDataObject.gameState != null && GameData.INSTANCE.gameDataObject.gameState.gameOver){
			// After the scene's Starts, so the board it saves again is built and restored.
			UIManager.INSTANCE.Invoke("ShowGameOver", 0f);
		}

		if(savedShapesInTray == null){
			savedShapesInTray = new List<SerializedShapeInTray>();
		}

		// A first tile with a nonzero red value makes the saved data be wiped and the game
		// restarted instead of restored.
		if(savedBoardTiles.Count > 0 && savedBoardTiles[0].tileColorR != 0){
			DontSaveGameState();
			UIManager.INSTANCE.Restart();
		}
	}

	/// <summary>
	/// Clear location where game data is saved
	/// </summary>
	public void DontSaveGameState(){
		GameData.INSTANCE.gameDataObject.savedBoardTiles = new List<SerializedBoardTile>();
		GameData.INSTANCE.gameDataObject.savedUsedBlocks = new List<SerializedUsedBlock>();
		GameData.INSTANCE.gameDataObject.savedShapesInTray = new List<SerializedShapeInTray>();
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="paused">If set to <c>true</c> paused.</param>
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			// Saving on pause covers mobile apps that are killed in the background without a quit
			// event.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GetData(true);
			}
		}
	}
	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	void OnApplicationQuit(){
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GetData(true);
		}
	}

	#endregion

	#region Other Functions
	/// <summary>
	/// Fill scene with important values
	/// </summary>
	public void DeserializeIntoScene(){
		BoardManager.INSTANCE.RestoreTiles(savedBoardTiles);
		ShapeManager.INSTANCE.RestoreUsedBlocks(savedUsedBlocks);
		ShapeManager.INSTANCE.RestoreShapesInTray(savedShapesInTray);
		BonusMultipliersManager.INSTANCE.RestoreBonuses(GameData.INSTANCE.gameDataObject.savedMultiplierRowBonuses, GameData.INSTANCE.gameDataObject.savedMultiplierColumnBonuses);
		// Score goes through the property, so the restored value can also raise the stored high
		// score.
		ScoreManager.INSTANCE.score = GameData.INSTANCE.gameDataObject.gameState.score;
		ScoreManager.INSTANCE.DisplayScore();
		System.GC.Collect();
	}

	/// <summary>
	/// Collect scene data.
	/// </summary>
	/// <param name="andPush">If set to <c>true</c> and push.</param>
	public void GetData(bool andPush){
		// Only classic games are saved; a timed game is never stored for resume.
		if(GamePlayManager.INSTANCE.playStyle == GameType.Normal){
			StartCoroutine(GettingData(andPush));
		}
	}
	/// <summary>
	/// Collencting scene data and pushing data into saved object
	/// </summary>
	/// <returns>The getting data.</returns>
	/// <param name="andPush">If set to <c>true</c> and push.</param>
	IEnumerator GettingData(bool andPush)
	{
		savedBoardTiles.Clear();
		savedUsedBlocks.Clear();
		savedShapesInTray.Clear();

		gettingData = true;
		BoardManager.INSTANCE.SaveTiles();
		// Each step sets gettingData and clears it when done; waiting here keeps the lists filled
		// in order before the state is written.
		while(gettingData){
			yield return null;
		}
		SerializeUsedBlocks();
		while(gettingData){
			yield return null;
		}
		SerializeShapesInTray();
		while(gettingData){
			yield return null;
		}
		gameState.score = ScoreManager.INSTANCE.score;
		// Copies gameOver, usedContinue and eraserShapeOn from the saved state, so this reads
		// GameData's gameState and fails if it is null.
		gameState.gameOver = GameData.INSTANCE.gameDataObject.gameState.gameOver;
		gameState.usedContinue = GameData.INSTANCE.gameDataObject.gameState.usedContinue;
		gameState.eraserShapeOn = GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn;
		if(andPush){
			PushData();
		}
	}
	/// <summary>
	/// Pushs the data.
	/// </summary>
	public void PushData(){
		// Marks the state as real so the next Start restores it instead of starting a new game.
		gameState.emptyState=false;
		GameData.INSTANCE.gameDataObject.gameState = gameState;
		GameData.INSTANCE.gameDataObject.savedBoardTiles = savedBoardTiles;
		GameData.INSTANCE.gameDataObject.savedUsedBlocks = savedUsedBlocks;
		GameData.INSTANCE.gameDataObject.savedShapesInTray = savedShapesInTray;
		GameData.INSTANCE.gameDataObject.savedMultiplierRowBonuses = BonusMultipliersManager.INSTANCE.rowBonuses;
		GameData.INSTANCE.gameDataObject.savedMultiplierColumnBonuses = BonusMultipliersManager.INSTANCE.columnBonuses;
		// The lists are handed over by reference; clearing them in a later save also empties
		// GameData's copies until the next push.
		GameData.INSTANCE.SaveGameDataToFile();
	}

	#region Serialization of objects

	/// <summary>
	/// Serializes the simple tile and save it into the list
	/// </summary>
	/// <param name="tile">Tile.</param>
	public void SerializeSimpleTile(SimpleTile tile){
		SerializedBoardTile t = new SerializedBoardTile();
		t.tileID = tile.ID;
		t.tileBlockType = tile.blockType;
		t.tileOccupied = tile.occupied;
		t.tileMatched = tile.matched;

		savedBoardTiles.Add(t);
	}
	/// <summary>
	/// Serializes the placed blocks and save them into the list
	/// </summary>
	public void SerializeUsedBlocks(){
		savedUsedBlocks.Clear();
		gettingData = true;
		for(int i = 0; i < ShapeManager.INSTANCE.usedShapesParent.childCount; i++){
			if(ShapeManager.INSTANCE.usedShapesParent.GetChild(i).gameObject.activeInHierarchy){
				ShapeBlock shape = ShapeManager.INSTANCE.usedShapesParent.GetChild(i).GetComponent<ShapeBlock>();
				SerializedUsedBlock s = new SerializedUsedBlock();
				s.haveCorrespondent = shape.haveCorrespondent;
				// Reads correspondentTile.ID even when haveCorrespondent is false, so every active
				// placed block needs a tile.
				s.correspondentTileId = shape.correspondentTile.ID;
				s.usedBlockType = shape.blockType;
				savedUsedBlocks.Add(s);
			}
		}
		gettingData = false;
	}
	/// <summary>
	/// Serializes the shapes in the tray and save them into the list
	/// </summary>
	public void SerializeShapesInTray(){
		savedShapesInTray.Clear();
		gettingData = true;
		for(int i = 0; i < ShapeManager.INSTANCE.shapesInTray.Count; i++){
			Shape shape = ShapeManager.INSTANCE.shapesInTray[i].GetComponent<Shape>();
			SerializedShapeInTray s = new SerializedShapeInTray();
			s.shapeId = shape.shapeID;
			s.shapeBlockType = shape.blockType;
			// Local position is kept so restored tray shapes return to their slots.
			s.posX = shape.transform.localPosition.x;
			s.posY = shape.transform.localPosition.y;
			savedShapesInTray.Add(s);
		}
		gettingData = false;
	}

	#endregion

	#endregion
}

#region Serialized Objects

/// <summary>
/// Serialized tile on the board's tiles list.
/// </summary>
[System.Serializable]
public class SerializedBoardTile {
	public int tileID;
	public BlockType tileBlockType;
	public float tileColorR;
	public float tileColorG;
	public float tileColorB;
	public float tileColorA;
	public bool tileOccupied;
	public bool tileMatched;
}
/// <summary>
/// Serialized placed block for scene restore.
/// </summary>
[System.Serializable]
public class SerializedUsedBlock {
	public int correspondentTileId;
	public BlockType usedBlockType;
	public float tileColorR;
	public float tileColorG;
	public float tileColorB;
	public float tileColorA;
	public bool haveCorrespondent;
}
/// <summary>
/// Serialized shape in tray for scene restore.
/// </summary>
[System.Serializable]
public class SerializedShapeInTray {
	public int shapeId;
	public BlockType shapeBlockType;
	public float tileColorR;
	public float tileColorG;
	public float tileColorB;
	public float tileColorA;
	public float posX;
	public float posY;
}
/// <summary>
/// Serialized game state.
/// </summary>
[System.Serializable]
public class GameState {
	public bool emptyState;
	public int score;
	public bool gameOver;
	public bool usedContinue;
	public bool eraserShapeOn;

	/// <summary>
	/// A new state counts as empty until PushData clears the flag.
	/// </summary>
	public GameState(){
		score = 0;
		emptyState = true;
		usedContinue = false;
	}
}

#endregion
