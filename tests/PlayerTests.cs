/*
 * Tests the player's movement, the pick-up rules and the household interactions in three classes,
 * each starting from Round 1 unless stated. Positions and weights checked here follow from the
 * items taken: the laptop weighs 5, the photo album 2 and the cat carrier enough to cut walking
 * speed to two thirds. Actions.Instance.GetActions() is read after each interaction to see what
 * was logged last. The helpers LastAction and Thing rely on the scene holding exactly one instance
 * of the component asked for.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkingTests
{
    static Transform Player => PlayerComponents.player;

    [Fact]
    public void ThePlayerWalksAtFourMetresASecondWhereTheMouseTurnsIt()
    {
        Game.StartRound1();
        Game.Do("mouse 90 0");
        // A 90-degree mouse turn makes the player face +x.
        Assert.Equal(1f, Player.forward.x, 3);

        Game.Do("hold W", "wait 1", "release W");

        // One second of walking forward ends at x 9 with z unchanged at 5, and a step sound
        // played.
        Assert.Equal(9f, Player.position.x, 1);
        Assert.Equal(5f, Player.position.z, 2);
        Assert.StartsWith("step", Player.GetComponent<AudioSource>().lastOneShot.name);
    }

    [Fact]
    public void WeightSlowsThePlayerDownToAStopAtMaxWeight()
    {
        Game.StartRound1();
        Game.Take("Cat Carrier");
        Game.Do("hold S", "wait 1", "release S");
        // The cat carrier leaves two thirds of the 4 m/s speed, so one second walking back from z
        // 8.4 ends near 8.4 - 2.67 = 5.73.
        Assert.Equal(8.4f - 4 * (1 - 5 / 15f), Player.position.z, 1);

        Game.Take("Dumbbell");
        float z = Player.position.z;
        Game.Do("hold S", "wait 1", "release S");

        // Adding the dumbbell reaches maximum weight, and the player no longer moves at all.
        Assert.Equal(z, Player.position.z, 2);
    }

    [Fact]
    public void ANumberKeyDropsThatSlotInFrontOfThePlayer()
    {
        Game.StartRound1();
        Game.Take("Laptop");
        Game.Take("Photo Album");

        Game.Do("press Alpha1");

        GrabbableObject laptop = Game.Grabbable("Laptop");
        Assert.True(laptop.gameObject.activeSelf);
        Assert.Equal(Player.position.x, laptop.transform.position.x, 2);
        // The dropped laptop lands 0.3 to 0.6 m ahead of the player on z, level with it on x.
        Assert.InRange(laptop.transform.position.z, Player.position.z + 0.3f, Player.position.z + 0.6f);
        Assert.Equal("Photo Album", InventorySystem.current.inventory.Single().objectName);
        // Only the 2-pound photo album is left after the 5-pound laptop drops.
        Assert.Equal(2f, InventorySystem.current.currentWeight);
        Assert.Equal("Drop Laptop", Actions.Instance.GetActions().Last().actionName);
    }
}

public class PickUpRuleTests
{
    static string Dialogue => InventorySystem.current.popup.dialogueComponent.text;

    [Fact]
    public void ThePickUpMessageFollowsTheObjectsImportance()
    {
        Game.StartRound1();
        Game.Take("Laptop");
        // Each message matches the item's importance: need, could be useful, not sure.
        Assert.Equal("Laptop picked up. I definitely need this...", Dialogue);
        Game.Take("Photo Album");
        Assert.Equal("Photo Album picked up. That could be useful...", Dialogue);
        Game.Take("Board Game");
        Assert.Equal("Board Game picked up. Not sure if that's useful...", Dialogue);
    }

    [Fact]
    public void HandsHoldFourThingsAndTheBackpackSix()
    {
        Game.StartRound1();
        foreach (string item in new[] { "Flashlight", "Batteries", "First Aid Kit", "Laptop", "Photo Album" }) Game.Take(item);
        // With the hands only the first four items fit; the fifth stays in the scene and a red
        // "hands full" line is shown.
        Assert.Equal(4, InventorySystem.current.inventory.Count);
        Assert.True(Game.Grabbable("Photo Album").gameObject.activeSelf);
        Assert.StartsWith("<color=red>My hands are full!", Dialogue);
        Transform bar = Object.FindObjectsOfType<MoveIcon>().Single().transform;
        float x = bar.position.x;

        Game.Face(Object.FindObjectsOfType<CarryingMethod>().Single().transform);
        // Clicking the carrying method switches to the backpack, which shifts the inventory bar 50
        // to the left.
        Game.Do("click");
        Game.Take("Photo Album");
        Game.Take("Pillow");
        Game.Take("Dumbbell");

        // Six items now fit and every slot image is shown, while the dumbbell, a seventh, stays in
        // the scene.
        Assert.Equal(6, InventorySystem.current.inventory.Count);
        Assert.Equal(x - 50, bar.position.x, 2);
        Assert.All(InventorySystem.current.images, i => Assert.True(i.gameObject.activeSelf));
        Assert.True(Game.Grabbable("Dumbbell").gameObject.activeSelf);
    }

    [Fact]
    public void CarryingMaxWeightSaysItIsTooHeavyUntilSomethingIsDropped()
    {
        Game.StartRound1();
        Game.Take("Cat Carrier");
        Game.Take("Laptop");
        Game.Take("Canned Food");
        Assert.Equal("<color=red>It's too heavy to carry all of this! I should drop something...</color>", Dialogue);

        Game.Do("press Alpha1");

        // Dropping slot 1 brings the load under the maximum and the warning line is cleared.
        Assert.Equal("", Dialogue);
    }

    [Fact]
    public void TheTutorialLetsOnlyTheKeysAndTheCatCarrierBeTakenInTurn()
    {
        Game.StartAt("HouseScene");
        Game.Do("press LeftShift+K");
        Game.Take("Keys");
        // Before W is pressed in the tutorial, the keys cannot be taken yet.
        Assert.Empty(InventorySystem.current.inventory);
        Game.Do("press W");
        Game.Take("Laptop");
        Game.Take("Cat Carrier");
        // After W, items other than the keys, including the cat carrier, are still refused.
        Assert.Empty(InventorySystem.current.inventory);

        Game.Take("Keys");

        Assert.Equal("Keys", InventorySystem.current.inventory.Single().objectName);
    }
}

public class HouseholdTests
{
    static T Thing<T>() where T : Component => Object.FindObjectsOfType<T>().Single();
    static string LastAction => Actions.Instance.GetActions().Last().actionName;

    [Fact]
    public void TheDoorOpensAndClosesWithItsSounds()
    {
        Game.StartRound1();
        Door door = Thing<Door>();
        door.canOpen = false;
        Game.Face(door.transform);
        Game.Do("click");
        // While canOpen is false, clicking leaves the door shut.
        Assert.False(door.doorOpen);
        door.canOpen = true;
        Game.Do("wait 0.1");
        Assert.Contains("Click to open the door.", Game.Screen);
        Game.Do("click");
        Assert.True(door.doorOpen);
        Assert.Equal("Door_Open", door.doorObject.GetComponent<Animation>().lastPlayed);
        Assert.Equal("door opened", door.GetComponent<AudioSource>().lastOneShot.name);

        // The close click comes one second after opening, then 0.6 s lets the close play out.
        Game.Do("wait 1", "click", "wait 0.6");

        Assert.False(door.doorOpen);
        Assert.Equal("Door_Close", door.doorObject.GetComponent<Animation>().lastPlayed);
        Assert.Equal("door closed", door.GetComponent<AudioSource>().lastOneShot.name);
    }

    [Fact]
    public void TheSwitchTurnsItsLightOffAndOn()
    {
        Game.StartRound1();
        InteractableSwitch lightSwitch = Thing<InteractableSwitch>();
        Game.Face(lightSwitch.transform);
        Game.Do("click");
        Assert.False(lightSwitch._object.activeSelf);
        Assert.Equal("Light Switch Turned Off", LastAction);

        Game.Do("click");

        Assert.True(lightSwitch._object.activeSelf);
        Assert.Equal("Light Switch Turned On", LastAction);
    }

    [Fact]
    public void TheSinkFillsAndDrainsTwiceAtMost()
    {
        Game.StartRound1();
        Sink sink = Thing<Sink>();
        Game.Face(sink.transform);
        Game.Do("click");
        Assert.True(sink.stream.activeSelf);
        Assert.Equal("Sink Turned On", LastAction);
        Game.Do("wait 5.1");
        Assert.False(sink.stream.activeSelf);
        // After 5.1 s the stream stops with the water at height 1.9, and 5.1 s more drains it.
        Assert.Equal(1.9f, sink.water.transform.position.y, 2);
        Game.Do("wait 5.1");
        Assert.False(sink.water.activeSelf);
        Assert.Contains("Click to turn on the sink.", Game.Screen);
        Game.Do("click", "wait 10.2");
        // After the second fill and drain the tooltip's second line is empty.
        Assert.Equal("", sink.UITooltip()[1]);

        Game.Do("click");

        Assert.False(sink.stream.activeSelf);
        // A third click has no effect, so the sink logs only two uses.
        Assert.Equal(2, Actions.Instance.GetActions().Count(a => a.actionName == "Sink Turned On"));
    }

    [Fact]
    public void TheToiletFlushesTwiceThenIsClogged()
    {
        Game.StartRound1();
        Toilet toilet = Thing<Toilet>();
        Game.Face(toilet.transform);
        Game.Do("click", "wait 3", "click", "wait 3");
        Assert.Equal(2, Actions.Instance.GetActions().Count(a => a.actionName == "Toilet Flushed"));

        Game.Do("click");

        // The third click plays the clogged sound and logs the clog instead of a flush.
        Assert.Equal("clogged", toilet.GetComponent<AudioSource>().lastOneShot.name);
        Assert.Equal("Toilet Clogged", LastAction);
    }

    [Fact]
    public void ASingleUseThingGoesAway()
    {
        Game.StartRound1();
        Game.Face(Thing<SingleUseInteraction>().transform);
        Game.Do("click");
        // After one use no SingleUseInteraction is left in the scene.
        Assert.Empty(Object.FindObjectsOfType<SingleUseInteraction>());
    }
}
