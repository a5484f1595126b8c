/*
 * Holds one board cell. Trigger callbacks link overlapping ShapeBlocks to the tile, and
 * ShapeBlock.PlaceOnCorrespondent then marks it occupied. blockType is the tile's colour category.
 * SetColor, Recolor and Match change it, but repaint only in the Colors theme. Clear shrinks away
 * the placed block and frees the tile once the tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SimpleTile : MonoBehaviour
{
    public bool occupied;
    public bool highlighted;
    public bool matched;

    [HideInInspector] public ShapeBlock correspondentBlock;

    private SVGImporter.SVGRenderer rend;

    /// <summary>
    /// Captured from the renderer in Start. Recolor, Match and SetBaseColor change it, and Clear
    /// uses it as the explosion colour.
    /// </summary>
    [HideInInspector] public Color baseColor;
    [HideInInspector] public Color previousColor;

    public int ID;

    public BlockType blockType;
    public BlockType previousBlockType;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SVGImporter.SVGRenderer>();
        baseColor = rend.color;
    }

    public void Highlight()
    {
        // An occupied tile never highlights.
        if (!occupied)
        {
            highlighted = true;

        }
    }

    public void Particles()
    {
    }

    public void DeHighlight()
    {
        highlighted = false;
    }

    public void Clear()
    {
        // occupied stays true until the 0.65 s shrink completes, so OnTriggerStay2D will not link
        // a new block to the tile meanwhile. correspondentBlock must be set.
        correspondentBlock.transform.DOScale(0, 0.65f).SetEase(Ease.InOutQuad).OnComplete(() =>
         {
             correspondentBlock.gameObject.SetActive(false);
             occupied = false;
         });
        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            EffectsManager.INSTANCE.SimpleExplosionAtPosition(transform.position, baseColor, false);
        }
    }

    public void SetColor()
    {
        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            if (rend == null) rend = GetComponent<SVGImporter.SVGRenderer>();
            // Tiles use the low-alpha theme colour, while placed blocks use the full-alpha one.
            rend.color = ColorsManager.INSTANCE.LowAlphaColorFromColor(ColorsManager.INSTANCE.ThemeColorForBlockType(blockType));
        }
    }

    public void SetBaseColor()
    {
        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            if (rend == null) rend = GetComponent<SVGImporter.SVGRenderer>();
            baseColor = rend.color;
        }
    }

    /// <summary>
    /// matched is reset only in the Colors theme.
    /// </summary>
    public void Recolor()
    {
        // blockType is redrawn in every theme.
        blockType = BoardManager.INSTANCE.RandomBlockType();

        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            baseColor = ColorsManager.INSTANCE.ThemeColorForBlockType(blockType);
            if (rend == null) rend = GetComponent<SVGImporter.SVGRenderer>();
            rend.color = baseColor;
            matched = false;
        }
    }

    public void Match()
    {
        blockType = BlockType.Matched;
        matched = true;
        if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors)
        {
            baseColor = ColorsManager.INSTANCE.LowAlphaColorFromColor(ColorsManager.INSTANCE.colorTheme.matched);
            // Uses the renderer cached in Start without refetching it.
            rend.color = baseColor;
        }
    }

    IEnumerator OnTriggerStay2D(Collider2D other)
    {
        yield return new WaitForFixedUpdate();
        // A shape block is linked only while the tile is unoccupied. An eraser block is linked to
        // any tile.
        if (other.tag == "ShapeBlock")
        {
            Highlight();
            if (!occupied)
            {
                other.GetComponent<ShapeBlock>().correspondentTile = this;
                other.GetComponent<ShapeBlock>().haveCorrespondent = true;
            }
        }

        if (other.tag == "EraserBlock")
        {
            other.GetComponent<ShapeBlock>().hasCorrespondentForEraser = true;
            other.GetComponent<ShapeBlock>().correspondentForEraser = this.gameObject;
        }

    }

    IEnumerator OnTriggerExit2D(Collider2D other)
    {
        yield return new WaitForFixedUpdate();
        if (other.tag == "ShapeBlock")
        {
            // A shape block leaving the tile loses its link and the highlight.
            DeHighlight();
            other.GetComponent<ShapeBlock>().correspondentTile = null;
            other.GetComponent<ShapeBlock>().haveCorrespondent = false;
        }

        if (other.tag == "EraserBlock")
        {
            other.GetComponent<ShapeBlock>().hasCorrespondentForEraser = false;
            other.GetComponent<ShapeBlock>().correspondentForEraser = this.gameObject;
        }
    }
}
