/*
 * Drives the player through Play's input commands and checks camera angles, position, speed and
 * collider. It covers looking and walking, running by age and stamina, crouching, the age zones,
 * the bear and the cursor on focus.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MouseTurnsTheViewAndAxesMoveRelativeToIt()
    {
        Play.Start();
        // 45 of Mouse X for one frame ends at yaw 90, and -100 of Mouse Y ends at pitch 90; both
        // axes are then set back to 0 so the turning ends.
        Play.Run("axis Mouse X 45", "axis Mouse Y -100", "wait 0", "axis Mouse X 0", "axis Mouse Y 0");
        var camera = Play.Find("PlayerCamera").transform;
        Assert.Equal(90f, camera.eulerAngles.x, 2);
        Assert.Equal(90f, camera.eulerAngles.y, 2);

        // At yaw 90, forward is +x, and adding Horizontal keeps the speed at 2, so diagonal input
        // is no faster.
        Play.Run("axis Vertical 1", "wait 1");
        var position = Play.Find("Player").transform.position;
        Assert.True(position.x > 1f && System.Math.Abs(position.z) < 0.01f);
        Assert.Equal(2f, Play.Speed(), 1);

        Play.Run("axis Horizontal 1", "wait 1");
        Assert.Equal(2f, Play.Speed(), 1);
    }

    [Fact]
    public void RunningNeedsTheAgeAndStamina()
    {
        Play.Start();
        // At the starting age LeftShift does not run, while as Kid the player runs at 7 and drains
        // stamina. With stamina at 0 the speed drops below 6.5.
        Play.Run("down LeftShift", "axis Vertical 1", "wait 1");
        Assert.Equal(2f, Play.Speed(), 1);

        Play.Get<PlayerRigidbodyController>("Player").SetAge(PlayerRigidbodyController.Age.Kid);
        Play.Run("wait 1");
        Assert.Equal(7f, Play.Speed(), 1);
        var stamina = Play.Get<PlayerStamina>("Player").Stamina;
        Assert.True(stamina.Value < 99f);

        stamina.Value = 0f;
        Play.Run("wait 1");
        Assert.InRange(Play.Speed(), 4f, 6.5f);
    }

    [Fact]
    public void CrouchLowersTheViewAndStandsOnlyWithHeadroom()
    {
        Play.Start();
        var camera = Play.Find("PlayerCamera").transform;
        Play.Run("down C", "axis Vertical 1", "wait 1");
        Assert.Equal(0.4f, camera.localPosition.y, 3);
        Assert.Equal(0.5f, Play.Get<CapsuleCollider>("Player").height);
        Assert.Equal(1f, Play.Speed(), 1);
        Play.Run("up C", "wait 0");
        Assert.Equal(0.8f, camera.localPosition.y, 3);

        Play.Run("axis Vertical 0");
        // A crouch at x = -4 stays low after release, while at x = -8 it ends standing, so
        // standing up depends on where the player is.
        Play.MovePlayer(-4, 0);
        Play.Run("down LeftControl", "wait 0.1", "up LeftControl", "wait 0.1");
        Assert.Equal(0.4f, camera.localPosition.y, 3);
        Play.MovePlayer(-8, 0);
        Play.Run("down C", "wait 0.1", "up C", "wait 0.1");
        Assert.Equal(0.8f, camera.localPosition.y, 3);
    }

    [Fact]
    public void AgeZonesTeleportOnceAndTheLastQuits()
    {
        Play.Start();
        // After 5 s of walking and 4.6 s standing still, the first zone's message is up. 3.5 s
        // later the player is at z = 30, the screen is clear and walking speed is 4.
        Play.Run("axis Vertical 1", "wait 5", "axis Vertical 0", "wait 4.6");
        Assert.Contains("спустя 8 лет друзей не выбирают", Play.Show("BlackScreenText"));
        Play.Run("wait 3.5");
        Assert.Equal(30f, Play.Find("Player").transform.position.z, 1);
        Assert.Contains("alpha=0.00", Play.Show("BlackScreenImage"));
        Play.Run("axis Vertical 1", "wait 1");
        Assert.Equal(4f, Play.Speed(), 1);

        // Back at z = 9 the first zone does nothing, so each zone fires only once.
        Play.MovePlayer(0, 9);
        Play.Run("wait 0.5", "axis Vertical 0", "wait 3");
        Assert.Contains("alpha=0.00", Play.Show("BlackScreenImage"));

        Play.MovePlayer(0, 39);
        Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 4.6");
        Assert.Contains("спустя 20 лет в зеленых оттенках", Play.Show("BlackScreenText"));

        Play.Run("wait 3.5");
        Play.MovePlayer(0, 69);
        var output = Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 6");
        Assert.Equal("еще одна безымянная жизнь", Play.Get<TMPro.TextMeshProUGUI>("BlackScreenText").text);
        Assert.Contains("Application quit", output);
    }

    [Fact]
    public void BearIsCarriedAndItsLinePlaysOnce()
    {
        Play.Start();
        // The walk goes forward, back and forward again, yet the bear's line plays only once.
        var output = Play.Run("axis Vertical 1", "wait 3", "axis Vertical -1", "wait 2", "axis Vertical 1", "wait 2");
        var bear = Play.Find("Bear");
        Assert.Equal(Play.Find("BearPosition").transform, bear.transform.parent);
        Assert.Null(bear.GetComponent<BoxCollider>());
        Assert.Single(Regex.Matches(output, @"\[sound\] BearLine"));
    }

    [Fact]
    public void LightIsHiddenAndTheCursorLockedAtStartAndOnFocus()
    {
        Play.Start();
        Play.Run("wait 0");
        Assert.False(Play.Active("DisableLight"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Run("focus off");
        Assert.True(Cursor.visible);
        Play.Run("focus on");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }
}
