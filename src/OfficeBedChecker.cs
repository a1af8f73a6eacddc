using UnityEngine;

/// <summary>
/// On start, once nine or more distinct beds have been reached, hides one set of objects and shows
/// another.
/// </summary>
public class OfficeBedChecker : MonoBehaviour
{
    public GameObject[] thingsToHide;
    public GameObject[] thingsToShow;

    void Start()
    {
        // bedsReached is a set, so beds are counted once each.
        if(GameManager.instance.progress.bedsReached.Count >= 9)
        {
            foreach(var obj in thingsToHide)
            {
                obj.SetActive(false);
            }
            foreach (var obj in thingsToShow)
            {
                obj.SetActive(true);
            }
        }
    }
}
