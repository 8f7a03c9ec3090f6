/*
 * When DropItem runs on the frame the right button goes down, it drops the contents of its parent
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemImage : MonoBehaviour
{
    public void DropItem()
    {
        if (Input.GetMouseButtonDown(1))
        {
            ItemBag.m_singleton.TryToDropItemFromBag(transform.parent);
        }
    }
}
