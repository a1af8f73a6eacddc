/*
 * Builds the inbox from the emails saved in progress, newest first, with one 50-unit-tall button
 * per email. Clicking a button shows that email's full text with a header. After building, the
 * panel hides itself until opened.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EmailClient : MonoBehaviour
{
    public Email[] emails;
    public RectTransform emailButtonContainer;
    public EmailBtn emailButtonPrefab;

    public TextMeshProUGUI emailBody;

    // Start is called before the first frame update
    void Start()
    {
        emails = GameManager.instance.progress.receivedEmails.ToArray();
        // The container's height grows by 50 for each email so every row fits.
        emailButtonContainer.sizeDelta = new Vector2(0, emails.Length * 50);
        for(int i = 0; i < emails.Length; i++)
        {
            // Rows run in reverse: with three emails, row 0 shows emails[2].
            int dataIndex = emails.Length - 1 - i;
            if(emails[dataIndex] != null)
            {
                var button = Instantiate(emailButtonPrefab);
                button.transform.SetParent(emailButtonContainer.transform, false);
                // Rows are centered at -25, -75, -125 and so on, each one 50 below the last.
                button.GetComponent<RectTransform>().localPosition = new Vector3(0, -25 - 50 * i, 0);
                // dataIndex is declared inside the loop, so each listener captures its own index.
                button.GetComponent<Button>().onClick.AddListener(() => SwitchEmail(dataIndex));
                button.Populate(emails[dataIndex].from, emails[dataIndex].date.ToString("MMM d"), emails[dataIndex].subject);
            }
        }
        // The panel starts hidden after its buttons are built.
        gameObject.SetActive(false);
    }

    void SwitchEmail(int emailNum)
    {
        var emailBodyText = $"From: {emails[emailNum].from}\nTo: The Employee\nSubject: {emails[emailNum].subject}\n\n{emails[emailNum].body}";
        emailBody.SetText(emailBodyText);
    }
}
