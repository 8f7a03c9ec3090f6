/*
 * A singleton that moves items between the world and the slots owned by ItemSlots. Taking an item
 * parents it and its image under the first empty slot. Dropping pulls them out and puts the model
 * back in front of the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBag : MonoBehaviour
{
    public static ItemBag m_singleton;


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
    }

    // Metod who puts an item in the first empty cell of the bag
    public void TryToPutItemIntoBag(Transform itemTransform)
    {
        // A slot counts as empty when it has no children. A full bag leaves the item untouched.
        var slot = ItemSlots.m_singleton.FindFirstEmptySlot();
        if (slot == null)
            return;
        var item = itemTransform.GetComponent<Item>();
        if (item != null)
        {
            var img = item.TakeAndImageMe();
            if (img != null)
            {
                img.transform.SetParent(slot.transform);
            }
            // The image is parented first, then SetAsFirstSibling makes the item child 0 and the
            // image child 1. TryToDropItemFromBag reads back exactly this layout.
            item.transform.SetParent(slot.transform);
            item.transform.SetAsFirstSibling();
        }
    }

    public void TryToDropItemFromBag(Transform slotTransform)
    {
        // A slot with fewer than two children throws here.
        Transform item = slotTransform.GetChild(0);
        Transform img = slotTransform.GetChild(1);
        // The image goes back under the item, so the two stay together while the item is out of
        // the bag.
        img.SetParent(item);
        item.SetParent(null);
        Item logickItem = item.GetComponent<Item>();
        // The drop point is 10 units along the main camera's forward from its position.
        var pos = Camera.main.transform.position + Camera.main.transform.forward * 10;

        logickItem.DropAndHideMe(pos);
    }
}
