/*
 * Runs the game's states from the newscast through the tutorial, Round 1, Feedback, the
 * kit-building round and Round 2, checking what triggers each change. Shift+K skips the newscast
 * and Shift+H ends Round 1, and Game.StartBuildKit, Game.Round, FillKit and WalkIntoLivingRoom put
 * the game at later points. At each round's end the car's objects are scored and the completion
 * flag in PlayerPrefs is set, and feedback hands on to the next round. Several tests run in fixed
 * waits, so prompts are read only once enough time has passed for them to appear.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests
{
    [Fact]
    public void TheNewscastPausesMovementThenHandsOverToTheTutorialAfterItsLength()
    {
        Game.StartAt("HouseScene");
        Vector3 start = PlayerComponents.player.position;
        // Walking is held for 4.5 s during the newscast, yet the player does not move and the
        // state stays IntroVideo.
        Game.Do("hold W", "wait 4.5", "release W");
        Assert.Equal(GameManager.GameState.IntroVideo, Game.State);
        Assert.Equal(start.x, PlayerComponents.player.position.x, 2);
        Assert.Equal(start.z, PlayerComponents.player.position.z, 2);

        Game.Do("wait 0.6");

        // By 5.1 s the tutorial has started and the IntroVideo object is gone.
        Assert.Equal(GameManager.GameState.Tutorial, Game.State);
        Assert.False(GameObject.FindObjectsOfType<IntroVideo>().Any());
    }

    [Fact]
    public void ShiftKSkipsTheNewscast()
    {
        Game.StartAt("HouseScene");
        Game.Do("press LeftShift+K");
        Assert.Equal(GameManager.GameState.Tutorial, Game.State);
    }

    [Fact]
    public void TheTutorialsPromptsFollowThePlayersStepsIntoRound1()
    {
        Game.StartAt("HouseScene");
        Game.Do("press LeftShift+K", "wait 1");
        Assert.Contains("Hi! Welcome to your house.", Game.Screen);
        Game.Do("press W", "wait 2.5");
        Assert.Contains("Click on the car keys to pick them up.", Game.Screen);
        // Each prompt appears only after the step before it: moving, taking the keys, clicking
        // past the inventory and weight notes, then taking the cat carrier.
        Game.Take("Keys");
        Game.Do("wait 4");
        Assert.Contains("Below is your inventory bar.", Game.Screen);
        Game.Do("click", "wait 4");
        Assert.Contains("You can carry up to 30 lbs.", Game.Screen);
        Game.Do("click", "wait 1.5");
        Assert.Contains("Now, pick up the heavy cat carrier.", Game.Screen);
        Game.Take("Cat Carrier");
        Game.Do("wait 3");
        Assert.Contains("press the corresponding numbered inventory slot (#2)", Game.Screen);
        // Dropping slot 2, the cat carrier, moves the tutorial on to taking the keys to the car.
        Game.Do("press Alpha2", "wait 1.5");
        Assert.Contains("go to the garage to put the keys into the car", Game.Screen);
        Game.Face(Game.Car, 1.6f);
        Game.Do("click", "wait 2");
        Assert.Contains("head back into the living room", Game.Screen);
        // Putting the keys in the car alone still leaves the game in the tutorial.
        Assert.Equal(GameManager.GameState.Tutorial, Game.State);

        Game.Do("hold D", "wait 2.5", "release D");

        // Walking right for 2.5 s back into the living room starts Round 1.
        Assert.Equal(GameManager.GameState.Round1, Game.State);
        Game.Do("wait 2.5");
        Assert.Contains("You have 3 minutes to gather essential items", Game.Screen);
    }
}

public class CarAndFeedbackTests
{
    [Fact]
    public void ClickingTheCarMovesTheInventoryIntoIt()
    {
        Game.StartRound1();
        Game.Take("Laptop");
        Game.Take("Photo Album");
        Game.Face(Game.Car, 1.6f);

        string screen = Game.ClickAndRead();

        // The car receives the items in inventory order and the inventory is emptied.
        Assert.Equal(new[] { "Laptop", "Photo Album" }, InteractableCar.Instance.objects.Select(o => o.objectName));
        Assert.Empty(InventorySystem.current.inventory);
        Assert.Contains("You put 2 items into the car!", screen);
        Assert.Equal("Put 2 items in car", Actions.Instance.GetActions().Last().actionName);
    }

    [Fact]
    public void DuringTheBuildKitRoundTheCarOnlySaysOops()
    {
        Game.StartBuildKit();
        Game.Take("Flashlight");
        Game.Face(Game.Car, 1.6f);

        Game.Do("click");

        Assert.Empty(InteractableCar.Instance.objects);
        // In the build-kit round the car takes nothing and the flashlight stays in the inventory.
        Assert.Single(InventorySystem.current.inventory);
        Assert.Contains("Oops... I should place these essentials in the emergency supplies kit", Game.Screen);
    }

    [Fact]
    public void Round1EndsAfterItsTimeWithTheInventoryInTheCar()
    {
        Game.StartRound1();
        Game.Take("Laptop");
        HUDComponents hud = Object.FindObjectsOfType<HUDComponents>().Single();
        Game.Do("wait 2");
        Assert.True(hud.Timer.activeSelf);
        // Two seconds into the round the timer fill and the red bar's width have each dropped just
        // below 1.
        Assert.InRange(hud.Timer.GetComponent<RadialProgress>().LoadingBar.fillAmount, 0.97f, 0.995f);
        Assert.InRange(hud.Timer.GetComponent<TimerBar_Red>().bar1.transform.localScale.x, 0.97f, 0.995f);

        Game.Do("press LeftShift+H");

        Assert.Equal(GameManager.GameState.Feedback, Game.State);
        Assert.Equal("Laptop", InteractableCar.Instance.objects.Single().objectName);
        // Ending the round hides the timer, crosshair, inventory bar and popup, and moves the held
        // laptop into the car.
        Assert.False(hud.Timer.activeSelf || hud.Crosshair.activeSelf || hud.InventoryBar.activeSelf || hud.Popup.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Round1Completed"));
    }

    [Fact]
    public void FeedbackScoresTheCarsItemsThenLoadsTheBuildKitRound()
    {
        Game.StartRound1();
        foreach (string item in new[] { "Flashlight", "Batteries", "First Aid Kit", "Laptop" }) Game.Take(item);
        Game.Do("press LeftShift+H", "wait 12.5");

        Card1Components card1 = Object.FindObjectsOfType<Card1Components>().Single();
        // Four important items earn 1 star; the three fractions count them against 19, 8 and 17.
        Assert.Equal("You got 1 stars!", card1.NumStarsText.text);
        Assert.Equal(new[] { true, false }, card1.Stars.Take(2).Select(s => s.activeSelf));
        Assert.Equal(new[] { "4/19", "0/8", "0/17" }, card1.Fractions.Select(f => f.text));
        Assert.Equal(82, ((RectTransform)card1.YellowBars[0].transform).sizeDelta.x);
        Game.Do("wait 5", "click");
        Assert.Contains("TopText: The reason you got 1 stars...", Game.Screen);
        Assert.Contains("ImportantItems: Flashlight\nBatteries\nFirst Aid Kit\nLaptop\n", Game.Screen);
        // The second card's click after 5.5 s loads the house in the build-kit state.
        Game.Do("wait 5.5", "click", "wait 0.1");

        Assert.Equal("HouseScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.GameState.BuildKit, Game.State);
    }

    [Fact]
    public void FeedbackLeftToItsCountdownsSubmitsTheAnalyticsAndLoadsTheBuildKitRound()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartRound1();
        RecordID.GLOBAL_RECORD_ID = "4";

        // Left alone for 53 s, feedback runs through its countdowns, starts the build-kit round
        // and sends the record.
        Game.Do("press LeftShift+H", "wait 53");

        Assert.Equal(GameManager.GameState.BuildKit, Game.State);
        Assert.True(Game.Until(() => redcap.Records.ContainsKey("4")));
    }

    [Fact]
    public void TheStarsStopAtFive()
    {
        Game.StartAt("HouseScene");
        // Twenty-five important items are put straight into the car, more than enough to pass the
        // top score.
        for (int i = 0; i < 25; i++)
            InteractableCar.Instance.objects.Add(new GrabbableObject { objectName = "Item", importance = GrabbableObject.GrabbableObjectPriority.Important });

        Game.Round(GameManager.GameState.Feedback);
        Game.Do("wait 12.5");

        // The count is capped at five stars.
        Assert.Contains("You got 5 stars!", Game.Screen);
    }
}

public class KitRoundTests
{
    [Fact]
    public void TheKitRoundTicksTheChecklistFillsTheKitAndLeadsIntoRound2()
    {
        // Starting with Round 1 marked complete opens on the dream line instead of the newscast.
        Game.StartAt("HouseScene", round1Completed: true);
        Game.Do("wait 1");
        Assert.Contains("That was a crazy dream!", Game.Screen);
        Game.Do("wait 12.5", "press K", "wait 3");
        Assert.Contains("Time to prepare an emergency supplies kit.", Game.Screen);
        FloodKit kit = FloodKit.Instance;
        Assert.True(kit.checklist.activeSelf);
        Game.Take("Laptop");
        // Only kit items can be taken in this round; the laptop is refused.
        Assert.Empty(InventorySystem.current.inventory);

        Game.Take("Flashlight");
        Game.Do("wait 0.1");
        Assert.True(kit.checks[0].activeSelf);
        Assert.False(kit.checklistHighlight[0].activeSelf);
        // Taking the flashlight ticks the first checklist row and moves the highlight from it to
        // the second.
        Assert.True(kit.checklistHighlight[1].activeSelf);
        Assert.Contains("I can use this flashlight for the emergency kit...", Game.Screen);
        Game.Face(KitContainer.Instance.transform);
        Assert.Contains("You put 1 items into the emergency kit!", Game.ClickAndRead());

        Game.FillKit();
        Game.Do("wait 3");
        Assert.Contains("Nice job! Your emergency supplies kit is complete.", Game.Screen);
        Game.Do("wait 12");
        Assert.Contains("Now go back into the living room.", Game.Screen);
        Game.WalkIntoLivingRoom();

        Assert.Equal(GameManager.GameState.Round2, Game.State);
    }

    [Fact]
    public void InRound2TheKitGoesInTheCarAndTheLeverEndsTheRound()
    {
        Game.StartBuildKit();
        Game.FillKit();
        Game.Do("wait 15");
        Game.WalkIntoLivingRoom();
        GrabbableObject kit = Game.Grabbable("Emergency Supplies Kit");
        // The finished kit becomes an important grabbable weighing 29.
        Assert.Equal((29f, GrabbableObject.GrabbableObjectPriority.Important), (kit.weight, kit.importance));
        Game.Take("Emergency Supplies Kit");
        Assert.Equal(29f, InventorySystem.current.currentWeight);
        Game.Face(Game.Car, 1.6f);
        Game.Do("click", "wait 3");
        Assert.Contains("Great, You have loaded the kit into the car!", Game.Screen);
        LeverController lever = Object.FindObjectsOfType<LeverController>().Single();
        // Loading the kit into the car makes the lever usable.
        Assert.True(lever.canBeTriggered);

        Game.Face(lever.transform);
        Assert.Contains("Click on lever to turn off electricity.", Game.Screen);
        Game.Do("click");

        // The lever turns off every room light, ends Round 2 and sets its completion flag.
        Assert.False(lever.lightGarage.enabled || lever.lightLivingRoom.enabled || lever.lightKitchen.enabled || lever.lightBedroom.enabled || lever.lightBathroom.enabled);
        Assert.Equal(GameManager.GameState.Feedback, Game.State);
        Assert.Equal(1, PlayerPrefs.GetInt("Round2Completed"));
        Game.Do("wait 17.5", "click", "wait 5.5", "click", "wait 0.1");
        // Clicking through both feedback cards leads to the info scene.
        Assert.Equal("InfoScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Round2WarnsFortyFiveSecondsBeforeItsEnd()
    {
        Game.StartBuildKit();
        Game.Round(GameManager.GameState.Round2);
        Round2 round2 = Round2.Instance;

        Game.Do("wait 131");
        Game.Take("Laptop");
        // The laptop's thought is shown at 131 s; at 134.8 s the sign is still off.
        Game.Do("wait 3.8");
        Assert.False(round2.PowerSwitchSign.activeSelf);
        Game.Do("wait 2.5");

        // By 137.3 s the power switch sign and lever particles are on along with the warning text.
        Assert.True(round2.PowerSwitchSign.activeSelf && round2.LeverParticle.activeSelf);
        Assert.Contains("If you have your kit loaded in the car and are ready to go", Game.Screen);
        // the laptop's thought, shown for 5 s before the warning, is gone
        Assert.False(InventorySystem.current.popup.thoughtBubble.activeSelf);
    }
}
