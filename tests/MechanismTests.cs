/*
 * Drives the scene through Play's commands and checks each mechanism by its objects' positions,
 * angles, lights and flags. Most tests turn the player toward the mechanisms along z = -3 and step
 * along x, so StandAt's argument picks the mechanism in front. Each timing checked depends on the
 * exact waits before it.
 */
using UnityEngine;
using Xunit;

public class MechanismTests
{
    [Fact]
    public void LookOutlinesTheInteractableInReachUntilTheViewLeavesIt()
    {
        Play.Start();
        // One frame of turning and 0.75 s of walking bring the Lever into reach, and turning 20
        // away drops the outline until the player turns back.
        Play.Run("axis Mouse X 90", "wait 0", "axis Mouse X 0", "axis Vertical 1", "wait 0.75", "axis Vertical 0", "wait 0.2");
        Assert.True(Play.Outlined("Lever"));
        Play.Run("axis Mouse X 20", "wait 0", "axis Mouse X 0");
        Assert.False(Play.Outlined("Lever"));
        Play.Run("axis Mouse X -20", "wait 0", "axis Mouse X 0");
        Assert.True(Play.Outlined("Lever"));
        Play.Click();
        Assert.False(Play.Outlined("Lever"));
    }

    [Fact]
    public void ClickPicksUpCarriesAndDrops()
    {
        Play.StartFacingMechanisms();
        Play.StandAt(6);
        Play.Click();
        var battery = Play.Get<Battery>("Battery1");
        Assert.True(battery.InHand);
        // While Battery1 is held, Battery2 in front is not outlined, and after a second the held
        // battery sits at HandPoint.
        Play.StandAt(7);
        Play.Run("wait 1");
        Assert.Equal(0f, (Play.Find("HandPoint").transform.position - battery.transform.position).magnitude, 1);
        Assert.False(Play.Outlined("Battery2"));
        Play.Click();
        Assert.False(battery.InHand);

        Play.StandAt(-2);
        Assert.True(Play.Outlined("Cat"));
        Play.Click();
        Assert.True(Play.Get<Cat>("Cat").InHand);
    }

    [Fact]
    public void OneShotLeverOpensTheDoorAndReturningLeverCanBePulledAgain()
    {
        Play.StartFacingMechanisms();
        // The handle is at pitch 0 and the door at 3.5 a second after the click; six seconds later
        // the lever is no longer interactable, so it works once.
        Play.StandAt(0);
        Play.Click();
        Play.Run("wait 1");
        Assert.Equal(0f, Play.Pitch("LeverHandle"), 1);
        Assert.Equal(3.5f, Play.Y("DoorPanel"), 2);
        Play.Run("wait 6");
        Assert.False(Play.Get<Lever>("Lever").IsInteractable);

        // ReturnLever turns on 0.6 s after a click and off again within 5 s, its handle back at
        // 295, and it can then be pulled again.
        Play.StandAt(15);
        Play.Click();
        var trigger = Play.Get<ToggleTrigger>("ReturnLever");
        Play.Run("wait 0.6");
        Assert.True(trigger.IsOn.Value);
        Play.Run("wait 5");
        Assert.False(trigger.IsOn.Value);
        Assert.Equal(295f, Play.Pitch("ReturnLeverHandle"), 1);
        Play.Click();
        Play.Run("wait 0.6");
        Assert.True(trigger.IsOn.Value);
    }

    [Fact]
    public void ValveRaisesTheLiftAndItLowersThreeTimesSlower()
    {
        Play.StartFacingMechanisms();
        Play.StandAt(3);
        Play.Click();
        Play.Run("wait 1.3");
        Assert.Equal(2.506f, Play.Y("LiftPlatform"), 2);
        // Rising to 2.506 took at most 1.3 s, yet 5 s later the lift is still only partway down.
        Play.Run("wait 5");
        Assert.InRange(Play.Y("LiftPlatform"), 0.3f, 2.2f);
        Play.Run("wait 1");
        Assert.Equal(0f, Play.Y("LiftPlatform"), 2);
    }

    [Fact]
    public void BatteriesInBothSocketsDropTheWallAndTakingOneRaisesIt()
    {
        Play.StartFacingMechanisms();
        // Each battery goes to its own socket at x = 9 or 10, where it rests at height 0.8 on z =
        // -3 with its Rigidbody frozen.
        foreach (var (battery, from, socket) in new[] { ("Battery1", 6, 9), ("Battery2", 7, 10) })
        {
            Play.StandAt(from);
            Play.Click();
            Play.StandAt(socket);
            Play.Run("wait 0.5");
            Play.Click();
            Play.Run("wait 0.1");
            Assert.Equal(new Vector3(socket, 0.8f, -3), Play.Find(battery).transform.position);
            Assert.Equal(RigidbodyConstraints.FreezeAll, Play.Get<Rigidbody>(battery).constraints);
        }
        Play.Run("wait 0.5");
        Assert.Equal(90f, Play.Pitch("WallScreen"), 1);

        // The player still stands at socket 10, so this click takes Battery2 back out, which turns
        // the mechanism off and returns the wall to pitch 0.
        Play.Click();
        Assert.True(Play.Get<Battery>("Battery2").InHand);
        Assert.False(Play.Get<ToggleTrigger>("BatteryMechanism").IsOn.Value);
        Play.Run("wait 0.5");
        Assert.Equal(0f, Play.Pitch("WallScreen"), 1);

        // A full socket takes no second battery.
        Play.StandAt(9);
        Play.Run("wait 0.5");
        Play.Click();
        Play.Run("wait 0.1");
        Assert.False(Play.Get<Battery>("Battery2").IsActiveted);
        Assert.True(Play.Get<Battery>("Battery1").IsActiveted);
    }

    [Fact]
    public void PlatePressedByPlayerOrBatteryOpensTheDoorAndRisesAfterItsDelay()
    {
        Play.StartFacingMechanisms();
        Play.StandAt(13, -3);
        Play.Run("wait 0.6");
        Assert.Equal(0.21f, Play.Y("PlateTop"), 3);
        Assert.Equal(1f, Play.Get<Light>("PlateLight").intensity);
        Assert.Equal(3.5f, Play.Y("TwoTriggerDoorPanel"), 2);

        // The player is off the plate for 5 s, then on it for one frame and off again. Nine
        // seconds later the plate is still on, and 1.6 s after that it is up, with its light
        // dimmed and the door down.
        Play.StandAt(13, 0);
        Play.Run("wait 5");
        Play.StandAt(13, -3);
        Play.StandAt(13, 0);
        Play.Run("wait 9");
        Assert.True(Play.Get<ToggleTrigger>("Plate").IsOn.Value);
        Play.Run("wait 1.6");
        Assert.Equal(0.25f, Play.Y("PlateTop"), 3);
        Assert.Equal(0.2f, Play.Get<Light>("PlateLight").intensity);
        Assert.Equal(1f, Play.Y("TwoTriggerDoorPanel"), 2);

        // A battery dropped on the plate while looking down presses it just as the player does.
        Play.StandAt(6);
        Play.Click();
        Play.StandAt(13);
        Play.Run("axis Mouse Y -22.5", "wait 0", "axis Mouse Y 0", "wait 0.5");
        Play.Click();
        Assert.True(Play.Get<ToggleTrigger>("Plate").IsOn.Value);
    }

    [Fact]
    public void TwoTriggerPartsFollowTheirOrAndAndRules()
    {
        Play.StartFacingMechanisms();
        // ReturnLever alone opens the two-trigger door but leaves its wall screen at 0.
        Play.StandAt(15);
        Play.Click();
        Play.Run("wait 1.2");
        Assert.Equal(3.5f, Play.Y("TwoTriggerDoorPanel"), 2);
        Assert.Equal(0f, Play.Pitch("TwoTriggerWallScreen"), 1);

        // With the plate pressed as well, the wall turns to 90. Once the lever turns itself off,
        // the wall goes back while the plate keeps the door open.
        Play.StandAt(13, -3);
        Play.Run("wait 0.4");
        Assert.Equal(90f, Play.Pitch("TwoTriggerWallScreen"), 1);
        Play.Run("wait 4.5");
        Assert.Equal(0f, Play.Pitch("TwoTriggerWallScreen"), 1);
        Assert.Equal(3.5f, Play.Y("TwoTriggerDoorPanel"), 2);
    }

    [Fact]
    public void DamageZoneHurtsAtItsIntervalUntilItsLeverIsPulled()
    {
        Play.StartFacingMechanisms();
        var health = Play.Get<PlayerHealth>("Player").Health;
        Play.Run("wait 1");
        Assert.Equal(100f, health.Value);
        // Half a second in the zone at x = -9 takes health from 100 into 25–26, and a second at x
        // = -6 leaves it in 26–27, so the loss stops outside the zone.
        Play.StandAt(-9, -3);
        Play.Run("wait 0.5");
        Assert.InRange(health.Value, 25f, 26f);
        Play.StandAt(-6);
        Play.Run("wait 1");
        Assert.InRange(health.Value, 26f, 27f);

        // Pulling the zone's lever at x = -6 switches the effect off, and the zone then no longer
        // lowers health.
        Play.Click();
        Play.Run("wait 0.6");
        Assert.False(Play.Active("DamageEffect"));
        Play.StandAt(-9, -3);
        Play.Run("wait 1");
        Assert.True(health.Value > 27f);

        // On a fresh start, staying in the zone uses up all health: Defeat! is printed, the
        // black-screen message shows and the application quits.
        Play.StartFacingMechanisms();
        Play.StandAt(-9, -3);
        var output = Play.Run("wait 1", "wait 6");
        Assert.Contains("Defeat!", output);
        Assert.Equal("Жизнь субьекта X315 закончена", Play.Get<TMPro.TextMeshProUGUI>("BlackScreenText").text);
        Assert.Contains("Application quit", output);
    }
}
