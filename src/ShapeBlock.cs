/*
 * Handles one block of a shape, as a single block on the board. SimpleTile's trigger callbacks
 * link the block to the unoccupied tile under it. PlaceOnCorrespondent then snaps the block onto
 * that tile, marks the tile occupied and compares block types to decide the score, gold and
 * recolouring. Outside the Tutorial scene, each gain is also written to GamePlayManager.lastMove.
 * Blocks tagged "EraserBlock" instead track the tile they cover, and EraseBlock clears that tile.
 * PlaceOnCorrespondent uses the renderer cached in Start, so Start must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ShapeBlock : MonoBehaviour
{

    /// <summary>
    /// Set by SimpleTile.OnTriggerStay2D while this block overlaps an unoccupied tile, and set to
    /// null on exit. PlaceOnCorrespondent needs it to be non-null.
    /// </summary>
    [HideInInspector] public SimpleTile correspondentTile;

    public bool haveCorrespondent;

    private int colliderCount;

    private SVGImporter.SVGRenderer rend;

    /// <summary>
    /// The tile object under an eraser block, read by EraseBlock. It is written both by this
    /// class's trigger callbacks and by SimpleTile's.
    /// </summary>
    [HideInInspector] public GameObject correspondentForEraser;
    [HideInInspector] public bool hasCorrespondentForEraser;

    /// <summary>
    /// True when the object is tagged "EraserBlock", so the trigger callbacks below track tiles for
    /// erasing.
    /// </summary>
    private bool eraserBlock;

    /// <summary>
    /// When true, placement skips reparenting, last-move recording and every score and gold change.
    /// </summary>
    private bool isTutorial;

    public BlockType blockType; 

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SVGImporter.SVGRenderer>();
        if (gameObject.tag == "EraserBlock")
        {
            eraserBlock = true;
        }
        else
        {
            eraserBlock = false;
        }
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            isTutorial = true;
        }
        else
        {
            isTutorial = false;
        }
    }

    public void SetColorBasedOnType(BlockType bType)
    {
        blockType = bType;
        // Colour is applied only in the Colors theme; other themes keep the renderer's existing
        // colour.
        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            // Needed because ShapeManager.RestoreUsedBlocks calls this right after Instantiate,
            // before Start has cached the renderer.
            if (rend == null) rend = GetComponent<SVGImporter.SVGRenderer>();
            rend.color = ColorsManager.INSTANCE.FullAlphaColorFromColor(ColorsManager.INSTANCE.ThemeColorForBlockType(blockType));
        }
    }

    public void PlaceOnCorrespondent()
    {

    // The tween runs for 0.3 s, but all the tile and score state below changes at once.
    transform.DOMove(correspondentTile.transform.position, 0.3f).SetEase(Ease.OutBack);

    if (!isTutorial)
    {
        // Parents the block under the same used-block parent that RestoreUsedBlocks uses for saved
        // blocks.
        transform.SetParent(ShapeManager.INSTANCE.usedShapesParent);
    }
    transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        correspondentTile.occupied = true;
        correspondentTile.DeHighlight();
        correspondentTile.correspondentBlock = this;
        correspondentTile.transform.GetChild(0).gameObject.SetActive(false);
        // Drops the block and its first child by 10 sorting orders. RestoreUsedBlocks applies the
        // same offset, so placed and restored blocks draw at the same depth.
        rend.sortingOrder -= 10;
        transform.GetChild(0).GetComponent<SVGImporter.SVGRenderer>().sortingOrder -= 10;

        // Saved before the tile's type can be changed by Match or by the mismatch branch below.
        correspondentTile.previousBlockType = correspondentTile.blockType;

        if (!isTutorial)
        {
            GamePlayManager.INSTANCE.AddTileToLastMove(correspondentTile);
        }

        bool shapeMatchedType = false;
        if (blockType == BlockType.Matched)
        {
            shapeMatchedType = true;
        }

        bool tileMatchedType = false;
        if (correspondentTile.blockType == BlockType.Matched)
        {
            tileMatchedType = true;
        }

        // A match needs equal types or a Matched block. For example, Red on Red matches and
        // Matched on Blue matches, but Red on Blue does not.
        if (blockType == correspondentTile.blockType || shapeMatchedType)
        {
            // This is equivalent to "not both Matched". Gold, golden points and the explosion are
            // skipped only when a Matched block lands on a Matched tile, yet that case still
            // scores 2 below.
            if (shapeMatchedType && !tileMatchedType || !shapeMatchedType)
            {
                if (!isTutorial)
                {
                    GoldManager.INSTANCE.AddGold(1);
                    GamePlayManager.INSTANCE.lastMove.goldAdded++;
                    // Golden points add 2 with doubleUp on and 1 without, and each gain is
                    // recorded on lastMove.

                    if (GoldManager.INSTANCE.doubleUp)
                    {
                        GoldManager.INSTANCE.goldenPoints += 2;
                        GamePlayManager.INSTANCE.lastMove.goldenPointsAdded += 2;
                    }
                    else
                    {
                        GoldManager.INSTANCE.goldenPoints++;
                        GamePlayManager.INSTANCE.lastMove.goldenPointsAdded++;
                    }
                }
                if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
                {
                    EffectsManager.INSTANCE.SimpleExplosionAtPosition(transform.position, ColorsManager.INSTANCE.matchedColor, true);
                }
            }

            // Every match leaves the block Matched and calls Match, which turns the tile Matched
            // too.
            blockType = BlockType.Matched;
            rend.color = ColorsManager.INSTANCE.colorTheme.matched;
            correspondentTile.Match();
            if (!isTutorial)
            {
                ScoreManager.INSTANCE.AddScore(2, false);
                ScorePopUps.INSTANCE.AddToPopUpScore(2);
                GamePlayManager.INSTANCE.lastMove.scoreAdded += 2;
            }
        }
        else
        {
            // On a mismatch the unmatched tile takes the block's type and colour, while a matched
            // tile keeps its state.
            if (!correspondentTile.matched)
            {
                correspondentTile.blockType = blockType;
                correspondentTile.SetColor();
            }
            if (!isTutorial)
            {
                ScoreManager.INSTANCE.AddScore(1, false);
                ScorePopUps.INSTANCE.AddToPopUpScore(1);
                GamePlayManager.INSTANCE.lastMove.scoreAdded += 1;
            }
        }
        // Matters on the mismatch path: a block dropped on an already matched tile keeps its own
        // blockType but shows the matched colour.
        if (correspondentTile.matched) 
        {
            rend.color = ColorsManager.INSTANCE.colorTheme.matched;
        }

    }

    public void EraseBlock()
    {
        // Expects correspondentForEraser to be set. It only clears a tile that currently holds a
        // block.
        if (correspondentForEraser.GetComponent<SimpleTile>() != null && correspondentForEraser.GetComponent<SimpleTile>().occupied)
        {
            correspondentForEraser.GetComponent<SimpleTile>().Clear();
        }
    }

    IEnumerator OnTriggerStay2D(Collider2D other)
    {
        // Passes only eraser blocks or tutorial blocks. The check below then rejects tutorial
        // blocks as well, so only eraser blocks outside the tutorial record a tile.
        if (!eraserBlock && !isTutorial)
            yield break;

        // Defers the write until after the next physics step.
        yield return new WaitForFixedUpdate();
        if (other.GetComponent<SimpleTile>() != null && !isTutorial)
        {
            hasCorrespondentForEraser = true;
            correspondentForEraser = other.gameObject;
        }

    }

    IEnumerator OnTriggerExit2D(Collider2D other)
    {

        if (!eraserBlock && !isTutorial)
            yield break;

        yield return new WaitForFixedUpdate();
        // Clears the eraser's tile when it leaves any tile, under the same gating as
        // OnTriggerStay2D.
        if (other.GetComponent<SimpleTile>() != null && !isTutorial)
        {
            hasCorrespondentForEraser = false;
            correspondentForEraser = null;
        }

    }

}
