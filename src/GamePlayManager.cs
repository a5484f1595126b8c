using UnityEngine;

/// <summary>
/// The mode being played and the undo of the last placement. Kept across scenes like GameData, so
/// the mode set by Restart or StartTimedMode holds in the reloaded scene.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    public static GamePlayManager INSTANCE;

    public GameType playStyle;
    public float timedGameTime = 120;

    [HideInInspector] public LastMove lastMove = new LastMove();
    /// <summary>
    /// True while the undone shape waits alone in the tray; placing it shows the others again.
    /// </summary>
    [HideInInspector] public bool lastMoveUsed;

    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);
    }

    /// <summary>
    /// Starts a new record; the kept copy stays until SetShapeUsed replaces it.
    /// </summary>
    public void ResetLastMove()
    {
        lastMove.shapeUsedBlockType = BlockType.Undefined;
        lastMove.goldAdded = 0;
        lastMove.scoreAdded = 0;
        lastMove.goldenPointsAdded = 0;
        lastMove.tiles.Clear();
        lastMove.tilesMatched.Clear();
    }

    /// <summary>
    /// Keeps the inactive copy out of the tray (under usedShapesParent, which the save skips when
    /// inactive), so ShapeManager's pool never deals it. The copy of the move before is destroyed.
    /// </summary>
    public void SetShapeUsed(GameObject shapeCopy)
    {
        if (lastMove.shapeCopy != null && lastMove.shapeCopy != shapeCopy)
        {
            Destroy(lastMove.shapeCopy);
        }

        lastMove.shapeCopy = shapeCopy;
        lastMove.shapeSlot = shapeCopy.transform.localPosition;
        shapeCopy.SetActive(false);
        shapeCopy.transform.SetParent(ShapeManager.INSTANCE.usedShapesParent);
    }

    /// <summary>
    /// Called as each block is placed, after the tile's type is kept in previousBlockType and
    /// before the block can match it.
    /// </summary>
    public void AddTileToLastMove(SimpleTile tile)
    {
        lastMove.tiles.Add(tile);
        lastMove.tilesMatched.Add(tile.matched);
    }

    /// <summary>
    /// Takes back the last placement: its tiles, blocks, score, gold and golden points, and brings
    /// its shape back alone to the tray. Only while the last-move button shows, as a cleared line,
    /// a game over or an undo hides it.
    /// </summary>
    public void ApplyLastMove()
    {
        if (lastMove.shapeCopy == null || !UIManager.INSTANCE.lastMoveButton.activeSelf)
            return;

        for (int i = 0; i < lastMove.tiles.Count; i++)
        {
            SimpleTile tile = lastMove.tiles[i];
            if (tile == null)
                continue;

            // Hidden at once so a save in this frame does not count the block.
            if (tile.correspondentBlock != null)
            {
                tile.correspondentBlock.gameObject.SetActive(false);
                Destroy(tile.correspondentBlock.gameObject);
            }
            tile.correspondentBlock = null;

            tile.blockType = tile.previousBlockType;
            tile.matched = lastMove.tilesMatched[i];
            tile.SetColor();
            tile.occupied = false;
            tile.transform.GetChild(0).gameObject.SetActive(true);
        }

        ScoreManager.INSTANCE.score -= lastMove.scoreAdded;
        ScoreManager.INSTANCE.DisplayScore();
        GoldManager.INSTANCE.AddGold(-lastMove.goldAdded);
        GoldManager.INSTANCE.goldenPoints -= lastMove.goldenPointsAdded;

        ShapeManager.INSTANCE.HideCurrentShapesForLastMove();

        GameObject shape = lastMove.shapeCopy;
        shape.transform.SetParent(ShapeManager.INSTANCE.transform);
        // Set before it wakes: the shape's Start takes this as its slot.
        shape.transform.localPosition = lastMove.shapeSlot;
        shape.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        shape.SetActive(true);
        ShapeManager.INSTANCE.shapesInTray.Add(shape);
        ShapeManager.INSTANCE.numberOfShapesInTray++;

        // The copy now belongs to the tray; one placement is taken back only once.
        lastMove.shapeCopy = null;
        lastMoveUsed = true;
        UIManager.INSTANCE.lastMoveButton.SetActive(false);
    }
}
