/*
 * Drives the rate prompt from two PlayerPrefs keys: RateNumber counts the runs of Awake, and
 * RateDialog stores the last answer (0 none, 1 yes, 2 no, 3 later). Awake shows the panel once the
 * count is at least 1 and no answer is stored. After "no" it asks again when the count reaches 10,
 * and after "later" when it reaches 4; either case resets the count to 1 and the answer to 0. The
 * button methods record the answer, and the other methods open store pages or share a message.
 */
using UnityEngine;
using UnityEngine.UI;
public class RateDialog : MonoBehaviour
{
    public string packageName;
    public string developerName;

    public GameObject  RatePanel;

   
    void Awake()
    {
        // Read before the increment, so the very first run (count 0) shows no panel.
        int numberofPlay = PlayerPrefs.GetInt("RateNumber", 0);
        RatePanel.SetActive(false);
        if (PlayerPrefs.GetInt("RateNumber", 0) >= 1 && PlayerPrefs.GetInt("RateDialog", 0) == 0)
        {
            RatePanel.SetActive(true);
        }

        // The increment is saved before the re-ask checks below, so those checks compare against
        // the new count.
        numberofPlay = numberofPlay + 1;
        PlayerPrefs.SetInt("RateNumber", numberofPlay);

        if (packageName != null)
        {
            PlayerPrefs.SetString("packagename", packageName);
        }
        else
        {
            PlayerPrefs.SetString("packagename", " ");
        }

        if (developerName != null)
        {
            PlayerPrefs.SetString("developername", developerName);
        }
        else
        {
            PlayerPrefs.SetString("developername", " ");
        }

        // A "yes" answer hides the panel for good.
        if (PlayerPrefs.GetInt("RateDialog", 0) == 1)
        {
            RatePanel.SetActive(false);
        }

        if (PlayerPrefs.GetInt("RateNumber", 0) == 10 && PlayerPrefs.GetInt("RateDialog", 0) != 1 && PlayerPrefs.GetInt("RateDialog", 0) == 2)
        {
            RatePanel.SetActive(true);
            PlayerPrefs.SetInt("RateNumber", 1);
            PlayerPrefs.SetInt("RateDialog", 0);

        }

        if (PlayerPrefs.GetInt("RateNumber", 0) == 4 && PlayerPrefs.GetInt("RateDialog", 0) != 1 && PlayerPrefs.GetInt("RateDialog", 0) == 3)
        {
            RatePanel.SetActive(true);
            PlayerPrefs.SetInt("RateNumber", 1);
            PlayerPrefs.SetInt("RateDialog", 0);
        }
    }
    public void ClickYes()
    {
        RateUs();
        RatePanel.SetActive(false);
        //YES
        PlayerPrefs.SetInt("RateDialog", 1);
    }
    public void ClickNo()
    {
        RatePanel.SetActive(false);
        //NO
        PlayerPrefs.SetInt("RateDialog", 2);
    }
    public void ClickRemindMeLater()
    {
        RatePanel.SetActive(false);
        //Later
        PlayerPrefs.SetInt("RateDialog", 3);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the rating ones, including the best wave and the
    /// bought weapons.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
    }
    public void Share()
    {
        // The shared text ends with packageName, so that field has to be set in the Inspector.
        MobileNative.ShareMessage("Download this FREE game: \nhttps://play.google.com/store/apps/details?id=" + packageName);
    }
    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:" + developerName);
    }
    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + packageName);
    }
}
