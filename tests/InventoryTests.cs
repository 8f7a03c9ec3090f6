/*
 * Items are taken by a click into the first free slot of the ItemSlots singleton and dropped by a
 * right click in front of the camera. The tests check this through each slot's child names and the
 * active flags of each item's model and image. They also cover a full bag, a freed slot being
 * refilled, a second ItemSlots, repeated take and drop calls, and the frame a drop is allowed in.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Joins a slot's child names in order with "+", for example "Sword+Sword image" for an item
    /// followed by its image; an empty slot gives "".
    /// </summary>
    static string Children(GameObject slot)
    {
        string names = "";
        for (int i = 0; i < slot.transform.childCount; i++)
            names += (i > 0 ? "+" : "") + slot.transform.GetChild(i).name;
        return names;
    }

    [Fact]
    public void ClickTakesItemIntoFirstFreeSlotAndRightClickDropsItBeforeCamera()
    {
        InventoryScene.World w = InventoryScene.Build();
        Item sword = w.Items[0];
        InventoryScene.Click(sword);
        InventoryScene.Click(w.Items[1]);
        Assert.Equal("Sword+Sword image", Children(w.Slots.m_listSlots[0]));
        Assert.Equal("Shield+Shield image", Children(w.Slots.m_listSlots[1]));
        // Taking an item hides its 3D model and shows its image under the slot.
        Assert.False(sword.m_model.activeSelf);
        Assert.True(sword.m_image.activeInHierarchy);

        InventoryScene.RightClick(sword);
        Transform cam = w.Camera.transform;
        Assert.Equal(0, w.Slots.m_listSlots[0].transform.childCount);
        Assert.Null(sword.transform.parent);
        Assert.True(sword.m_model.activeInHierarchy);
        // The drop point is ten units along the camera's forward from its position.
        Assert.Equal(cam.position + cam.forward * 10, sword.m_model.transform.position);
        Assert.False(sword.m_image.activeSelf);
        // After the drop the image is hidden again and parented back under the item.
        Assert.Equal(sword.transform, sword.m_image.transform.parent);
    }

    [Fact]
    public void FullBagLeavesItemAndFreedSlotIsFilledFirst()
    {
        InventoryScene.World w = InventoryScene.Build();
        Item helmet = w.Items[3];
        // The bag holds three items, so the fourth click finds no free slot and the helmet stays
        // in the world where it was.
        for (int i = 0; i < 4; i++)
            InventoryScene.Click(w.Items[i]);
        Assert.Null(helmet.transform.parent);
        Assert.True(helmet.m_model.activeSelf);
        Assert.False(helmet.m_image.activeSelf);
        Assert.Equal(new Vector3(3, 0, 4), helmet.m_model.transform.position);

        // The middle slot freed: the helmet goes there, the item before its image.
        InventoryScene.RightClick(w.Items[1]);
        InventoryScene.Click(helmet);
        Assert.Equal("Helmet+Helmet image", Children(w.Slots.m_listSlots[1]));
        Assert.Equal("Potion+Potion image", Children(w.Slots.m_listSlots[2]));

        // A second ItemSlots is destroyed and the first stays the bag's slots.
        new GameObject("More slots").AddComponent<ItemSlots>();
        Host.Step();
        Assert.Same(w.Slots, ItemSlots.m_singleton);
    }

    [Fact]
    public void OnlyFirstTakeAndRightButtonDownAct()
    {
        InventoryScene.World w = InventoryScene.Build();
        Item sword = w.Items[0];
        // A take returns the image only the first time; the second call returns null.
        Assert.Same(sword.m_image, sword.TakeAndImageMe());
        Assert.Null(sword.TakeAndImageMe());
        Assert.False(sword.m_model.activeSelf);
        sword.DropAndHideMe(new Vector3(1, 2, 3));
        // The second drop is ignored, so the model stays at the first drop point.
        sword.DropAndHideMe(new Vector3(7, 7, 7));
        Assert.Equal(new Vector3(1, 2, 3), sword.m_model.transform.position);

        // The image's handler drops only in the frame the right button goes down.
        InventoryScene.Click(sword);
        ItemImage image = sword.m_image.GetComponent<ItemImage>();
        // Called before any press, DropItem does nothing.
        image.DropItem();
        Input.SetMouseButton(1, true);
        Host.Step();
        // The press was set before the step, so by this call the button is held rather than going
        // down, and the sword stays in its slot.
        image.DropItem();
        Assert.Equal("Sword+Sword image", Children(w.Slots.m_listSlots[0]));
    }
}
