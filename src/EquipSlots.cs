using UnityEngine;

/// <summary>
/// The 2D character's equipment: for each slot, the object that shows it from the front, the back
/// and the side.
/// </summary>
public class EquipSlots : MonoBehaviour
{
    public GameObject[] m_front;
    public GameObject[] m_back;
    public GameObject[] m_side;

    public void UpdateMyEquipmentFront()
    {
        ShowView(m_front, m_back, m_side);
    }

    public void UpdateMyEquipmentBack()
    {
        ShowView(m_back, m_front, m_side);
    }

    public void UpdateMyEquipmentSide()
    {
        ShowView(m_side, m_front, m_back);
    }

    // Hides before showing, so an object used by two views stays shown.
    void ShowView(GameObject[] shown, GameObject[] hidden, GameObject[] hiddenToo)
    {
        SetViewActive(hidden, false);
        SetViewActive(hiddenToo, false);
        SetViewActive(shown, true);
    }

    void SetViewActive(GameObject[] view, bool state)
    {
        if (view == null)
        {
            return;
        }
        foreach (GameObject slot in view)
        {
            if (slot != null)
            {
                slot.SetActive(state);
            }
        }
    }
}
