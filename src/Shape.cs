/*
 * Drives one draggable shape: it follows the pointer while dragged and, on release, is placed,
 * used as an eraser, or snapped back to its tray slot. Start caches the shape's blocks, tray
 * position and collider size. Unless the shape is an eraser, restored, or a last-move copy, Start
 * also picks a block type and builds the grid offsets of its blocks. Placement needs every child
 * ShapeBlock to have found a board tile. Outside the tutorial, a successful placement records a
 * hidden copy for the last-move feature, moves the shape out of the tray, checks the board and
 * destroys the shape.
 */
#region

using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

#endregion

public class Shape : MonoBehaviour
{
	#region Public Variables
	public int shapeID;
    public BlockType blockType;
	[Range(1,10)] public int probability;

	/// <summary>
	/// Offsets of each block from the reference block, filled by SetShapeGridMap; the reference
	/// block itself is left out.
	/// </summary>
	[HideInInspector] public List<Vector3> gridPositions;
	[HideInInspector] public bool eraser;
	[HideInInspector] public bool restored;
	[HideInInspector] public bool golden;
	/// <summary>
	/// Set on the hidden copy kept for the last-move feature, so that copy's Start keeps the copied
	/// block type and colours.
	/// </summary>
	[HideInInspector] public bool lastMoveCreated;
	#endregion

	#region Private Variables
	private List<ShapeBlock> blocksInShape;
    private Vector3 refPosition;
	private Vector2 colliderSize;
	private bool isTutorial;
	#endregion

	#region Singleton implementation
	#endregion

	#region Main Functions
	/// <summary>
	/// If the shape is created,	 give it a random color
	/// </summary>
	void Start()
    {
		if(gameObject.tag == "Eraser"){
			eraser = true;
		}else{
			eraser = false;
		}

		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial"){
			isTutorial = true;
		}else{
			isTutorial = false;
		}

        blocksInShape = new List<ShapeBlock>();
        blocksInShape.AddRange(GetComponentsInChildren<ShapeBlock>());

        // The tray position and collider size captured here are what a rejected drop restores.
        refPosition = transform.localPosition;
        colliderSize = GetComponent<BoxCollider2D>().size;

		if(isTutorial)
			return;

		if (!eraser && !restored && !lastMoveCreated)
		{
			// Golden shapes get the Matched type; others draw a random type from the board.
			if(golden){
				blockType = BlockType.Matched;
			}else{
				blockType = BoardManager.INSTANCE.RandomBlockType();
			}

			SetColor();
		}
		if(!eraser){
			SetShapeGridMap();
		}
    }

	/// <summary>
	/// Set shape children to the selected color
	/// </summary>
	public void SetColor(){
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).GetComponent<ShapeBlock>().SetColorBasedOnType(blockType);
		}
	}


	/// <summary>
	/// Enlarges its scale
	/// </summary>
    void OnMouseDown()
    {
		if(!isTutorial){
			// Outside the tutorial, any open screen or pop-up makes the press do nothing,
			// including the scale-up.
			if (UIManager.INSTANCE.optionsScreenOn || UIManager.INSTANCE.gameOverOn || UIManager.INSTANCE.mainMenuOn || UIManager.INSTANCE.goldShopOn || UIManager.INSTANCE.tutorialOn || DailyRewardsPopUp.INSTANCE.isOn || RatePopUp.INSTANCE.isOn)
				return;
			ShapeOptionsTray.INSTANCE.ShowOptions();
		}

        transform.DOScale(new Vector3(0.95f, 0.95f, 0.95f), 0.5f).SetEase(Ease.OutBack);
        colliderSize = GetComponent<BoxCollider2D>().size;
    }
	/// <summary>
	/// Moves shape on World respect to its mouse position
	/// </summary>
	IEnumerator OnMouseDrag()
    {
		// Unity runs this as a coroutine on each frame the pointer drags the shape; it stops early
		// while an overlay is open.
		if(!isTutorial){
			if (UIManager.INSTANCE.optionsScreenOn || UIManager.INSTANCE.gameOverOn || UIManager.INSTANCE.mainMenuOn || UIManager.INSTANCE.goldShopOn || UIManager.INSTANCE.tutorialOn || DailyRewardsPopUp.INSTANCE.isOn || RatePopUp.INSTANCE.isOn)
				yield break;
		}

		if(Application.isMobilePlatform){
			// On mobile the shape is lifted 3 world units above the touch point; adding 10 to z
			// moves it off the camera plane that ScreenToWorldPoint returns for a pointer at depth
			// 0.
			transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 3, 10);
		}else{
			transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
		}
		// Uses a 2×2 collider while dragging; the cached size is put back on release.
		GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		yield return new WaitForFixedUpdate();
	}
	/// <summary>
	/// Let shape colorization because of being placed, or return to refPosition because of bad placing
	/// </summary>
    void OnMouseUp()
    {
		if(!isTutorial){
			if (UIManager.INSTANCE.optionsScreenOn || UIManager.INSTANCE.gameOverOn || UIManager.INSTANCE.mainMenuOn || UIManager.INSTANCE.goldShopOn || UIManager.INSTANCE.tutorialOn || DailyRewardsPopUp.INSTANCE.isOn || RatePopUp.INSTANCE.isOn)
			{
				// A blocked release undoes the press: the scale tween is killed and the shape
				// returns to tray scale 0.75 at its stored position.
				transform.DOKill();
				transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
				transform.localPosition = refPosition;
				GetComponent<BoxCollider2D>().size = colliderSize;
				return;
			}
			ShapeOptionsTray.INSTANCE.TryOptions();
			ShapeOptionsTray.INSTANCE.HideOptions();
		}
		
		GetComponent<BoxCollider2D>().size = colliderSize;

		// The eraser path returns early, skipping the garbage collection at the end.
		if (eraser && EraserWellPlaced())
		{
            for (int i = 0; i < blocksInShape.Count; i++)
            {
                blocksInShape[i].EraseBlock();
            }
            UIManager.INSTANCE.HideContinueBlock();
			BoardManager.INSTANCE.CheckBoard();
            CameraEffects.INSTANCE.SmallShake();
			SoundManager.INSTANCE.LineCompletedNormal();
			return;
		}
		else if (ShapeWellPlaced())
        {
			if(!isTutorial){
				GamePlayManager.INSTANCE.ResetLastMove();
				GamePlayManager.INSTANCE.lastMove.shapeUsedBlockType = blockType;

				// The copy is made before the blocks are placed, and its block links are cleared
				// so it holds no board tiles; it stays inactive and is handed to
				// GamePlayManager.SetShapeUsed.
				GameObject lastMoveShape = Instantiate(gameObject, transform.parent);
				lastMoveShape.transform.localPosition = refPosition;
				for (int i = 0; i < lastMoveShape.transform.childCount; i++)
				{
					lastMoveShape.transform.GetChild(i).GetComponent<ShapeBlock>().correspondentTile = null;
					lastMoveShape.transform.GetChild(i).GetComponent<ShapeBlock>().haveCorrespondent = false;
				}
				lastMoveShape.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
				lastMoveShape.GetComponent<Shape>().lastMoveCreated = true;
				lastMoveShape.SetActive(false);

				GamePlayManager.INSTANCE.SetShapeUsed(lastMoveShape);

				UIManager.INSTANCE.lastMoveButton.SetActive(true);
            }

			SoundManager.INSTANCE.PlaceShapeNormal();
            CameraEffects.INSTANCE.SmallShake();
            for (int i = 0; i < blocksInShape.Count; i++)
            {
                blocksInShape[i].PlaceOnCorrespondent();
            }

			if(isTutorial){
				transform.parent.GetComponent<TutorialStep>().DestroyLines();
			}
			if(!isTutorial){
				ScorePopUps.INSTANCE.PresentPopUpScore(transform.position);
				transform.SetParent(ShapeManager.INSTANCE.usedShapesParent);
				// The tray count and the tray list both drop this shape before it is destroyed, so
				// later tray logic no longer sees it.
				ShapeManager.INSTANCE.numberOfShapesInTray--;
				ShapeManager.INSTANCE.shapesInTray.Remove(gameObject);
				// Out of the tray first, so showing the hidden shapes does not shrink this one.
				if(GamePlayManager.INSTANCE.lastMoveUsed){
					ShapeManager.INSTANCE.ShowCurrentShapesAfterLastMove();
				}
				BoardManager.INSTANCE.CheckBoard();
				Destroy(gameObject);
			}
		}
        else
        {
            // A drop where any block lacks a tile snaps the shape back to its tray slot at 0.75
            // scale.
            transform.DOKill();
            transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            transform.localPosition = refPosition;

			if(!isTutorial){
            	SoundManager.INSTANCE.PlaceShapeError();
			}
        }

		System.GC.Collect();
    }

	#endregion

	#region Other Functions

	/// <summary>
	/// Checks shapeBlock's correspondents
	/// </summary>
	/// <returns><c>true</c>, if well placed was shaped, <c>false</c> otherwise.</returns>
	bool ShapeWellPlaced()
    {
        // Returns true only when every block has found a tile; a shape with no blocks counts as
        // placed.
        for (int i = 0; i < blocksInShape.Count; i++)
        {
            if (!blocksInShape[i].haveCorrespondent)
            {
                return false;
            }
        }
        return true;
    }
	/// <summary>
	/// Checks eraser block's correspondents
	/// </summary>
	/// <returns><c>true</c>, if well placed was erased, <c>false</c> otherwise.</returns>
	bool EraserWellPlaced(){
		for (int i = 0; i < blocksInShape.Count; i++)
		{
			if (!blocksInShape[i].hasCorrespondentForEraser)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Used to create a "map" of a shape so as to handle their correspondents
	/// </summary>
	void SetShapeGridMap(){
		gridPositions = new List<Vector3>();
		// Starts at (10,10), so block local positions are expected below 10. A block becomes the
		// reference only if it is at or left of, and at or below, the current one: blocks at
		// (0,0), (1,0) and (0,1) keep (0,0), leaving offsets (1,0) and (0,1).
		Vector3 reference = new Vector3(10,10,0);
		for(int i = 0; i < blocksInShape.Count; i++){
			if(reference.x >= blocksInShape[i].transform.localPosition.x){
				if(reference.y >= blocksInShape[i].transform.localPosition.y){
					reference = blocksInShape[i].transform.localPosition;
				}
			}
		}
		for(int i = 0; i < blocksInShape.Count; i++){
			Vector3 final = blocksInShape[i].transform.localPosition - reference;
			if(final != Vector3.zero)
				gridPositions.Add(final);
		}
	}

	#endregion
}
