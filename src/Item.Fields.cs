using UnityEngine;

public partial class Item : MonoBehaviour
{
    // The item in the world, and its image in a bag slot.
    public GameObject m_model;
    public GameObject m_image;
}
