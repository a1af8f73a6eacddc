/*
 * Checks sleeping and dreaming: beds that refuse before work, the trip into the Nexus, days
 * counted and saved on waking, nested dreams, quitting at night, Nexus doors that open with the
 * day count, the finale unlocked by nine beds, and effects that show objects or clear on touch.
 * Most tests start from WorkAndSleep and move between scenes with Jump or Quit followed by waits.
 * BedOf finds beds by type so their sprites can be checked after a trip.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class SleepTests : Play
{
    /// <summary>
    /// Single throws unless exactly one bed of that type is in the scene.
    /// </summary>
    static Bed BedOf(BedType type) => UnityEngine.Object.FindObjectsOfType<Bed>().Single(b => b.bedType == type);

    [Fact]
    public void ABedSaysNoBeforeWorkAndAfterWorkLeadsIntoTheNexus()
    {
        Do("click Begin", "press Jump", "wait 1");
        GoTo(3, 0);
        Do("press Jump");
        Assert.Equal("House", Scene);
        // Before any work, the bed only shows CantSleep and the player stays in the house.
        Assert.NotNull(Seen("CantSleep"));
        GoTo(0, -4);
        Do("press Jump", "wait 1");
        WorkAndGoToBed();
        Assert.False(Seen<SpriteRenderer>("Player(Clone)").enabled);
        Assert.NotNull(Seen("Sleeping"));
        // An awake effect is added just before falling asleep to show that entering the Nexus
        // clears it.
        Game.awakeEffects.Add(Scenes.seeingThings);
        Do("wait 62");
        Assert.Equal("Nexus", Scene);
        Assert.True(Game.IsAsleep() && Game.nighttime);
        // Falling asleep sets night and resets hasWorked for the next day.
        Assert.False(Game.hasWorked);
        Assert.Empty(Game.awakeEffects);
    }

    [Fact]
    public void AFirstDreamBedCountsADayAndWakesIntoTheHouseWithTheBanner()
    {
        WorkAndSleep();
        GoTo(-3, -3);
        Do("press Jump");
        Assert.Equal(1, Game.progress.day);
        Assert.False(Game.nighttime);
        Do("wait 62");
        Assert.Equal("House", Scene);
        // Day 1 is shown as "Day 2", and the save on disk already holds "day":1.
        Assert.Equal("Day 2. Progress Saved.", Seen<TextMeshProUGUI>("DayText").text);
        Assert.Empty(Game.asleepEffects);
        Assert.Contains("\"day\":1", File.ReadAllText(SavePath));
        Do("wait 300");
        Assert.Null(Seen("Banner"));
    }

    [Fact]
    public void AnInceptionBedDreamsOnAndReachedBedsShowGray()
    {
        WorkAndSleep();
        Game.progress.bedsReached.Add(BedType.HouseE);
        GoTo(3, -3);
        Do("press Jump", "wait 3");
        Assert.Equal("Bridge", Scene);
        Assert.True(Game.IsAsleep());
        Assert.False(Seen<Camera>("MainCamera").orthographic);
        // HouseE was marked reached beforehand, so the bed in the Bridge is drawn with grayMat;
        // the camera there uses perspective.
        Assert.Equal("grayMat", Seen<MeshRenderer>("Bed").material.name);
        Assert.Equal(-0.5, PlayerAt.z, 3);
        Do("press Jump", "wait 1");
        Assert.Equal(("Nexus", new Vector3(0, 0)), (Scene, PlayerAt));
        Assert.Equal("grayBed", BedOf(BedType.W3).GetComponent<SpriteRenderer>().sprite.name);
        // After the trip, W3 shows the gray sprite while East, not reached, keeps the plain one.
        Assert.Equal("bed", BedOf(BedType.East).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void QuittingADreamWakesIntoTheHouseAtNight()
    {
        WorkAndSleep();
        Do("press Quit", "wait 1");
        Assert.Equal("House", Scene);
        Assert.False(Game.IsAsleep());
        Seen<PostProcessVolume>("House").profile.TryGetSettings(out ColorGrading grading);
        // Waking by quitting gives the house a gray color filter and no day banner.
        Assert.Equal(Color.gray, grading.colorFilter.value);
        Assert.Null(Seen("Banner"));
        GoTo(0, -3);
        Assert.NotNull(Seen("NightMessage"));
        GoTo(0, -4);
        // The night message shows only near (0,-3), and the bed at (3,0) leads straight back to
        // the Nexus.
        Assert.Null(Seen("NightMessage"));
        GoTo(3, 0);
        Do("press Jump", "wait 62");
        Assert.Equal("Nexus", Scene);
    }

    [Fact]
    public void NexusDoorsOpenDayByDayAndLeadBackToThemselves()
    {
        string Open() => string.Join(" ", new[] { "CandyDoor", "OfficeDoor", "BridgeDoor", "EyeDoor" }.Where(d => Seen(d) != null));
        WorkAndSleep();
        // On day 0 none of the four doors are open.
        Assert.Equal("", Open());
        // Each pass quits, sets the day, and sleeps again. Days 1, 2 and 3 open two, three and
        // then all four doors.
        foreach (var (day, open) in new[] { (1, "CandyDoor OfficeDoor"), (2, "CandyDoor OfficeDoor BridgeDoor"), (3, "CandyDoor OfficeDoor BridgeDoor EyeDoor") })
        {
            Do("press Quit", "wait 1");
            Game.progress.day = day;
            GoTo(3, 0);
            Do("press Jump", "wait 62");
            Assert.Equal(open, Open());
        }
        GoTo(2, 4);
        Do("press Jump", "wait 2", "press Jump", "wait 1");
        Assert.Equal("Nexus", Scene);
        // Going through the door at (2,4) and back returns the player to that same spot in the
        // Nexus.
        Assert.Equal(new Vector3(2, 4), PlayerAt);
    }

    [Fact]
    public void NineBedsOpenTheFinalBedWhoseDreamEndsTheGame()
    {
        Do("click Begin");
        // Marks the first nine values of BedType as reached, which is enough to open the final
        // bed.
        foreach (var bed in Enum.GetValues<BedType>().Take(9))
            Game.ReachBed(bed);
        Game.Save();
        Restart();
        Do("click Continue");
        // With nine beds reached, the house has no computer.
        Assert.Null(Seen("Computer"));
        GoTo(-3, 0);
        Do("press Jump", "wait 1");
        Assert.Equal("Finale", Scene);
        Assert.False(Seen<SpriteRenderer>("Door to Nexus").enabled);
        GoTo(3, 0);
        Do("press Jump", "wait 1");
        Assert.Equal("ending", Scene);
        // Reaching the ending removes the GameManager.
        Assert.True(Game == null);
    }

    [Fact]
    public void EffectsShowWhatTheyGuardAndAHallucinationDissolvesOnTouch()
    {
        WorkAndSleep();
        Do("press Jump", "wait 1");
        Assert.Equal("Room3", Scene);
        Assert.NotNull(Seen("ShowIfAsleepEffect"));
        GoTo(-6, 0);
        GoTo(-4, 0);
        GoTo(-6, 0);
        // Walking back and forth past (-4,0) in Room3 picks up seeingThings as the only awake
        // effect.
        Assert.Equal(new[] { Scenes.seeingThings }, Game.awakeEffects);
        Do("press Quit", "wait 1");
        var hallucination = Seen("Hallucination");
        GoTo(-3, -0.9f);
        var level = hallucination.GetComponent<SpriteRenderer>().material.GetFloat("_Level");
        Assert.False(hallucination.GetComponent<Animator>().enabled);
        // Touching the hallucination stops its animator and starts the dissolve, with _Level
        // between 0.01 and 0.5.
        Assert.InRange(level, 0.01f, 0.5f);
        Do("wait 60");
        Assert.Empty(Game.awakeEffects);
        Assert.Null(Seen("Hallucination"));
        // After 60 waits the object and its effect are gone, and the material kept from before
        // reads a higher _Level.
        Assert.True(hallucination.GetComponent<SpriteRenderer>().material.GetFloat("_Level") > level);
    }
}
