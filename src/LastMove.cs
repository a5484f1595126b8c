using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the last placement did, so the last-move button can take it back: the tiles it covered
/// (with whether each was matched before), what it earned, and an inactive copy of its shape with
/// the tray slot it came from.
/// </summary>
public class LastMove
{
    public BlockType shapeUsedBlockType;
    public int goldAdded;
    public int scoreAdded;
    public int goldenPointsAdded;

    public List<SimpleTile> tiles = new List<SimpleTile>();
    public List<bool> tilesMatched = new List<bool>();

    public GameObject shapeCopy;
    public Vector3 shapeSlot;
}
