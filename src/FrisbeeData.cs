/*
 * Holds the static catalogue of frisbees and their collections, and builds frisbee GameObjects
 * from it. The static constructor fills two tables once: six collections of ten frisbee IDs each,
 * and an entry array indexed by the integer value of FrisbeeID. Collection getters take a position
 * in the collection order, frisbee getters take an ID, and none of them check bounds.
 * CreateFrisbee and CreateFrisbeeForMenu both start from CreateBaseFrisbee, which loads the prefab
 * under a new root and sets its layer and render queue. The playable path then adds a collider,
 * audio and the Frisbee component, while the menu path strips trails and may scale the result.
 */
using UnityEngine;

public static class FrisbeeData
{
    /// <summary>
    /// Per-frisbee record. Any field an initializer in the static constructor leaves out keeps its
    /// default: a cost of 0, the unlock type's zero value, and a tilt of 90.
    /// </summary>
    private class FrisbeeDataEntry
    {
        public StringID name;
        public StringID description;
        public StringID flavorText;
        public string prefabPath;
        /// <summary>
        /// The entries marked StartsUnlocked or BonusLevel never set this, so
        /// GetFrisbeeCostToUnlock returns 0 for them.
        /// </summary>
        public int costToUnlock = 0;
        public FrisbeeUnlockType frisbeeUnlockType;
        /// <summary>
        /// Returned by GetFrisbeeMenuTilt. Most entries keep 90, frisbee006 sets 22, and several
        /// later entries set 45.
        /// </summary>
        public float menuTilt = 90;
    }

    public enum AnimationType
    {
        none,
        Wheel,
        Flipping,
        Spinning,
        WheelWaterBob,
        FlippingWaterBob,
        SpinningWaterBob,
        WaterBob,
    }

    /// <summary>
    /// Each channel is a 0–255 value divided by 255f to fit Unity's 0–1 float range. The
    /// three-argument Color constructor leaves alpha at 1.
    /// </summary>
    public static readonly Color specularColor = new Color(251/255f, 230/255f, 103/255f);

    /// <summary>
    /// The slot index is the integer value of a FrisbeeID, and every frisbee getter casts the ID
    /// straight to an index. A slot the constructor never assigns stays null, so a getter given
    /// that ID throws a NullReferenceException.
    /// </summary>
    private static readonly FrisbeeDataEntry[] _frisbees;
    /// <summary>
    /// This counts enum members, not array slots, so it is smaller than _frisbees.Length whenever
    /// FrisbeeID values leave gaps.
    /// </summary>
    private static readonly int _frisbeeCount;

    public const float DEFAULT_FRISBEE_RADIUS = 0.2f;
    /// <summary>
    /// Like the other paths here, this is relative to a Resources folder and has no file extension,
    /// as Resources.Load expects.
    /// </summary>
    public const string FRISBEE_PHYSICS_MATERIAL_PATH = "physics/frisbee";
    private const string FRISBEE_MODEL_GAMEOBJECT_NAME = "model";
    private const string COLLIDERMESH_PATH = "frisbees/frisbee_collider";

    /// <summary>
    /// Frisbee024 is one of the two entries built with FrisbeeUnlockType.StartsUnlocked in the
    /// constructor.
    /// </summary>
    public const FrisbeeID DEFAULTFRISBEE = FrisbeeID.Frisbee024;

    /// <summary>
    /// A named group of frisbee IDs tied to one achievement. The order of the frisbees array is the
    /// index that GetCollectionFrisbee uses.
    /// </summary>
    private class FrisbeeCollection
    {
        public StringID name;
        public string sprite;
        public FrisbeeID[] frisbees;
        /// <summary>
        /// Collection 0 does not set this, so its representative is this default, Frisbee001, which
        /// is also the first ID in its list.
        /// </summary>
        public FrisbeeID frisbeeCollectionRepresentative = FrisbeeID.Frisbee001;
        /// <summary>
        /// FindCollectionForAchievement matches on this string, so the value must be unique across
        /// collections for that lookup to return the intended index.
        /// </summary>
        public string achievementId;
        public StringID achievementText;
    }

    private static readonly FrisbeeCollection[] _collections;

    static FrisbeeData()
    {
        // The position in this array is the collection index used by every collection getter and
        // returned by both Find methods. For example, the entry whose achievementId is
        // FrisbeePopCollection is index 4.
        _collections = new FrisbeeCollection[]
        {
            new FrisbeeCollection
            {
                // The ten IDs are listed in display order, not numeric order. In this collection
                // GetCollectionFrisbee(0, 1) returns Frisbee008, not Frisbee002.
                name = StringID.FRISBEE_COLLECTION_1,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee001, FrisbeeID.Frisbee008, FrisbeeID.Frisbee003, FrisbeeID.Frisbee004, FrisbeeID.Frisbee006,
                    FrisbeeID.Frisbee002, FrisbeeID.Frisbee007, FrisbeeID.Frisbee010, FrisbeeID.Frisbee009, FrisbeeID.Frisbee005
                },
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_1,
                achievementId = "FrisbeeSportsCollection"
            },
            new FrisbeeCollection
            {
                name = StringID.FRISBEE_COLLECTION_2,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee014, FrisbeeID.Frisbee012, FrisbeeID.Frisbee011, FrisbeeID.Frisbee018, FrisbeeID.Frisbee020,
                    FrisbeeID.Frisbee013, FrisbeeID.Frisbee019, FrisbeeID.Frisbee017, FrisbeeID.Frisbee015, FrisbeeID.Frisbee016
                },
                frisbeeCollectionRepresentative = FrisbeeID.Frisbee016,
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_2,
                achievementId = "FrisbeeFoodCollection"
            },
            new FrisbeeCollection
            {
                name = StringID.FRISBEE_COLLECTION_3,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee024, FrisbeeID.Frisbee023, FrisbeeID.Frisbee022, FrisbeeID.Frisbee021, FrisbeeID.Frisbee026,
                    FrisbeeID.Frisbee025, FrisbeeID.Frisbee027, FrisbeeID.Frisbee029, FrisbeeID.Frisbee028, FrisbeeID.Frisbee030
                },
                frisbeeCollectionRepresentative = FrisbeeID.Frisbee024,
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_3,
                achievementId = "FrisbeeWhamOCollection"
            },
            new FrisbeeCollection
            {
                name = StringID.FRISBEE_COLLECTION_4,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee031, FrisbeeID.Frisbee039, FrisbeeID.Frisbee038, FrisbeeID.Frisbee032, FrisbeeID.Frisbee035,
                    FrisbeeID.Frisbee033, FrisbeeID.Frisbee040, FrisbeeID.Frisbee037, FrisbeeID.Frisbee034, FrisbeeID.Frisbee036
                },
                frisbeeCollectionRepresentative = FrisbeeID.Frisbee031,
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_4,
                achievementId = "FrisbeeCountriesCollection"
            },
            new FrisbeeCollection
            {
                name = StringID.FRISBEE_COLLECTION_5,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee066, FrisbeeID.Frisbee064, FrisbeeID.Frisbee067, FrisbeeID.Frisbee061, FrisbeeID.Frisbee062,
                    FrisbeeID.Frisbee065, FrisbeeID.Frisbee063, FrisbeeID.Frisbee068, FrisbeeID.Frisbee069, FrisbeeID.Frisbee070
                },
                frisbeeCollectionRepresentative = FrisbeeID.Frisbee061,
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_5,
                achievementId = "FrisbeePopCollection"
            },
            new FrisbeeCollection
            {
                name = StringID.FRISBEE_COLLECTION_6,
                frisbees = new FrisbeeID[]
                {
                    FrisbeeID.Frisbee057, FrisbeeID.Frisbee056, FrisbeeID.Frisbee051, FrisbeeID.Frisbee054, FrisbeeID.Frisbee055,
                    FrisbeeID.Frisbee058, FrisbeeID.Frisbee052, FrisbeeID.Frisbee059, FrisbeeID.Frisbee053, FrisbeeID.Frisbee060
                },
                frisbeeCollectionRepresentative = FrisbeeID.Frisbee051,
                achievementText = StringID.FRISBEE_COLLECTION_COMPLETE_TEXT_6,
                achievementId = "FrisbeeBonusCollection"
            }
        };

        // Enum.GetValues returns the values sorted by their unsigned magnitude, so the last
        // element holds the highest ID.
        var frisbeeIds = (FrisbeeID[])System.Enum.GetValues(typeof(FrisbeeID));
        int highestId = (int)frisbeeIds[frisbeeIds.Length - 1];
        // Sizing by the highest value plus one lets every ID be cast straight to an index. A
        // highest value of 59 gives 60 slots.
        _frisbees = new FrisbeeDataEntry[highestId + 1];
        _frisbeeCount = frisbeeIds.Length;

        // Each slot is chosen by the enum's integer value. For names and prefabs to line up, the
        // ID that maps to 0 must be the one whose strings are FRISBEE001.
        _frisbees[0] = new FrisbeeDataEntry { name = StringID.FRISBEE001_NAME, flavorText = StringID.FRISBEE001_FLAVOR, prefabPath = "frisbees/frisbee001", costToUnlock = 100 };
        _frisbees[1] = new FrisbeeDataEntry { name = StringID.FRISBEE002_NAME, flavorText = StringID.FRISBEE002_FLAVOR, prefabPath = "frisbees/frisbee002", costToUnlock = 500 };
        _frisbees[2] = new FrisbeeDataEntry { name = StringID.FRISBEE003_NAME, flavorText = StringID.FRISBEE003_FLAVOR, prefabPath = "frisbees/frisbee003", costToUnlock = 400 };
        _frisbees[3] = new FrisbeeDataEntry { name = StringID.FRISBEE004_NAME, flavorText = StringID.FRISBEE004_FLAVOR, prefabPath = "frisbees/frisbee004", costToUnlock = 4000 };
        _frisbees[4] = new FrisbeeDataEntry { name = StringID.FRISBEE005_NAME, flavorText = StringID.FRISBEE005_FLAVOR, prefabPath = "frisbees/frisbee005", costToUnlock = 3000 };
        _frisbees[5] = new FrisbeeDataEntry { name = StringID.FRISBEE006_NAME, flavorText = StringID.FRISBEE006_FLAVOR, prefabPath = "frisbees/frisbee006", costToUnlock = 6000, menuTilt = 22 };
        _frisbees[6] = new FrisbeeDataEntry { name = StringID.FRISBEE007_NAME, flavorText = StringID.FRISBEE007_FLAVOR, prefabPath = "frisbees/frisbee007", costToUnlock = 250 };
        _frisbees[7] = new FrisbeeDataEntry { name = StringID.FRISBEE008_NAME, flavorText = StringID.FRISBEE008_FLAVOR, prefabPath = "frisbees/frisbee008", costToUnlock = 2000 };
        _frisbees[8] = new FrisbeeDataEntry { name = StringID.FRISBEE009_NAME, flavorText = StringID.FRISBEE009_FLAVOR, prefabPath = "frisbees/frisbee009", costToUnlock = 750 };
        _frisbees[9] = new FrisbeeDataEntry { name = StringID.FRISBEE010_NAME, flavorText = StringID.FRISBEE010_FLAVOR, prefabPath = "frisbees/frisbee010", costToUnlock = 1000 };
        _frisbees[10] = new FrisbeeDataEntry { name = StringID.FRISBEE011_NAME, flavorText = StringID.FRISBEE011_FLAVOR, prefabPath = "frisbees/frisbee011", costToUnlock = 400 };
        _frisbees[11] = new FrisbeeDataEntry { name = StringID.FRISBEE012_NAME, flavorText = StringID.FRISBEE012_FLAVOR, prefabPath = "frisbees/frisbee012", costToUnlock = 100 };
        _frisbees[12] = new FrisbeeDataEntry { name = StringID.FRISBEE013_NAME, flavorText = StringID.FRISBEE013_FLAVOR, prefabPath = "frisbees/frisbee013", costToUnlock = 3000 };
        _frisbees[13] = new FrisbeeDataEntry { name = StringID.FRISBEE014_NAME, flavorText = StringID.FRISBEE014_FLAVOR, prefabPath = "frisbees/frisbee014", costToUnlock = 750 };
        _frisbees[14] = new FrisbeeDataEntry { name = StringID.FRISBEE015_NAME, flavorText = StringID.FRISBEE015_FLAVOR, prefabPath = "frisbees/frisbee015", costToUnlock = 2000 };
        _frisbees[15] = new FrisbeeDataEntry { name = StringID.FRISBEE016_NAME, flavorText = StringID.FRISBEE016_FLAVOR, prefabPath = "frisbees/frisbee016", costToUnlock = 500 };
        _frisbees[16] = new FrisbeeDataEntry { name = StringID.FRISBEE017_NAME, flavorText = StringID.FRISBEE017_FLAVOR, prefabPath = "frisbees/frisbee017", costToUnlock = 250 };
        _frisbees[17] = new FrisbeeDataEntry { name = StringID.FRISBEE018_NAME, flavorText = StringID.FRISBEE018_FLAVOR, prefabPath = "frisbees/frisbee018", costToUnlock = 6000, menuTilt = 45 };
        _frisbees[18] = new FrisbeeDataEntry { name = StringID.FRISBEE019_NAME, flavorText = StringID.FRISBEE019_FLAVOR, prefabPath = "frisbees/frisbee019", costToUnlock = 4000, menuTilt = 45 };
        _frisbees[19] = new FrisbeeDataEntry { name = StringID.FRISBEE020_NAME, flavorText = StringID.FRISBEE020_FLAVOR, prefabPath = "frisbees/frisbee020", costToUnlock = 1000, menuTilt = 45 };
        _frisbees[20] = new FrisbeeDataEntry { name = StringID.FRISBEE021_NAME, flavorText = StringID.FRISBEE021_FLAVOR, prefabPath = "frisbees/frisbee021", costToUnlock = 100 };
        _frisbees[21] = new FrisbeeDataEntry { name = StringID.FRISBEE022_NAME, flavorText = StringID.FRISBEE022_FLAVOR, prefabPath = "frisbees/frisbee022", costToUnlock = 2000 };
        // Entries that start unlocked give no cost and keep the 0 default.
        _frisbees[22] = new FrisbeeDataEntry { name = StringID.FRISBEE023_NAME, flavorText = StringID.FRISBEE023_FLAVOR, prefabPath = "frisbees/frisbee023", frisbeeUnlockType = FrisbeeUnlockType.StartsUnlocked };
        _frisbees[23] = new FrisbeeDataEntry { name = StringID.FRISBEE024_NAME, flavorText = StringID.FRISBEE024_FLAVOR, prefabPath = "frisbees/frisbee024", frisbeeUnlockType = FrisbeeUnlockType.StartsUnlocked };
        _frisbees[24] = new FrisbeeDataEntry { name = StringID.FRISBEE025_NAME, flavorText = StringID.FRISBEE025_FLAVOR, prefabPath = "frisbees/frisbee025", costToUnlock = 400 };
        _frisbees[25] = new FrisbeeDataEntry { name = StringID.FRISBEE026_NAME, flavorText = StringID.FRISBEE026_FLAVOR, prefabPath = "frisbees/frisbee026", costToUnlock = 1000 };
        _frisbees[26] = new FrisbeeDataEntry { name = StringID.FRISBEE027_NAME, flavorText = StringID.FRISBEE027_FLAVOR, prefabPath = "frisbees/frisbee027", costToUnlock = 750 };
        _frisbees[27] = new FrisbeeDataEntry { name = StringID.FRISBEE028_NAME, flavorText = StringID.FRISBEE028_FLAVOR, prefabPath = "frisbees/frisbee028", costToUnlock = 500 };
        _frisbees[28] = new FrisbeeDataEntry { name = StringID.FRISBEE029_NAME, flavorText = StringID.FRISBEE029_FLAVOR, prefabPath = "frisbees/frisbee029", costToUnlock = 250 };
        _frisbees[29] = new FrisbeeDataEntry { name = StringID.FRISBEE030_NAME, flavorText = StringID.FRISBEE030_FLAVOR, prefabPath = "frisbees/frisbee030", costToUnlock = 3000 };
        _frisbees[30] = new FrisbeeDataEntry { name = StringID.FRISBEE031_NAME, flavorText = StringID.FRISBEE031_FLAVOR, prefabPath = "frisbees/frisbee031", costToUnlock = 500 };
        _frisbees[31] = new FrisbeeDataEntry { name = StringID.FRISBEE032_NAME, flavorText = StringID.FRISBEE032_FLAVOR, prefabPath = "frisbees/frisbee032", costToUnlock = 500 };
        _frisbees[32] = new FrisbeeDataEntry { name = StringID.FRISBEE033_NAME, flavorText = StringID.FRISBEE033_FLAVOR, prefabPath = "frisbees/frisbee033", costToUnlock = 500 };
        _frisbees[33] = new FrisbeeDataEntry { name = StringID.FRISBEE034_NAME, flavorText = StringID.FRISBEE034_FLAVOR, prefabPath = "frisbees/frisbee034", costToUnlock = 500 };
        _frisbees[34] = new FrisbeeDataEntry { name = StringID.FRISBEE035_NAME, flavorText = StringID.FRISBEE035_FLAVOR, prefabPath = "frisbees/frisbee035", costToUnlock = 500 };
        _frisbees[35] = new FrisbeeDataEntry { name = StringID.FRISBEE036_NAME, flavorText = StringID.FRISBEE036_FLAVOR, prefabPath = "frisbees/frisbee036", costToUnlock = 500 };
        _frisbees[36] = new FrisbeeDataEntry { name = StringID.FRISBEE037_NAME, flavorText = StringID.FRISBEE037_FLAVOR, prefabPath = "frisbees/frisbee037", costToUnlock = 500 };
        _frisbees[37] = new FrisbeeDataEntry { name = StringID.FRISBEE038_NAME, flavorText = StringID.FRISBEE038_FLAVOR, prefabPath = "frisbees/frisbee038", costToUnlock = 500 };
        _frisbees[38] = new FrisbeeDataEntry { name = StringID.FRISBEE039_NAME, flavorText = StringID.FRISBEE039_FLAVOR, prefabPath = "frisbees/frisbee039", costToUnlock = 500 };
        _frisbees[39] = new FrisbeeDataEntry { name = StringID.FRISBEE040_NAME, flavorText = StringID.FRISBEE040_FLAVOR, prefabPath = "frisbees/frisbee040", costToUnlock = 500 };
        // The numbers in the names jump from 040 to 051 while the slots continue from 40. The enum
        // values must follow the same packing for these lookups to hit the right entry.
        _frisbees[40] = new FrisbeeDataEntry { name = StringID.FRISBEE051_NAME, flavorText = StringID.FRISBEE051_FLAVOR, prefabPath = "frisbees/frisbee051", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[41] = new FrisbeeDataEntry { name = StringID.FRISBEE052_NAME, flavorText = StringID.FRISBEE052_FLAVOR, prefabPath = "frisbees/frisbee052", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[42] = new FrisbeeDataEntry { name = StringID.FRISBEE053_NAME, flavorText = StringID.FRISBEE053_FLAVOR, prefabPath = "frisbees/frisbee053", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[43] = new FrisbeeDataEntry { name = StringID.FRISBEE054_NAME, flavorText = StringID.FRISBEE054_FLAVOR, prefabPath = "frisbees/frisbee054", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[44] = new FrisbeeDataEntry { name = StringID.FRISBEE055_NAME, flavorText = StringID.FRISBEE055_FLAVOR, prefabPath = "frisbees/frisbee055", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[45] = new FrisbeeDataEntry { name = StringID.FRISBEE056_NAME, flavorText = StringID.FRISBEE056_FLAVOR, prefabPath = "frisbees/frisbee056", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[46] = new FrisbeeDataEntry { name = StringID.FRISBEE057_NAME, flavorText = StringID.FRISBEE057_FLAVOR, prefabPath = "frisbees/frisbee057", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[47] = new FrisbeeDataEntry { name = StringID.FRISBEE058_NAME, flavorText = StringID.FRISBEE058_FLAVOR, prefabPath = "frisbees/frisbee058", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[48] = new FrisbeeDataEntry { name = StringID.FRISBEE059_NAME, flavorText = StringID.FRISBEE059_FLAVOR, prefabPath = "frisbees/frisbee059", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        _frisbees[49] = new FrisbeeDataEntry { name = StringID.FRISBEE060_NAME, flavorText = StringID.FRISBEE060_FLAVOR, prefabPath = "frisbees/frisbee060", frisbeeUnlockType = FrisbeeUnlockType.BonusLevel };
        // Entries 061 to 070 all set a 45-degree menu tilt, and their costs range from 100 up to
        // 32000.
        _frisbees[50] = new FrisbeeDataEntry { name = StringID.FRISBEE061_NAME, flavorText = StringID.FRISBEE061_FLAVOR, prefabPath = "frisbees/frisbee061", costToUnlock = 16000, menuTilt = 45 };
        _frisbees[51] = new FrisbeeDataEntry { name = StringID.FRISBEE062_NAME, flavorText = StringID.FRISBEE062_FLAVOR, prefabPath = "frisbees/frisbee062", costToUnlock = 32000, menuTilt = 45 };
        _frisbees[52] = new FrisbeeDataEntry { name = StringID.FRISBEE063_NAME, flavorText = StringID.FRISBEE063_FLAVOR, prefabPath = "frisbees/frisbee063", costToUnlock = 500, menuTilt = 45 };
        _frisbees[53] = new FrisbeeDataEntry { name = StringID.FRISBEE064_NAME, flavorText = StringID.FRISBEE064_FLAVOR, prefabPath = "frisbees/frisbee064", costToUnlock = 250, menuTilt = 45 };
        _frisbees[54] = new FrisbeeDataEntry { name = StringID.FRISBEE065_NAME, flavorText = StringID.FRISBEE065_FLAVOR, prefabPath = "frisbees/frisbee065", costToUnlock = 4000, menuTilt = 45 };
        _frisbees[55] = new FrisbeeDataEntry { name = StringID.FRISBEE066_NAME, flavorText = StringID.FRISBEE066_FLAVOR, prefabPath = "frisbees/frisbee066", costToUnlock = 8000, menuTilt = 45 };
        _frisbees[56] = new FrisbeeDataEntry { name = StringID.FRISBEE067_NAME, flavorText = StringID.FRISBEE067_FLAVOR, prefabPath = "frisbees/frisbee067", costToUnlock = 2000, menuTilt = 45 };
        _frisbees[57] = new FrisbeeDataEntry { name = StringID.FRISBEE068_NAME, flavorText = StringID.FRISBEE068_FLAVOR, prefabPath = "frisbees/frisbee068", costToUnlock = 100, menuTilt = 45 };
        _frisbees[58] = new FrisbeeDataEntry { name = StringID.FRISBEE069_NAME, flavorText = StringID.FRISBEE069_FLAVOR, prefabPath = "frisbees/frisbee069", costToUnlock = 1000, menuTilt = 45 };
        _frisbees[59] = new FrisbeeDataEntry { name = StringID.FRISBEE070_NAME, flavorText = StringID.FRISBEE070_FLAVOR, prefabPath = "frisbees/frisbee070", costToUnlock = 100, menuTilt = 45 };
    }

    /// <summary>
    /// Six with the table above. Valid collection indices run from 0 to this value minus one.
    /// </summary>
    public static int collectionCount
    {
        get { return _collections.Length; }
    }

    /// <summary>
    /// Resolves the stored StringID to display text here, whereas the frisbee name and flavor
    /// getters return the raw StringID for the caller to resolve.
    /// </summary>
    public static string GetCollectionName(int collection)
    {
        return Strings.Get(_collections[collection].name);
    }

    /// <summary>
    /// Returns whatever the collection initializer set. An index outside 0 to collectionCount-1
    /// throws IndexOutOfRangeException, as with the other collection getters.
    /// </summary>
    public static string GetCollectionSprite(int collection)
    {
        return _collections[collection].sprite;
    }

    public static FrisbeeID GetCollectionRepresentative(int collection)
    {
        return _collections[collection].frisbeeCollectionRepresentative;
    }

    /// <summary>
    /// Every collection in the table holds ten IDs, so this returns 10 for each valid index.
    /// </summary>
    public static int GetCollectionFrisbeeCount(int collection)
    {
        return _collections[collection].frisbees.Length;
    }

    /// <summary>
    /// Both indices go unchecked. For example, GetCollectionFrisbee(2, 0) returns Frisbee024, the
    /// first ID listed in the third collection.
    /// </summary>
    public static FrisbeeID GetCollectionFrisbee(int collection, int frisbee)
    {
        return _collections[collection].frisbees[frisbee];
    }

    public static string GetCollectionAchievementId(int collection)
    {
        return _collections[collection].achievementId;
    }

    public static string GetCollectionAchievementText(int collection)
    {
        return Strings.Get(_collections[collection].achievementText);
    }

    /// <summary>
    /// The value is a price only for frisbees bought with currency; unlock types that never set it
    /// read as 0.
    /// </summary>
    public static int GetFrisbeeCostToUnlock(FrisbeeID frisbee)
    {
        return _frisbees[(int)frisbee].costToUnlock;
    }

    /// <summary>
    /// Returns the key rather than the text, so callers pass it through Strings.Get themselves.
    /// </summary>
    public static StringID GetFrisbeeName(FrisbeeID frisbee)
    {
        return _frisbees[(int)frisbee].name;
    }

    public static StringID GetFrisbeeFlavor(FrisbeeID frisbee)
    {
        return _frisbees[(int)frisbee].flavorText;
    }

    public static float GetFrisbeeMenuTilt(FrisbeeID frisbee)
    {
        return _frisbees[(int)frisbee].menuTilt;
    }

    public static FrisbeeUnlockType GetFrisbeeFrisbeeUnlockType(FrisbeeID frisbeeID)
    {
        return _frisbees[(int)frisbeeID].frisbeeUnlockType;
    }

    /// <summary>
    /// Use this rather than an array length when counting real frisbees, because it ignores
    /// unfilled slots.
    /// </summary>
    public static int frisbeeCount
    {
        get { return _frisbeeCount; }
    }

    /// <summary>
    /// Builds a display-only copy: no collider, audio or Frisbee component is added, and trail
    /// effects are removed.
    /// </summary>
    public static GameObject CreateFrisbeeForMenu(FrisbeeID frisbeeId)
    {
        GameObject visualOnlyParent;
        Transform modelParent, modelTrans;
        // Menu copies are kept on a different layer from playable discs.
        var visualOnlyFrisbee = CreateBaseFrisbee(frisbeeId, Layers.MENU, out visualOnlyParent, out modelParent, out modelTrans);

        // GetComponentsInChildren searches the root and all descendants, including the loaded
        // prefab. Object.Destroy takes effect at the end of the current frame, not at once.
        var trails = visualOnlyFrisbee.GetComponentsInChildren<Trail>();
        foreach (var trail in trails){
            Object.Destroy(trail);
        }
        if (DeviceInfo.isIPad())
        {
            // A root scale of 1 becomes 5/6, about 0.833, on iPad.
            visualOnlyFrisbee.transform.localScale *= Globals.MODELDOWNSCALEFORIPAD;
        }
        return visualOnlyFrisbee;
    }

    /// <summary>
    /// Builds the playable disc. A missing collider mesh or physics material is only logged, so the
    /// method still returns a Frisbee, but one without a collider or with the default material.
    /// </summary>
    public static Frisbee CreateFrisbee(FrisbeeID frisbeeId)
    {
        GameObject frisbeeModelParent;
        Transform modelParent, modelTrans;
        // The playable disc uses the frisbee layer, unlike the menu copy.
        var frisbee = CreateBaseFrisbee(frisbeeId, Globals.LAYER_FRISBEE, out frisbeeModelParent, out modelParent, out modelTrans);
        // The "as" cast turns a failed load, or an asset that is not a Mesh, into null, which the
        // next check catches.
        var frisbeeColliderMesh = Resources.Load(COLLIDERMESH_PATH, typeof(Mesh)) as Mesh;

        if (frisbeeColliderMesh == null)
        {
            Debug.LogError("Unable to load frisbee collider at path: " + COLLIDERMESH_PATH);
        }
        else
        {
            // The collider goes on the instantiated prefab object, not on the new root that later
            // receives the Frisbee component.
            MeshCollider meshCollider = frisbeeModelParent.AddComponent<MeshCollider>();
            // Unity requires a convex mesh for a MeshCollider to collide with other mesh colliders
            // or to sit on a non-kinematic Rigidbody.
            meshCollider.convex = true;
            meshCollider.sharedMesh = frisbeeColliderMesh;
            
            var physicsMaterial = Resources.Load(FRISBEE_PHYSICS_MATERIAL_PATH, typeof(PhysicMaterial)) as PhysicMaterial;
            
            if (physicsMaterial != null)
            {
                meshCollider.material = physicsMaterial;
            }
            else
            {
               Debug.LogError("Unable to load physics material for frisbee");
            }
        }
            
        // Setting playOnAwake to false keeps the source silent when the object is created, so
        // sound plays only when code starts it.
        AudioSource frisbeeAudioSource = frisbee.AddComponent<AudioSource>();
        frisbeeAudioSource.playOnAwake = false;
        // The Frisbee component is added last, after the model, collider and audio exist.
        // InitialInit receives the prefab instance's transform and its "model" child.
        Frisbee frisbeeComponent = frisbee.AddComponent<Frisbee>();
        frisbeeComponent.InitialInit(modelParent, modelTrans);
        return frisbeeComponent;
    }
    
    /// <summary>
    /// Creates an empty root named after the ID and puts a prefab instance under it. The prefab
    /// instance and its "model" child come back through the out parameters. It throws if the prefab
    /// cannot be loaded and only logs the other lookup problems.
    /// </summary>
    static GameObject CreateBaseFrisbee(FrisbeeID frisbeeId, int layer, out GameObject frisbeeModelParent, out Transform frisbeeModelParentTrans, out Transform frisbeeModelTrans)
    {
        var data = _frisbees[(int)frisbeeId];
        // ToString on the enum gives the member name, for example "Frisbee024", as the root
        // object's name.
        var frisbee = new GameObject(frisbeeId.ToString());
        
        Object loaded = Resources.Load(data.prefabPath, typeof(GameObject));

        if (loaded == null)
        {
            // This is the only failure here that stops creation. Both public builders let the
            // exception pass on to their callers.
            throw new UnityException("Unable to load prefab for frisbee: " + frisbeeId);
        }

        frisbeeModelParent = (GameObject) Object.Instantiate(loaded);
        frisbeeModelParentTrans = frisbeeModelParent.transform;
        // The prefab is parented before the layer is set, so the recursive layer change below also
        // reaches every prefab child.
        frisbeeModelParentTrans.parent = frisbee.transform;

        // Looks for a child named "model" under the prefab instance. The renderer and render-queue
        // steps below use the transform it returns.
        frisbeeModelTrans = TransformUtility.FindChild(frisbeeModelParentTrans, FRISBEE_MODEL_GAMEOBJECT_NAME);
        if (frisbeeModelTrans == null)
        {
            Debug.LogError("No Frisbee model found for frisbee: " + frisbeeId + ". There should be a child object named: " + FRISBEE_MODEL_GAMEOBJECT_NAME);
        }

        // Both public builders pass their layer through here: MENU for menu copies and
        // LAYER_FRISBEE for playable discs.
        frisbee.transform.SetLayerRecursively(layer);

        var renderer = frisbeeModelTrans.renderer;
        if (renderer != null)
        {
            // Reading renderer.material makes a per-renderer copy of the material, so the
            // render-queue change affects only this disc and not the shared asset.
            var material = renderer.material;
            if (material != null)
            {
                // Just after Unity's Geometry queue (2000), so the disc draws after ordinary
                // opaque objects.
                material.renderQueue = Globals.RENDER_QUEUE_FRISBEE;
            }
            else
            {
                Debug.LogError("No material on frisbee model for: " + frisbeeId);
            }
        }
        else
        {
            Debug.LogError("No renderer on frisbee model for: " + frisbeeId);
        }

        return frisbee;
    }

    /// <summary>
    /// Linear scan that returns the first collection listing the ID. For example, Frisbee016
    /// returns 1 and Frisbee051 returns 5.
    /// </summary>
    public static int FindCollectionForFrisbee(FrisbeeID frisbee)
    {
        for (int i = 0; i < _collections.Length; ++i)
        {
            foreach (var f in _collections[i].frisbees)
            {
                if (f == frisbee)
                {
                    return i;
                }
            }
        }

        // Callers get -1 as a sentinel and must check for it before using the result as a
        // collection index.
        Debug.LogError("Frisbee " + frisbee + " was not found in any collection");
        return -1;
    }

    /// <summary>
    /// Reverse lookup from an achievement string to a collection index. For example,
    /// "FrisbeeFoodCollection" returns 1.
    /// </summary>
    public static int FindCollectionForAchievement(string achievementId)
    {
        for (int i = 0; i < _collections.Length; ++i)
        {
            // The string == operator compares by value and is ordinal and case-sensitive, so
            // "frisbeepopcollection" does not match.
            if (_collections[i].achievementId == achievementId)
            {
                return i;
            }
        }

        // Unlike FindCollectionForFrisbee, a miss here logs nothing and simply returns -1.
        return -1;
    }
}
