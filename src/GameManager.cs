/*
 * A persistent singleton holding game state across scene loads: sleep, night and work flags, saved
 * progress, effect lists and pools of data entries and emails. Rooms are scenes whose build index
 * equals their RoomName. ChangeRoom fades to that scene, waits until it is active, then InitRoom
 * finds the Room and its Doors, spawns the player and calls room.Init. Progress is saved as JSON,
 * with the HashSet and DateTimes copied into list and ticks fields before writing and rebuilt
 * after reading. GetDataBatch and RecordGrade feed the DataWiz minigame, picking entries and
 * emails and queuing asleep effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Serialized with JsonUtility, so the fields it cannot write (the HashSet and the DateTime) each
/// have a mirror that Save fills and LoadProgress reads back.
/// </summary>
public class GameProgress
{
    public int day, strikes, mediocre, good;
    /// <summary>
    /// The working set at run time; bedsReachedList is only its saved copy.
    /// </summary>
    public HashSet<BedType> bedsReached = new HashSet<BedType>();
    public List<BedType> bedsReachedList = new List<BedType>();

    public List<DataWizEntry> seenMainDataEntries = new List<DataWizEntry>();
    public List<DataWizEntry> seenExtraDataEntries = new List<DataWizEntry>();
    public List<Email> receivedEmails = new List<Email>();

    /// <summary>
    /// -1 means no grade has been recorded yet, which makes RecordGrade pick the first email of a
    /// tier.
    /// </summary>
    public int lastScore = -1;
    public System.DateTime startDate = System.DateTime.Now;
    /// <summary>
    /// JsonUtility cannot write a DateTime, so these ticks mirror startDate for save and load.
    /// </summary>
    public long startDateTicks;
}

public class GameManager : MonoBehaviour
{
    public Player player;
    /// <summary>
    /// Set by the first GameManager to wake; any later one destroys itself.
    /// </summary>
    public static GameManager instance;
    public bool playerControlsDisabled = false;

    [HideInInspector]
    public GameProgress progress = new GameProgress();

    Room room;

    /// <summary>
    /// Also set from room.dreamSpace in InitRoom, so it follows whichever scene is loaded.
    /// </summary>
    bool asleep = false;
    public bool nighttime = false;
    [HideInInspector]
    public bool hasWorked = false;

    public List<AwakeEffect> awakeEffects;
    public List<AsleepEffect> asleepEffects;
    public List<DataWizEntry> mainDataEntries;
    public List<DataWizEntry> extraDataEntries;

    public List<Email> goodEmails;
    public List<Email> badEmails;
    public List<Email> mediocreEmails;
    public Email startEmail;

    /// <summary>
    /// Set when waking into the House and cleared by the next InitRoom, which uses it to show the
    /// day banner.
    /// </summary>
    [HideInInspector]
    public bool wakingUp = false;

    public bool IsAsleep()
    {
        return asleep;
    }

    /// <summary>
    /// Clears asleep effects so they last one night. Start is passed as the previous room to choose
    /// the spawn door. Save runs right away, because ChangeRoom only starts the scene load.
    /// </summary>
    public void WakeUp(RoomName roomName = RoomName.House)
    {
        asleep = false;
        if(roomName == RoomName.House)
        {
            wakingUp = true;
        }
        asleepEffects.Clear();
        ChangeRoom(roomName, RoomName.Start);
        Save();
    }

    /// <summary>
    /// Resetting hasWorked means the player must work again before the next sleep.
    /// </summary>
    public void FallAsleep(RoomName roomName = RoomName.Nexus)
    {
        asleep = true;
        nighttime = true;
        hasWorked = false;
        awakeEffects.Clear();
        ChangeRoom(roomName);
    }

    public void TransitionToGameOver()
    {
        // The manager destroys itself because it survives scene loads.
        Initiate.Fade("ending", Color.black, 3);
        Destroy(gameObject);
    }

    public void ReachBed(BedType bed)
    {
        // Only the first visit to a bed ends the night and advances the day; repeat visits change
        // nothing.
        if(!progress.bedsReached.Contains(bed))
        {
            nighttime = false;
            progress.day++;
            progress.bedsReached.Add(bed);
        }
    }

    void LoadProgress()
    {
        if(File.Exists(Application.persistentDataPath + "/saveData.json"))
        {
            var saveStr = File.ReadAllText(Application.persistentDataPath + "/saveData.json");
            progress = JsonUtility.FromJson<GameProgress>(saveStr);
            // The set is rebuilt from the saved list, since JsonUtility does not fill it.
            progress.bedsReached = new HashSet<BedType>(progress.bedsReachedList);
            // Dates too come back from their ticks.
            progress.startDate = new System.DateTime(progress.startDateTicks);
            // Each received email's date is rebuilt from the ticks written by Save.
            progress.receivedEmails.ForEach(e => e.date = new System.DateTime(e.dateTicks));
        } else
        {
            progress = new GameProgress();
            // A new game gets the start email, dated at the start date.
            if(startEmail != null)
            {
                startEmail.date = progress.startDate;
                progress.receivedEmails.Add(startEmail);
            }
            // Writing a save at once means a save file exists from the first run on.
            Save();
        }
    }

    public void Save()
    {
        // The mirror fields are filled just before serializing so the file matches the live state.
        progress.bedsReachedList = progress.bedsReached.ToList();
        progress.startDateTicks = progress.startDate.Ticks;
        progress.receivedEmails.ForEach(e => e.dateTicks = e.date.Ticks);
        var json = JsonUtility.ToJson(progress);
        File.WriteAllText(Application.persistentDataPath + "/saveData.json", json);
    }

    private void Awake()
    {
        // Load and pruning run in every GameManager that wakes, before the singleton check decides
        // which one stays.
        DontDestroyOnLoad(this);
        LoadProgress();
        
        // remove seen elements
        foreach (var entry in progress.seenMainDataEntries)
        {
            // Seen entries are matched by text, and the first match is removed from the pool so it
            // is not offered again after a reload.
            var existing = mainDataEntries.Where(x => x.text == entry.text).FirstOrDefault();
            if (existing != null)
                mainDataEntries.Remove(existing);
        }

        foreach (var entry in progress.seenExtraDataEntries)
        {
            var existing = extraDataEntries.Where(x => x.text == entry.text).FirstOrDefault();
            if (existing != null)
                extraDataEntries.Remove(existing);
        }

        // start at proper room
        if (instance == null)
        {
            // The first instance becomes the singleton and sets up the already loaded room as if
            // arriving from Start.
            instance = this;
            InitRoom(RoomName.Start);
        }
        else if (instance != this)
            Destroy(gameObject);
    }    

    void InitRoom(RoomName fromRoom)
    {
        // Expects one Room in the scene; the doors are gathered from the whole scene.
        room = FindObjectOfType<Room>();
        room.doors = FindObjectsOfType<Door>();
        asleep = room.dreamSpace;
        // Spawn door priority: a door back to fromRoom that opens from this side, then a
        // defaultDoor, then the first door found.
        var door = room.doors.Where(x => x.adjacentRoom == fromRoom && x.openFromThisSide).FirstOrDefault();
        if(door == null)
            door = room.doors.Where(x => x.defaultDoor).FirstOrDefault();
        if (door == null)
            door = room.doors[0];
        Instantiate(player, door.transform.position, Quaternion.identity);
        // The banner shows only when waking into the House by day. On day 2 it reads "Day 3",
        // since it shows day + 1.
        if(wakingUp && !nighttime)
        {
            var dayInformer = FindObjectOfType<DayInformer>();
            if(dayInformer)
                dayInformer.ShowDay(progress.day + 1);
        }
        // Cleared so later room changes show no banner.
        wakingUp = false;
        room.Init();
    }

    public void ChangeRoom(RoomName toRoom, RoomName fromRoom)
    {
        StartCoroutine(AsyncLoad(toRoom, fromRoom));
    }

    public void ChangeRoom(RoomName toRoom)
    {
        // Uses the current room as the previous one.
        var fromRoom = room.roomName;
        ChangeRoom(toRoom, fromRoom);
    }

    IEnumerator AsyncLoad(RoomName toRoom, RoomName fromRoom)
    {
        // The scene is chosen by casting the RoomName to a build index.
        Initiate.Fade((int)toRoom, Color.black, 5);
        // Polls each frame until the target scene is active, so InitRoom sees the new scene's Room
        // and Doors.
        while (SceneManager.GetActiveScene().buildIndex != (int)toRoom)
        {
            yield return null;
        }
        InitRoom(fromRoom);
    }

    /// <summary>
    /// Main entries are taken in list order and removed for good. Extra entries are picked at
    /// random among those whose difficulty does not exceed the day count, and each extra's effect,
    /// if any, is queued for the next sleep.
    /// </summary>
    public List<DataWizEntry> GetDataBatch(int mainCount, int extraCount)
    {
        var entries = new List<DataWizEntry>();

        // get main data entries
        for(int i = 0; i < mainCount && mainDataEntries.Count > 0; i++)
        {
            entries.Add(mainDataEntries[0]);
            progress.seenMainDataEntries.Add(mainDataEntries[0]);
            mainDataEntries.RemoveAt(0);
        }

        // adjust cound to account for " free" portion to main entries
        extraCount += mainCount - entries.Count;

        // get extra data entries
        var possibleEntries = extraDataEntries.Where(x => x.difficulty <= progress.day).ToList();
        // Stops early if too few eligible extras remain, so the batch can be smaller than asked.
        for (int i = 0; i < extraCount && possibleEntries.Count > 0; i++)
        {
            int selectNum = Random.Range(0, possibleEntries.Count);
            var entry = possibleEntries[selectNum];
            entries.Add(entry);
            progress.seenExtraDataEntries.Add(entry);
            // Removed from both lists so it cannot repeat this session; the seen list keeps it out
            // after a reload.
            extraDataEntries.Remove(entry);
            possibleEntries.Remove(entry);
            if(entry.hasEffect)
            {
                asleepEffects.Add(entry.effect);
            }
        }
        return entries;
    }

    /// <summary>
    /// A grade of 3 is good, 1 or 2 mediocre, and anything else a strike. The first grade ever
    /// recorded uses index 0 of its tier. Later grades use the tier's count minus one: a second
    /// good grade gives good = 2 and goodEmails[1].
    /// </summary>
    public void RecordGrade(int grade)
    {
        Email email;
        if(grade == 3)
        {
            progress.good++;
            if(progress.lastScore == -1)
            {
                email = goodEmails[0];
            } else
            {
                email = goodEmails[progress.good - 1];
            }
        } else if (grade > 0)
        {
            progress.mediocre++;
            if (progress.lastScore == -1)
            {
                email = mediocreEmails[0];
            }
            else
            {
                email = mediocreEmails[progress.mediocre - 1];
            }
        } else
        {
            progress.strikes++;
            if (progress.lastScore == -1)
            {
                email = badEmails[0];
            }
            else
            {
                email = badEmails[progress.strikes - 1];
            }
        }
        // Dated day + 1 days after the start date.
        email.date = progress.startDate.AddDays(progress.day + 1);
        progress.receivedEmails.Add(email);
        if(email.hasEffect)
        {
            asleepEffects.Add(email.effect);
        }
        // Set last, so the -1 check above applies only to the first grade.
        progress.lastScore = grade;
    }
}
