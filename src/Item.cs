/*
 * An item is either shown in the world as m_model or held as the UI object m_image, and
 * isModelTaken records which. Taking twice or dropping twice in a row does nothing the second
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Item : MonoBehaviour
{
    private string m_name;
    private string m_description;
    private int m_rarity;
    private bool isModelTaken;

    private void Awake()
    {
        isModelTaken = false;
    }

    public GameObject TakeAndImageMe()
    {
        if (isModelTaken == false)
        {
            isModelTaken = true;
            m_model.SetActive(false);
            m_image.SetActive(true);
            return m_image;
        }
        // Null tells the caller the item was already taken and no image was switched on.
        return null;
    }

    public void DropAndHideMe(Vector3 dropZone)
    {
        if (isModelTaken == true)
        {
            isModelTaken = false;
            m_model.SetActive(true);
            m_model.transform.position = dropZone;
            m_image.SetActive(false);
        }
    }
}
