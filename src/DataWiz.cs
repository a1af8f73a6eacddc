/*
 * A data-entry minigame that takes a batch from GameManager (one main entry and up to two extras)
 * and shows the entries' images in random order. A point is scored when the typed text matches the
 * entry text, ignoring case and spaces. After the last entry it swaps to the finished screen,
 * marks the day's work done and passes the score to RecordGrade.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DataWiz : MonoBehaviour
{
    public Image imageBox;
    public TMP_InputField inputField;
    List<DataWizEntry> remainingEntries = new List<DataWizEntry>();

    DataWizEntry currentEntry;

    public int difficultyLevel = 1;
    public RectTransform dataEntryScreen;
    public RectTransform finishedScreen;
    public int score = 0;

    void Awake()
    {
        remainingEntries = GameManager.instance.GetDataBatch(1, 2);
        GetNewEntry();
    }

    void GetNewEntry()
    {
        // Picks a random remaining entry and removes it, so each entry in the batch is shown once.
        int selectNum = UnityEngine.Random.Range(0, remainingEntries.Count);
        currentEntry = remainingEntries[selectNum];
        remainingEntries.RemoveAt(selectNum);
        imageBox.sprite = currentEntry.sourceImage;
        inputField.text = "";
    }

    public void SubmitExtraction()
    {
        var input = inputField.text;
        if(StripText(input) == StripText(currentEntry.text))
        {
            score++;
        }
        // The entry just answered was already removed, so a count of zero means it was the last
        // one.
        if(remainingEntries.Count > 0)
        {
            GetNewEntry();
        }
        else
        {
            dataEntryScreen.gameObject.SetActive(false);
            finishedScreen.gameObject.SetActive(true);
            GameManager.instance.hasWorked = true;
            // With a full batch of three, the score ranges 0 to 3, which RecordGrade splits into
            // bad, mediocre and good.
            GameManager.instance.RecordGrade(score);
        }
    }

    string StripText(string text)
    {
        // "ab c" and "ABC" both become "ABC" and so match.
        return text.ToUpper().Replace(" ", "");
    }

}
