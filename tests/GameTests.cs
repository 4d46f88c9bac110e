/*
 * Each test loads a scene with Host.Load, then drives it through Host.Command, which returns one
 * status line that the assertions match by substring or regular expression. Host.Get and
 * Host.Objects reach named components and objects, either to set up state the commands cannot
 * reach or to check it directly. Because every test starts from a fresh Load and tests run one at
 * a time, no test depends on another's leftovers.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job is played through the host's scenes and read off its status line.</summary>
public class GameTests
{
    /// <summary>
    /// Messes (or tidies, with messing false) the first count objects of Bed and Toys, so 0 touches
    /// nothing and 2 touches both.
    /// </summary>
    private static void MessRoom(int count, bool messing = true)
    {
        foreach (var name in new[] { "Bed", "Toys" }.Take(count))
            Host.Get<Messable>(name).Interact(messing);
    }

    [Fact]
    public void StartLoadsTheLevel()
    {
        Host.Load("Main");
        Assert.StartsWith("Level |", Host.Command("start"));
    }

    [Fact]
    public void HowToPlayPanelOpensAndCloses()
    {
        Host.Load("Main");
        Assert.Contains("panel shown", Host.Command("howto"));
        Assert.Contains("panel hidden", Host.Command("back"));
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Host.Load("Main");
        Host.Command("exit");
        Assert.True(quit);
    }

    [Fact]
    public void ButtonGrowsUnderThePointer()
    {
        Host.Load("Main");
        // The status reports the start button's scale: 1.10 while the pointer is over it and 1.00
        // again after it leaves.
        Assert.Contains("start 1.10", Host.Command("hover start"));
        Assert.Contains("start 1.00", Host.Command("leave start"));
    }

    [Fact]
    public void PlayerWalksFacesTheWayAndRuns()
    {
        Host.Load("Level");
        // Moving along 0 1 for 0.5 seconds should leave x at zero; the facing accepts 359, 0 or
        // 360 so that rounding near straight ahead still passes.
        Assert.Matches(@"player \(0\.00, 0\.00, 4\.\d\d\) facing (359|0|360) running", Host.Command("move 0 1 0.5"));
        Assert.Contains("idle", Host.Command("wait 0"));
    }

    [Fact]
    public void ObjectsInReachAreOutlined()
    {
        Host.Load("Level");
        Assert.Contains("outlined Bed Toys", Host.Command("move 0 1 0.5"));
        // Two spaces before the separator mean an empty outline list: after walking back, nothing
        // is in reach.
        Assert.Contains("outlined  |", Host.Command("move 0 -1 0.5"));
    }

    [Fact]
    public void SpaceMessesAndTabSwitchesToTidying()
    {
        Host.Load("Level");
        Host.Command("move 0 1 0.5");
        Assert.Matches("punch.*messed Bed Toys", Host.Command("space"));
        Assert.True(Host.Objects["Bed messed"].activeSelf);
        Assert.False(Host.Get<Rigidbody>("Ball").isKinematic);

        Assert.Contains("mode tidy", Host.Command("tab"));
        // Tidy mode shows as a red channel of 0.3 on the Mode image.
        Assert.Equal(0.3f, Host.Get<Image>("Mode").color.r);

        Assert.Contains("messed  |", Host.Command("space"));
        Assert.True(Host.Objects["Bed made"].activeSelf);
        Assert.True(Host.Get<Rigidbody>("Ball").isKinematic);
    }

    [Fact]
    public void TidinessBarShowsShareOfCleanObjects()
    {
        Host.Load("Level");
        MessRoom(1);
        // One of two objects messed leaves half the room clean, so tidiness reads 0.50.
        Assert.Contains("tidiness 0.50", Host.Command("wait 0"));
    }

    [Fact]
    public void TimerCountsDown()
    {
        Host.Load("Level");
        Assert.Contains("timer 7", Host.Command("wait 2.5"));
    }

    [Fact]
    public void AngryMomCostsAHeartAndTidiesUp()
    {
        Host.Load("Level");
        MessRoom(2);
        // With both objects messed Mom arrives angry, so hearts drop from 3 to 2 while the door is
        // open and the fade is full; four seconds later Dad is next, the room is tidied, the door
        // is shut and the fade is gone.
        Assert.Matches(@"hearts 2 .*door \(270.*fade 1.00 \| Mom \(0.00, 0.00, 7.00\)", Host.Command("wait 11"));
        string status = Host.Command("wait 4");
        Assert.Matches(@"next Dad .*messed  \| door \(0.00, 0.00, 0.00\) \| Mom \(-1.00, 0.00, 10.00\)", status);
        Assert.DoesNotContain("fade", status);
    }

    [Fact]
    public void LevelEndsOnTheThirdVisitAndNotBefore()
    {
        Host.Load("Level");
        Host.Command("wait 11.5");
        MessRoom(2);
        // Mom's visit finds a clean room and Dad's finds both objects messed, so neither costs a
        // heart; tidying before the third visit then wins.
        Assert.Matches("^Level .*hearts 3", Host.Command("wait 12"));
        MessRoom(2, false);
        Assert.StartsWith("Win |", Host.Command("wait 13"));
    }

    [Fact]
    public void NoHeartsLeftLosesAndMainReturnsToMenu()
    {
        Host.Load("Level");
        MessRoom(2);
        // Mom finds the mess and tidies it, then Dad finds the room clean, so each visit costs a
        // heart until none are left.
        Assert.StartsWith("Lose |", Host.Command("wait 41"));
        Assert.StartsWith("Main |", Host.Command("main"));
    }

    [Fact]
    public void CameraEasesBackToItsStart()
    {
        Host.Load("Level");
        var camera = Host.Objects["Camera"].transform;
        var start = camera.position;
        camera.position = start + new Vector3(2, 0, 0);
        Host.Command("wait 1");
        // The camera is pushed two units off and must be back within 0.01 after one second.
        Assert.InRange((camera.position - start).magnitude, 0f, 0.01f);
    }

    /// <summary>
    /// Mom is angry only when both objects are messed; Dad is angry only when nothing is messed.
    /// </summary>
    [Theory]
    [InlineData("Mom", 0, 3)]
    [InlineData("Mom", 1, 3)]
    [InlineData("Mom", 2, 2)]
    [InlineData("Dad", 0, 2)]
    [InlineData("Dad", 1, 3)]
    [InlineData("Dad", 2, 3)]
    public void HeartGoesOnlyWhenTheParentIsAngry(string parent, int messed, int hearts)
    {
        Host.Load("Level");
        MessRoom(messed);
        Host.Get<Boss>(parent).Move();
        Assert.Contains($"hearts {hearts}", Host.Command("wait 0.6"));
    }

    [Fact]
    public void SpaceWithNothingInReachStillPunches()
    {
        Host.Load("Level");
        // The action plays even with an empty outline list.
        Assert.Matches("punch.*messed  \\|", Host.Command("space"));
    }

    [Fact]
    public void LeavingAnObjectNeverEnteredSendsNoExit()
    {
        Host.Load("Level");
        int exits = 0;
        Host.Get<Messable>("Bed").OnExitZone += () => exits++;
        // Calls the private trigger handler directly with Bed's collider, which never entered, to
        // check no exit event fires.
        typeof(CharacterInteraction).GetMethod("OnTriggerExit", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Host.Get<CharacterInteraction>("Player"), new object[] { Host.Get<Collider>("Bed") });
        Assert.Equal(0, exits);
    }
}
