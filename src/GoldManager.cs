using UnityEngine;

/// <summary>
/// Gold and golden points, both kept in the save, and what the gold shop charges.
/// </summary>
public class GoldManager : MonoBehaviour
{
    public static GoldManager INSTANCE;

    [Header("Gold shop costs")]
    public int bombCost = 50;
    public int newShapesCost = 30;
    public int goldenShapesCost = 100;
    public int randomMultiplierCost = 75;

    /// <summary>
    /// Set while a rewarded video's doubling runs; a match then earns two golden points.
    /// </summary>
    [HideInInspector] public bool doubleUp;

    public int gold
    {
        get { return GameData.INSTANCE.gameDataObject.gold; }
    }

    public int goldenPoints
    {
        get { return GameData.INSTANCE.gameDataObject.goldenPoints; }
        set { GameData.INSTANCE.gameDataObject.goldenPoints = value; }
    }

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// A negative amount spends; callers check the cost against gold first.
    /// </summary>
    public void AddGold(int amount)
    {
        GameData.INSTANCE.gameDataObject.gold += amount;
    }
}
