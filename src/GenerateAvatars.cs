/*
 * Rebuilds a grid of avatar choices every time it is enabled. Old children are destroyed, an
 * optional Facebook slot comes first, then one slot follows for each AvatarManager avatar, and
 * avatarSlotList and NumOfAvatars follow the grid's order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateAvatars : MonoBehaviour
{
    public GameObject AvatarPlatePrefab;
    UIGrid Grid;
    public List<AvatarSlot> avatarSlotList = new List<AvatarSlot>();
    int _numOfAvatars;
    public int NumOfAvatars
    {
        get
        {
            return _numOfAvatars;
        }
    }
    
    void Awake()
    {
        Grid = GetComponent<UIGrid>();
    }

    void OnEnable ()
    {
        GenerateSprites();
    }

    void GenerateSprites()
    {
        while (Grid.transform.childCount > 0)
        {
            NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
        }

        avatarSlotList.Clear();
        _numOfAvatars = AvatarManager.Instance.AvatarList.Count;

        // With 10 avatars and a stored offline Facebook id, NumOfAvatars is 11, the Facebook slot
        // is at list index 0, and avatar i sits at index i + 1.
        if (!string.IsNullOrEmpty(App.Player.Properties.offline_fb_id))
        {
            _numOfAvatars++;
            var prefabFB = NGUITools.AddChild(Grid.gameObject, AvatarPlatePrefab);
            AvatarSlot slotFB = prefabFB.GetComponent<AvatarSlot>();
            slotFB.SetAvatarSprite("facebook", App.Player.Properties.offline_fb_id);
            avatarSlotList.Add(slotFB);
        }

        int count = AvatarManager.Instance.AvatarList.Count;
        for (int i = 0; i < count; i++)
        {
            var prefab = NGUITools.AddChild(Grid.gameObject, AvatarPlatePrefab);
            AvatarSlot slot = prefab.GetComponent<AvatarSlot>();
            slot.SetAvatarSprite(i);
            avatarSlotList.Add(slot);
        }
        

        Grid.Reposition();
    }

    void OnDisable()
    {
        // Children are only hidden here; the next enable destroys and recreates them.
        NGUITools.SetActiveChildren(Grid.gameObject, false);
    }
}
