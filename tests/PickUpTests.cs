/*
 * Checks one click on a faced laptop: it goes into the inventory, is hidden in the scene, adds its
 * 5 lb weight, is logged as "Pick Laptop" and shows its pick-up line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickUpTests
{
    [Fact]
    public void ClickOnAnObjectWithinReachPutsItIntoTheInventoryAndLogsIt()
    {
        Game.StartRound1();
        Game.Face(Game.Grabbable("Laptop").transform);

        Game.Do("click");

        GrabbableObject laptop = InventorySystem.current.inventory.Single();
        Assert.Equal("Laptop", laptop.objectName);
        Assert.False(laptop.gameObject.activeSelf);
        Assert.Equal(5f, InventorySystem.current.currentWeight);
        Assert.Equal("Pick Laptop", Actions.Instance.GetActions().Last().actionName);
        Assert.Contains("Laptop picked up. I definitely need this...", Game.Screen);
    }
}
