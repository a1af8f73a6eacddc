/*
 * A row in the inbox list that shows one email's sender, date and subject in three text fields set
 * through Populate.
 */
using TMPro;
using UnityEngine;

public class EmailBtn : MonoBehaviour
{
    public TextMeshProUGUI senderText;
    public TextMeshProUGUI dateText;
    public TextMeshProUGUI subjectText;

    public void Populate(string sender, string date, string subject)
    {
        senderText.SetText(sender);
        dateText.SetText(date);
        subjectText.SetText(subject);
    }
}
