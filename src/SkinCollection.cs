/*
 * Tracks which skins are unlocked: skins with unlock level 1 always count, others once a
 * PlayerPrefs flag is stored for their index. CheckUnlocks flags each locked skin whose unlock
 * level the run reached and queues its index for showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinCollection : MonoBehaviour
{
    public static SkinCollection Instance;

    // Skins unlocked and not yet shown.
    public List<int> IndexList = new List<int>();

    private void Awake()
    {
        Instance = this;
    }

    public bool IsUnlocked(int index)
    {
        return GameManager.Instance.SkinStore.Skins[index].unlockLevel == 1 || PlayerPrefs.GetInt("SkinUnlocked" + index, 0) == 1;
    }

    public void CheckUnlocks(int level)
    {
        Skin[] skins = GameManager.Instance.SkinStore.Skins;
        for (int i = 0; i < skins.Length; i++)
        {
            if (!IsUnlocked(i) && skins[i].unlockLevel <= level)
            {
                PlayerPrefs.SetInt("SkinUnlocked" + i, 1);
                IndexList.Add(i);
            }
        }
    }
}
