/*
 * The key pickup on ObservationDeck and the inventory it goes into: reaching the pickup fills slot
 * 0. The Inventory button toggles the panel, and the slot's buttons use or drop the key, which
 * clears the slot. With space set to 0 the key is refused and stays the player's focus.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
    [Fact]
    public void ThePickedKeyFillsASlotTheInventoryButtonTogglesItAndTheSlotUsesAndDropsIt()
    {
        using World world = new World();
        DoorTests.GoToObservationDeck(world);
        // The panel is looked up while it is shown, so the reference still works after the toggle
        // below hides it.
        GameObject panel = GameObject.Find("InventoryPanel");
        // x = -17.6 is where the player walks over the key, which fills slot 0 and removes the
        // pickup object.
        DoorTests.Run(world, "A", -17.6f);
        Assert.Equal("Key", Inventory.instance.items.Single().name);
        Assert.Null(GameObject.Find("KeyPickup"));
        Image icon = World.Find<Image>("Slot0Icon");
        Assert.Equal("KeyIcon", icon.sprite.name);

        // The panel starts shown, so the first press hides it and the second shows it again.
        world.Type("button Inventory", "wait 1");
        Assert.False(panel.activeSelf);
        world.Type("button Inventory", "wait 1");
        Assert.True(panel.activeSelf);

        Assert.Contains("Usando Key", world.Type("click Slot0Use"));
        world.Type("click Slot0Remove");
        Assert.Empty(Inventory.instance.items);
        // Dropping the key empties the slot: no sprite, a disabled icon and a remove button that
        // no longer responds.
        Assert.Null(icon.sprite);
        Assert.False(icon.enabled);
        Assert.False(World.Find<Button>("Slot0Remove").interactable);
    }

    [Fact]
    public void AFullInventoryRefusesTheKeyWhichStaysInFocus()
    {
        using World world = new World();
        DoorTests.GoToObservationDeck(world);
        // A space of 0 makes the next pickup fail.
        world.Type("set Inventory Inventory space 0");
        Assert.Contains("Inventory Full!", DoorTests.Run(world, "A", -17.6f));
        Assert.Empty(Inventory.instance.items);
        // The refused pickup is not destroyed and stays as the player's focus.
        Assert.Same(World.Find<ItemPickup>("KeyPickup"), World.Find<CharacterMovement>("Player").focus);
    }
}
