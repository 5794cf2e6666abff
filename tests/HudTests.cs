/*
 * Drives a live round through the shared Game and Engine helpers and checks what the HUD shows in
 * response: the crosshair's tooltip and hand, hover tooltips, outlines, the weight clock, the
 * minimap and the action log. Most tests start in Round 1 and then face, take or wait, so each
 * assertion reads state left by the steps before it. Screen text is checked as "Header:" and
 * "Content:" lines. Scene objects are looked up with Single(), so a test fails at lookup if the
 * scene holds zero or several of that component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    static HUDComponents Hud => Object.FindObjectsOfType<HUDComponents>().Single();

    [Fact]
    public void TheCrosshairShowsTheLookedAtObjectsTooltipAndFlashesTheHand()
    {
        Game.StartRound1();
        Crosshair crosshair = Object.FindObjectsOfType<Crosshair>().Single();
        Game.Face(Game.Grabbable("Laptop").transform);
        Assert.Contains("Header: Laptop", Game.Screen);
        Assert.Contains("Content: <i><color=white> 5 lb</color></i>", Game.Screen);
        // Looking at a grabbable object makes the hand fully opaque and 200 wide.
        Assert.Equal((1f, 200f), (crosshair.hand.color.a, crosshair.hand.rectTransform.sizeDelta.x));
        Game.Do("wait 1.1");
        // After 1.1 s of looking the hand shows the closed sprite, and one more second brings back
        // the open one.
        Assert.Equal(crosshair.closehand, crosshair.hand.sprite);
        Game.Do("wait 1");
        Assert.Equal(crosshair.openhand, crosshair.hand.sprite);

        PlayerComponents.playerControl.movePlayer(new Vector3(5, 1, 5));
        Game.Do("wait 0.1");

        // Moving the player away takes the tooltip off screen and drops the hand to half opacity.
        Assert.DoesNotContain("Header:", Game.Screen);
        Assert.Equal(0.5f, crosshair.hand.color.a);
    }

    [Fact]
    public void ATooltipTriggerShowsItsTooltipAfterItsDelayAndHidesItOnExit()
    {
        Game.StartRound1();
        Hud.Crosshair.SetActive(false);
        TooltipTrigger trigger = Scenes.UI("Help", Hud.transform).AddComponent<TooltipTrigger>();
        (trigger.header, trigger.content) = ("Help", "Pick up what matters.");

        // A null event is passed, so these handlers are exercised without any pointer data.
        trigger.OnPointerEnter(null);
        Game.Do("wait 0.4");
        // Nothing is shown at 0.4 s but the content appears by 0.6 s, so the trigger's delay lies
        // between those two times.
        Assert.DoesNotContain("Pick up what matters.", Game.Screen);
        Game.Do("wait 0.2");
        Assert.Contains("Content: Pick up what matters.", Game.Screen);
        trigger.OnPointerExit(null);

        // Exit hides the tooltip at once, with no wait in between.
        Assert.DoesNotContain("Pick up what matters.", Game.Screen);
    }

    [Fact]
    public void OutlinesHighlightWhatThePlayerLooksAt()
    {
        Game.StartRound1();
        GrabbableObject laptop = Game.Grabbable("Laptop");
        Game.Face(laptop.transform);
        Assert.True(laptop.GetComponent<Outline>().enabled);
        // The laptop's child named "Model" carries its own Outline, which must be on and magenta
        // while the laptop is faced.
        Outline model = laptop.transform.Cast<Transform>().Single(t => t.name == "Model").GetComponent<Outline>();
        Assert.Equal((true, Color.magenta), (model.enabled, model.OutlineColor));
        Outline car = Game.Car.GetComponent<Outline>();
        Assert.False(car.enabled);

        // Turning to the car moves the highlight: the laptop's outline goes off and the car's
        // comes on.
        Game.Face(Game.Car, 1.6f);

        Assert.False(laptop.GetComponent<Outline>().enabled);
        Assert.True(car.enabled);
    }

    [Fact]
    public void TheWeightClockFollowsTheWeightCarried()
    {
        Game.StartRound1();
        Transform pointer = Object.FindObjectsOfType<WeightClockUI>().Single().transform;
        WeightColorChange colour = Object.FindObjectsOfType<WeightColorChange>().Single();
        Image fill = Object.FindObjectsOfType<WeightRadialProgress>().Single().WeightLoadingBar;
        Game.Take("Cat Carrier");
        // With only the cat carrier the pointer sits at 240 degrees and the bar is two thirds
        // full, a moderate load.
        Assert.Equal(240f, pointer.eulerAngles.z, 1);
        Assert.Equal(colour.colorModerate, colour.myImage.color);
        Assert.Equal(0.666f, fill.fillAmount, 2);

        Game.Take("Laptop");
        Game.Take("Canned Food");

        // These three items reach the limit: the pointer reaches 0 degrees and the bar is full.
        Assert.Equal(0f, pointer.eulerAngles.z, 1);
        Assert.Equal(1f, fill.fillAmount, 2);
        Game.Do("wait 0.5");
        // The colour is only checked half a second later and may be moderate or heavy.
        Assert.Contains(colour.myImage.color, new[] { colour.colorModerate, colour.colorHeavy });
    }

    [Fact]
    public void TheMinimapShowsFromTheFirstGameAndHighlightsAndNamesTheRoomEntered()
    {
        Game.StartAt("MenuScene");
        // Shift+K skips the newscast so the game can be moved straight on to Round 1.
        Game.Do("button NewGame", "press LeftShift+K");
        Game.Round(GameManager.GameState.Round1);
        MinimapCollision minimap = PlayerComponents.player.GetComponent<MinimapCollision>();
        Assert.True(minimap.roomName.gameObject.activeInHierarchy);
        Assert.Equal("Living Room", minimap.roomName.text);

        Game.Face(Game.Grabbable("Canned Food").transform);

        Assert.Equal("Kitchen", minimap.roomName.text);
        // The entered room's tile turns green at alpha 100/255, while the room just left becomes
        // fully transparent.
        Assert.Equal(new Color(123 / 255f, 1, 123 / 255f, 100 / 255f), minimap.kitchenUI.GetComponent<Image>().color);
        Assert.Equal(0, minimap.livingRoomUI.GetComponent<Image>().color.a);
    }

    [Fact]
    public void ActionsAreLoggedWithTimeAndRoomAndRoomTimesPrintOnLAndJ()
    {
        Game.StartRound1();
        // Two seconds pass in the living room before the canned food is taken in the kitchen, and
        // one more there, so the room times below are about 2 s and 1 s.
        Game.Do("wait 2");
        Game.Take("Canned Food");
        Game.Do("wait 1");

        // Taking the food logs two actions in order: entering the kitchen, then the pick-up, both
        // tagged with the kitchen.
        Actions.ActionEvent[] last = Actions.Instance.GetActions().TakeLast(2).ToArray();
        Assert.Equal(("Room Entry: Kitchen", "Kitchen"), (last[0].actionName, last[0].roomName));
        Assert.Equal(("Pick Canned Food", "Kitchen"), (last[1].actionName, last[1].roomName));
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", last[1].actionTime);
        Game.Do("press L", "press J");
        // Reads the first "N seconds" number in a log line using the invariant culture; for
        // "Kitchen: 1.05 seconds" it returns 1.05.
        float Seconds(string line) => float.Parse(System.Text.RegularExpressions.Regex.Match(line, @"[\d.]+ seconds").Value.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
        float living = Seconds(Game.Log.Last(l => l.StartsWith("Living Room: ")));
        float kitchen = Seconds(Game.Log.Last(l => l.StartsWith("Kitchen: ")));
        float total = Seconds(Game.Log.Last(l => l.EndsWith(" seconds in total")));
        Assert.InRange(kitchen, 1f, 1.2f);
        Assert.InRange(living, 2f, 2.3f);
        // The total line must equal the sum of the two room times to one decimal place.
        Assert.Equal(living + kitchen, total, 1);
    }
}
