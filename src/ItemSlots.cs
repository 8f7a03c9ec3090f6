using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class ItemSlots : MonoBehaviour
{

    public static ItemSlots m_singleton;


    // Start is called before the first frame update
    void Start()
    {
        // Singleton initialization
        if (m_singleton != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_singleton = this;

        // Slots are the direct children in hierarchy order, so the topmost child is filled first.
        m_listSlots = new List<GameObject>();
        for (int i = 0, len = transform.childCount; i < len; i++)
        {
            m_listSlots.Add(transform.GetChild(i).gameObject);
        }
    }


    // Metod who returns first free slot from the bag
    public GameObject FindFirstEmptySlot()
    {
        foreach (var item in m_listSlots)
        {
            // Any child at all, item or image, marks a slot as occupied.
            if (item.transform.childCount == 0)
            {
                return item;
            }
        }
        return null;
    }
}
