/*
 * Clicking the world model puts its parent Item into the bag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemModel : MonoBehaviour
{
    private void OnMouseDown()
    {
        ItemBag.m_singleton.TryToPutItemIntoBag(transform.parent);
    }
}
