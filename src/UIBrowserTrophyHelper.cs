/*
 * Keeps a collection index and a trophy index for one browser entry, and shows that trophy's name
 * on its label, looked up through TrophyData and Strings.
 */
using UnityEngine;

public class UIBrowserTrophyHelper : MonoBehaviour
{
    const int COLLIDERSIZE = 80;
    int _collection = -1;
    int _trophy = -1;
    public UILabel label;

    /// <summary>
    /// Worked out again from the two indices on every read, so it follows the latest Init or
    /// RefreshTrophy; both indices start at -1.
    /// </summary>
    public TrophyID trophyID
    {
        get
        {
            return TrophyData.GetCollectionTrophy(_collection, _trophy);
        }
    }

    public void Init(int sendCollection, int sendTrophy, UIBrowserTrophyOverlayHelper overlay)
    {
        
        _collection = sendCollection;
        _trophy = sendTrophy;

        label.text = Strings.Get(TrophyData.GetTrophyName(trophyID));
    }

    public void RefreshTrophy(int sendCollection, int sendTrophy)
    {
        _collection = sendCollection;
        _trophy = sendTrophy;

        label.text = Strings.Get(TrophyData.GetTrophyName(trophyID));
    }

    public int GetCollection()
    {
        return _collection;
    }

    public int GetTrophy()
    {
        return _trophy;
    }
}
