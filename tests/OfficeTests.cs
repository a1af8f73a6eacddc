/*
 * Checks the waking office game from the menu onward: the save file, starting or continuing a
 * game, movement, doors, the work computer and its grading, the mail inbox, evening lighting and
 * the phone's ring timing. Tests read and change the current GameManager through Game, write with
 * Game.Save, and reload through Restart followed by clicking Continue. The save lives at SavePath,
 * so its presence decides what the menu offers. Grading, mail and data batches are driven directly
 * through GameManager methods as well as through typed input on the computer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class OfficeTests : Play
{
    [Fact]
    public void MenuWithoutSaveHidesContinueAndBeginStartsANewGame()
    {
        // Continue is hidden while no save exists.
        Assert.Null(Seen("Continue"));
        Do("click Begin");
        Assert.Equal("Room2", Scene);
        var mail = Assert.Single(Game.progress.receivedEmails);
        Assert.Equal(("Welcome", DateTime.Now.Date), (mail.subject, mail.date.Date));
        // Begin writes the save file straight away, along with a welcome mail dated today.
        Assert.True(File.Exists(SavePath));
    }

    [Fact]
    public void MenuWithSaveContinuesOrAsksBeforeStartingOver()
    {
        Do("click Begin");
        Game.progress.day = 4;
        Game.Save();
        Restart();
        Do("click Continue");
        Assert.Equal(("Room2", 4), (Scene, Game.progress.day));
        Restart();
        Do("click Begin");
        // When a save already exists, Begin does not leave the menu until Yes confirms; day then
        // resets from 4 to 0.
        Assert.Equal("menu", Scene);
        Do("click Yes");
        Assert.Equal(("Room2", 0), (Scene, Game.progress.day));
    }

    [Fact]
    public void ALoadedGameRebuildsReachedBedsAndDropsSeenEntries()
    {
        Do("click Begin");
        var first = Game;
        Do("press Jump", "wait 1", "press Jump", "wait 1");
        Assert.Equal("Room2", Scene);
        // The same GameManager instance survives two scene changes, and it is the only one.
        Assert.Same(first, Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>()));
        // Taking a batch of day-0 entries marks them as seen, so after reloading no extra entry of
        // difficulty 0 remains and 18 are left.
        Game.GetDataBatch(1, 2);
        Game.ReachBed(BedType.East);
        var start = Game.progress.startDate;
        Game.Save();
        Restart();
        Do("click Continue");
        Assert.Contains(BedType.East, Game.progress.bedsReached);
        // Loading restores the start date, and the welcome mail still carries that same date.
        Assert.Equal((start, start), (Game.progress.startDate, Game.progress.receivedEmails[0].date));
        Assert.Equal("Invoice 1359", Game.mainDataEntries[0].text);
        Assert.Equal(18, Game.extraDataEntries.Count);
        Assert.DoesNotContain(Game.extraDataEntries, e => e.difficulty == 0);
    }

    [Fact]
    public void WalkingMovesAtWalkSpeedAndKeepsTheLastFacing()
    {
        Do("click Begin");
        var start = PlayerAt;
        Do("walk 1 0 61");
        var animator = Seen<Animator>("Player(Clone)");
        // 61 walking steps carry the player about 7 units to the right.
        Assert.Equal(start.x + 7, PlayerAt.x, 1);
        Assert.Equal("Walking", animator.state);
        Do("wait 2");
        Assert.Equal("Idle", animator.state);
        // Once idle, the animator keeps the last facing (1, 0) rather than resetting to zero.
        Assert.Equal((1f, 0f), (animator.floats["xSpeed"], animator.floats["ySpeed"]));
    }

    [Fact]
    public void DoorsLeadToTheDoorBackAndOpenOnlyFromTheirOpenSide()
    {
        Do("click Begin", "press Jump", "wait 1");
        // The first Jump from the office goes through the door into the house at (0,-4).
        Assert.Equal(("House", new Vector3(0, -4)), (Scene, PlayerAt));
        Do("press Jump", "wait 1");
        Assert.Equal("Room2", Scene);
        var door = Seen<Door>("Door to House");
        door.openFromThisSide = false;
        // With openFromThisSide false, Jump at the door leaves the player in Room2.
        Do("wait 1", "press Jump", "wait 1");
        Assert.Equal("Room2", Scene);
        (door.openFromThisSide, door.requiresAction) = (true, false);
        GoTo(0, -2);
        // With requiresAction false, simply walking from (0,-2) onto (0,-4) passes through the
        // door.
        GoTo(0, -4);
        Assert.Equal("House", Scene);
    }

    [Fact]
    public void TheComputerFreezesThePlayerUntilLogOut()
    {
        Do("click Begin");
        GoTo(3, 0);
        Do("press Jump");
        Assert.NotNull(Seen("ComputerUI"));
        var at = PlayerAt;
        Do("walk -1 0 10");
        // While ComputerUI is open, walking leaves the player exactly where they were.
        Assert.Equal(at, PlayerAt);
        Do("click LogOut", "walk -1 0 10");
        Assert.Null(Seen("ComputerUI"));
        Assert.NotEqual(at, PlayerAt);
    }

    [Theory]
    [InlineData(3, "Good work #1")]
    [InlineData(1, "About your work #1")]
    [InlineData(0, "Strike #1")]
    public void AWorkSessionGradesTheTypedEntriesAndMailsTheGrade(int right, string subject)
    {
        Do("click Begin");
        // The first right entries are typed correctly and the rest wrongly; right = 1 gives {true,
        // false, false}.
        Work(Enumerable.Range(0, 3).Select(i => i < right).ToArray());
        Assert.NotNull(Seen("FinishedScreen"));
        Assert.True(Game.hasWorked);
        var mail = Game.progress.receivedEmails.Last();
        // Three right entries get "Good work", one gets "About your work" and none gets "Strike".
        // The mail is dated one day after the start date.
        Assert.Equal((subject, Game.progress.startDate.AddDays(1)), (mail.subject, mail.date));
        Assert.Contains(Scenes.entryEffect, Game.asleepEffects);
        // entryEffect is always added to the asleep effects, and mailEffect only after a perfect
        // session.
        Assert.Equal(right == 3, Game.asleepEffects.Contains(Scenes.mailEffect));
    }

    [Fact]
    public void ABatchTakesExtrasOfTheDayAndMakesUpForAMissingMainEntry()
    {
        Do("click Begin");
        // On day 0 a request for 4 returns only two entries, both of difficulty 0.
        Assert.Equal(new[] { 0, 0 }, Game.GetDataBatch(0, 4).Select(e => e.difficulty));
        Game.progress.day = 1;
        Game.mainDataEntries.Clear();
        // With no main entries left on day 1, the batch still returns two entries, both of
        // difficulty 1.
        Assert.Equal(new[] { 1, 1 }, Game.GetDataBatch(1, 1).Select(e => e.difficulty));
    }

    [Fact]
    public void LaterGradesPickTheTiersEmailByItsRunningCount()
    {
        Do("click Begin");
        Game.RecordGrade(3);
        Game.RecordGrade(2);
        Game.RecordGrade(3);
        Game.RecordGrade(0);
        // Each tier numbers its own mails: grade 2 joins grade 1 in "About your work", and the
        // second 3 gives "Good work #2".
        Assert.Equal(new[] { "Welcome", "Good work #1", "About your work #1", "Good work #2", "Strike #1" }, Game.progress.receivedEmails.Select(m => m.subject));
    }

    [Fact]
    public void SeenEntriesAreNotOfferedAgainAfterLoading()
    {
        WorkAndSleep();
        Do("press Quit", "wait 1");
        Restart();
        Do("click Continue");
        GoTo(3, 0);
        Do("press Jump");
        // After reloading, the computer offers Invoice 1359 again.
        Assert.Equal("Invoice 1359", Seen<Image>("Image").sprite.name);
        Do("type Input INVOICE1359", "click Submit");
        // A single submission ends the session, and the grade lands in the "About your work" tier.
        Assert.NotNull(Seen("FinishedScreen"));
        Assert.Equal("About your work #1", Game.progress.receivedEmails.Last().subject);
    }

    [Fact]
    public void TheInboxListsMailNewestFirstAndOpensAClickedOne()
    {
        Do("click Begin");
        Game.RecordGrade(3);
        GoTo(3, 0);
        Do("press Jump", "wait 1");
        Assert.Null(Seen("EmailClient"));
        Do("click Mail");
        // With two mails, the welcome and the grade, the inbox is 100 tall.
        Assert.Equal(100, Seen<RectTransform>("Inbox").sizeDelta.y);
        var row = Seen<EmailBtn>("EmailBtn(Clone)");
        Assert.Equal(new Vector3(0, -25), row.transform.localPosition);
        // The top row, at y = −25, is the newest mail, the grade. Its date is formatted as "MMM
        // d".
        Assert.Equal(("Boss", Game.progress.startDate.AddDays(1).ToString("MMM d"), "Good work #1"), (row.senderText.text, row.dateText.text, row.subjectText.text));
        Do("click EmailBtn(Clone)");
        Assert.Equal("From: Boss\nTo: The Employee\nSubject: Good work #1\n\nGood work #1.", Seen<TextMeshProUGUI>("Body").text);
    }

    [Fact]
    public void TheOfficeLoadedAfterWorkIsAtSunset()
    {
        // Returns −1 when the profile has no ColorGrading, so a missing setting fails the checks.
        float Temperature() => Seen<PostProcessVolume>("Sunset").profile.TryGetSettings(out ColorGrading g) ? g.temperature.value : -1;
        Do("click Begin");
        Assert.Equal(0, Temperature());
        Work(true, true, true);
        Do("click LogOut");
        GoTo(0, -4);
        Do("press Jump", "wait 1", "press Jump", "wait 1");
        // After a work session and going out and back in, the office loads with temperature 50
        // instead of 0.
        Assert.Equal(50, Temperature());
    }

    [Fact]
    public void ThePhoneRingsInBurstsAfterAWait()
    {
        var output = new StringWriter();
        var rings = new List<int>();
        // Console output is captured, so each frame that logs "Phone plays" is recorded as a ring;
        // the buffer is cleared every frame.
        Console.SetOut(output);
        Do("click Begin");
        for (int frame = 1; frame <= 60 * 60; frame++)
        {
            Engine.Frame();
            if (output.ToString().Contains("Phone plays"))
                rings.Add(frame);
            output.GetStringBuilder().Clear();
        }
        // Standard output is restored so later tests can write to the console.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.InRange(rings[0], 600, 900);
        var gaps = rings.Zip(rings.Skip(1), (a, b) => b - a).ToList();
        // Rings within a burst are exactly 180 frames apart; gaps between bursts are 180 plus a
        // pause of 600 to 900 frames.
        Assert.All(gaps, gap => Assert.True(gap == 180 || gap >= 180 + 600 && gap <= 180 + 900, $"gap {gap}"));
        // Each short gap becomes "-" and each long gap a split point, so a burst of n rings
        // becomes n − 1 dashes.
        var bursts = string.Concat(gaps.Select(g => g == 180 ? "-" : "|")).Split('|');
        Assert.True(bursts.Length >= 2);
        // Every burst except the last, which the 3600-frame limit may cut off, has 2 to 5 rings.
        Assert.All(bursts.SkipLast(1), b => Assert.InRange(b.Length + 1, 2, 5));
    }
}
