/*
 * Deals shapes into a three-slot tray from a pool of inactive shape copies. Start builds the pool
 * by copying each prefab as many times as its Shape.probability, so higher values are picked more
 * often. Setting numberOfShapesInTray to zero triggers FillWithNewShapes, so deleting the last
 * shape or buying new shapes refills the tray. A dealt shape leaves the pool and is replaced by a
 * fresh inactive copy. The class also rebuilds placed blocks and tray contents from saved data,
 * and runs the two gold-shop purchases.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShapeManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this only when it is still null, so the first instance keeps it.
    /// </summary>
    public static ShapeManager INSTANCE;

    public Transform usedShapesParent;
    [SerializeField] private GameObject usedBlockPrefabForSerialization;

    /// <summary>
    /// allShapes holds the prefabs, instantiatedShapes the inactive pool copies, and shapesInTray
    /// the shapes currently dealt.
    /// </summary>
    [SerializeField] private List<GameObject> allShapes;
    private List<GameObject> instantiatedShapes;
    public List<GameObject> shapesInTray;

    /// <summary>
    /// The setter refills the tray whenever the count reaches 0. Callers such as ShapeOptionDrop
    /// decrement it through this setter.
    /// </summary>
    [HideInInspector]
    public int numberOfShapesInTray
    {
        get { return _shapesInTray; }
        set
        {
            _shapesInTray = value;
            if (_shapesInTray == 0)
            {
                FillWithNewShapes();
            }
        }
    }
    private int _shapesInTray;

    /// <summary>
    /// A buffer that ShapeIdsInList rebuilds and returns on every call.
    /// </summary>
    private List<int> shapesIdsInTray;

    private DOTweenAnimation anim;

    /// <summary>
    /// Set by GoldenShapes and applied to the next fill only. FillWithNewShapes resets it.
    /// </summary>
    private bool goldenShapes;

    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<DOTweenAnimation>();
        instantiatedShapes = new List<GameObject>();
        for (int i = 0; i < allShapes.Count; i++)
        {
            var prob = allShapes[i].GetComponentInChildren<Shape>().probability;
            // For example, a prefab with probability 3 adds three inactive copies, and one with
            // probability 0 is never dealt.
            for (int j = 0; j < prob; j++)
            {
                GameObject shp = Instantiate(allShapes[i], Vector3.zero, Quaternion.identity);
                shp.transform.SetParent(this.transform);
                shp.SetActive(false);
                instantiatedShapes.Add(shp);
            }
        }
        shapesInTray = new List<GameObject>();
        // Triggers the first fill through the setter. shapesIdsInTray is not created until the
        // line below, which is why ShapeIdsInList creates it when null.
        numberOfShapesInTray = 0;

        shapesIdsInTray = new List<int>();
    }

    private GameObject NewShape()
    {
        while (true)
        {
            // Picks uniformly among all children of this object, the pool copies plus any dealt
            // shapes still parented here. It retries until it finds an inactive child whose
            // shapeID is not already in the tray. The loop has no limit, so at least one such
            // child must exist.
            int shapeIndex = Random.Range(0, this.transform.childCount);


            if (!ShapeIdsInList().Contains(this.transform.GetChild(shapeIndex).GetComponent<Shape>().shapeID))
            {
                if (!this.transform.GetChild(shapeIndex).gameObject.activeInHierarchy)
                {
                    // Removing the chosen shape from the pool keeps GetShapeObjectByID from
                    // returning a dealt shape. The new copy keeps the count for that ID unchanged.
                    instantiatedShapes.Remove(this.transform.GetChild(shapeIndex).gameObject);
                    CreateAnotherCopy(this.transform.GetChild(shapeIndex).gameObject);
                    return this.transform.GetChild(shapeIndex).gameObject;
                }
            }
        }
    }

    private void CreateAnotherCopy(GameObject orig)
    {
        GameObject newShape = Instantiate(orig, Vector3.zero, Quaternion.identity);
        newShape.transform.SetParent(this.transform);
        newShape.SetActive(false);
        instantiatedShapes.Add(newShape);
    }

    void FillWithNewShapes()
    {
        shapesInTray.Clear();

        for (int i = 0; i < 3; i++)
        {
            var newShape = NewShape();
            // Places the shapes at x = -3.5, 0 and 3.5 for i = 0, 1 and 2.
            newShape.transform.localPosition = new Vector3((i - 1) * 3.5f, 0, 0);
            newShape.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

            if (goldenShapes)
            {
                newShape.GetComponent<Shape>().golden = true;
            }
            else
            {
                newShape.GetComponent<Shape>().golden = false;
            }

            // Shapes whose ID is unlocked as golden are golden on every fill, whether or not
            // golden shapes were bought.
            if (GameData.INSTANCE.gameDataObject.unlockedGoldenShapesIDs != null)
            {
                if (GameData.INSTANCE.gameDataObject.unlockedGoldenShapesIDs.Contains(newShape.GetComponent<Shape>().shapeID))
                {
                    newShape.GetComponent<Shape>().golden = true;
                }
            }

            newShape.SetActive(true);
            // Goes through the setter, but the count only rises here, so it never hits 0 and never
            // starts a nested fill.
            numberOfShapesInTray++;
            shapesInTray.Add(newShape);
        }

        goldenShapes = false;

        anim.DORestart();
    }

    /// <summary>
    /// Rebuilds placed blocks from save data. Each block goes under usedShapesParent at its tile's
    /// local position, with the same sorting offset PlaceOnCorrespondent uses, and block and tile
    /// are linked both ways. No score or gold changes.
    /// </summary>
    public void RestoreUsedBlocks(List<SerializedUsedBlock> usedBlocks)
    {
        for (int i = 0; i < usedBlocks.Count; i++)
        {
            SerializedUsedBlock sBlock = usedBlocks[i];
            GameObject newUsedBlock = Instantiate(usedBlockPrefabForSerialization, Vector3.zero, Quaternion.identity);
            newUsedBlock.transform.SetParent(usedShapesParent);
            ShapeBlock sBlk = newUsedBlock.GetComponent<ShapeBlock>();
            sBlk.blockType = usedBlocks[i].usedBlockType;
            newUsedBlock.transform.localPosition = BoardManager.INSTANCE.GetTileById(sBlock.correspondentTileId).transform.localPosition;
            newUsedBlock.GetComponent<SVGImporter.SVGRenderer>().sortingOrder -= 10;
            // This runs before the new block's Start, so SetColorBasedOnType fetches the renderer
            // itself.
            sBlk.SetColorBasedOnType(sBlk.blockType);
            newUsedBlock.transform.GetChild(0).GetComponent<SVGImporter.SVGRenderer>().sortingOrder -= 10;
            sBlk.haveCorrespondent = true;
            sBlk.correspondentTile = BoardManager.INSTANCE.GetTileById(sBlock.correspondentTileId);
            sBlk.correspondentTile.correspondentBlock = sBlk;
        }
    }

    /// <summary>
    /// A linear search of the pool that returns the first copy with the ID, or null if none is
    /// left.
    /// </summary>
    public GameObject GetShapeObjectByID(int id)
    {
        for (int i = 0; i < instantiatedShapes.Count; i++)
        {
            if (instantiatedShapes[i].GetComponent<Shape>().shapeID == id)
                return instantiatedShapes[i];
        }

        return null;
    }

    public void RestoreShapesInTray(List<SerializedShapeInTray> serShapesInTray)
    {
        // Old tray shapes are only deactivated, not destroyed or returned to the pool.
        for (int i = 0; i < shapesInTray.Count; i++)
        {
            shapesInTray[i].SetActive(false);
        }
        shapesInTray.Clear();

        for (int i = 0; i < serShapesInTray.Count; i++)
        {
            // Each saved ID must still have a pooled copy, since a null result would fail here.
            Shape s = GetShapeObjectByID(serShapesInTray[i].shapeId).GetComponent<Shape>();
            // Leaves the pool with a replacement copy, as a dealt shape does in NewShape.
            instantiatedShapes.Remove(s.gameObject);
            CreateAnotherCopy(s.gameObject);
            s.blockType = serShapesInTray[i].shapeBlockType;
            s.restored = true;
            s.SetColor();
            s.transform.localPosition = new Vector3(serShapesInTray[i].posX, serShapesInTray[i].posY, 0);
            s.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            s.gameObject.SetActive(true);
            shapesInTray.Add(s.gameObject);
            // The running count is overwritten below. For example, after Start's fill it is 3, two
            // saved shapes raise it to 5, and the next assignment sets it to 2. With no saved
            // shapes it is set to 0, which deals three new shapes.
            numberOfShapesInTray++;
        }

        transform.localScale = new Vector3(1, 1, 1);


        numberOfShapesInTray = serShapesInTray.Count;

        if (GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn)
        {
            UIManager.INSTANCE.ShowContinueBlock();
        }
    }

    /// <summary>
    /// Spends gold only when the balance covers newShapesCost; otherwise it plays the error sound.
    /// It then logs a GameAnalytics design event and discards the tray.
    /// </summary>
    public void RefreshShapes()
    {
        if (GoldManager.INSTANCE.gold < GoldManager.INSTANCE.newShapesCost)
        {
            SoundManager.INSTANCE.PlaceShapeError();
            return;
        }
        GoldManager.INSTANCE.AddGold(-GoldManager.INSTANCE.newShapesCost);
        UIManager.INSTANCE.HideGoldShop();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GoldOptions:NewShapes");

        for (int i = 0; i < shapesInTray.Count; i++)
        {
            // Reparenting takes the shapes out of this object's children at once, so NewShape
            // cannot pick them while Destroy waits for the end of the frame.
            shapesInTray[i].transform.SetParent(usedShapesParent);
            shapesInTray[i].SetActive(false);
            Destroy(shapesInTray[i]);
        }

        // Triggers the refill. The destroyed shapes had already left the pool when dealt, so the
        // pool is unaffected.
        numberOfShapesInTray = 0;
    }

    public void GoldenShapes()
    {
        if (GoldManager.INSTANCE.gold < GoldManager.INSTANCE.goldenShapesCost)
        {
            SoundManager.INSTANCE.PlaceShapeError();
            return;
        }
        GoldManager.INSTANCE.AddGold(-GoldManager.INSTANCE.goldenShapesCost);
        UIManager.INSTANCE.HideGoldShop();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GoldOptions:GoldenShapes");

        // Must be set before the count is zeroed, because that refill reads it.
        goldenShapes = true;

        for (int i = 0; i < shapesInTray.Count; i++)
        {
            shapesInTray[i].transform.SetParent(usedShapesParent);
            shapesInTray[i].SetActive(false);
            Destroy(shapesInTray[i]);
        }

        numberOfShapesInTray = 0;
    }

    public void HideCurrentShapesForLastMove()
    {
        for (int i = 0; i < shapesInTray.Count; i++)
        {
            // Hides the shapes by zero scale, without deactivating them or changing the tray
            // count.
            shapesInTray[i].transform.localScale = Vector3.zero;
        }
    }

    public void ShowCurrentShapesAfterLastMove()
    {
        for (int i = 0; i < shapesInTray.Count; i++)
        {
            shapesInTray[i].transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        }

        // Also clears the last-move flag that ShapeOptionDrop checks after a delete.
        GamePlayManager.INSTANCE.lastMoveUsed = false;
    }

    /// <summary>
    /// Returns the shared buffer, which the next call clears, so callers must not keep it.
    /// </summary>
    private List<int> ShapeIdsInList()
    {
        if (shapesIdsInTray == null)
        {
            shapesIdsInTray = new List<int>();
        }
        shapesIdsInTray.Clear();

        for (int i = 0; i < shapesInTray.Count; i++)
        {
            shapesIdsInTray.Add(shapesInTray[i].GetComponent<Shape>().shapeID);
        }

        return shapesIdsInTray;
    }

}
