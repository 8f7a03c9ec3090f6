// Scene "inventory": a bag of three slots and four items in the world. Clicking a model puts its
// item in the first free slot; right-clicking an item's image drops it before the main camera.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class InventoryScene
{
    public class World
    {
        public ItemSlots Slots;
        public Item[] Items;
        public Camera Camera;
    }

    public static World Build()
    {
        Host.Reset();
        World w = new World();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        w.Camera = cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 5, -10);
        cam.transform.rotation = Quaternion.Euler(30, 0, 0);

        // The bag's UI: the slots are the children of the ItemSlots object, filled top first.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<ItemBag>();
        GameObject slots = new GameObject("Slots");
        slots.transform.SetParent(canvas.transform, false);
        w.Slots = slots.AddComponent<ItemSlots>();
        for (int i = 0; i < 3; i++)
            new GameObject("Slot" + i).transform.SetParent(slots.transform, false);

        // Each item: the Item on the root, its model (clickable) and its hidden image as children.
        string[] names = { "Sword", "Shield", "Potion", "Helmet" };
        w.Items = new Item[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = new GameObject(names[i]);
            go.transform.position = new Vector3(i * 2 - 3, 0, 4);
            Item item = go.AddComponent<Item>();
            item.m_model = new GameObject(names[i] + " model");
            item.m_model.AddComponent<ItemModel>();
            item.m_model.transform.SetParent(go.transform, false);
            item.m_image = new GameObject(names[i] + " image");
            item.m_image.AddComponent<Image>();
            item.m_image.AddComponent<ItemImage>();
            item.m_image.transform.SetParent(go.transform, false);
            item.m_image.SetActive(false);
            w.Items[i] = item;
        }
        Host.Step();
        return w;
    }

    /// <summary>A left click on the item's model: Unity sends OnMouseDown to the model.</summary>
    public static void Click(Item item)
    {
        item.m_model.SendMessage("OnMouseDown");
        Host.Step();
    }

    /// <summary>A right click on the item's image: its UI handler runs while the button is down.</summary>
    public static void RightClick(Item item)
    {
        Input.SetMouseButton(1, true);
        item.m_image.GetComponent<ItemImage>().DropItem();
        Host.Step();
        Input.SetMouseButton(1, false);
        Host.Step();
    }

    public static void Run()
    {
        World w = Build();
        Transform cam = w.Camera.transform;
        Console.WriteLine("main camera at " + cam.position + " looking along " + cam.forward);
        Print(w, "start", w.Items);
        foreach (Item item in w.Items)
        {
            Click(item);
            Print(w, "click " + item.name + " model", item);
        }
        RightClick(w.Items[1]);
        Print(w, "right-click Shield image", w.Items[1]);
        Click(w.Items[3]);
        Print(w, "click Helmet model", w.Items[3]);
    }

    static void Print(World w, string step, params Item[] items)
    {
        string slots = string.Join(" ", w.Slots.m_listSlots.Select(s =>
            "[" + (s.transform.childCount == 0 ? "-" : string.Join("+",
                Enumerable.Range(0, s.transform.childCount).Select(i => s.transform.GetChild(i).name))) + "]"));
        Console.WriteLine(step + ": slots " + slots);
        foreach (Item item in items)
        {
            Console.WriteLine("  " + item.name + " model " + (item.m_model.activeSelf ? "shown" : "hidden")
                + " at " + item.m_model.transform.position + ", image " + (item.m_image.activeSelf ? "shown" : "hidden"));
        }
    }
}
