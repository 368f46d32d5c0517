/*
 * Labels the footer buttons in English or Japanese. SetFooterText walks the name table and finds
 * each label object by composing "F_" + name + "Text", so objects with those names and a
 * PlayerData object must exist in the scene. It then writes the caption chosen for that index. The
 * language flag is read from PlayerData again for every button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FooterManager : MonoBehaviour
{
    /// <summary>
    /// Must not exceed the name array's length, or the loop indexes past its end.
    /// </summary>
    int FooterButtonNum = 7;
    string[] FooterButtonName = new string[] { "Home", "Battle", "Deck", "Summon", "Option", "Back", "Replay" };

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetFooterText()
    {
        for (int i = 0; i < FooterButtonNum; i++)
        {
            // Table index and switch case are linked by position, so reordering one requires
            // reordering the other.
            GameObject.Find("F_" + FooterButtonName[i] + "Text").GetComponent<Text>().text = GetFooterButtonName(i);
        }
    }

    string GetFooterButtonName(int buttonNum)
    {
        bool IsEng = GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish();
        string name;

        switch (buttonNum)
        {
            // Index 0 is the Home button but is captioned GUIDE in English.
            case 0:
                name = IsEng ? "GUIDE" : "\u30AC\u30A4\u30C9";
                break;
            case 1:
                name = IsEng ? "BATTLE" : "\u30D0\u30C8\u30EB";
                break;
            case 2:
                name = IsEng ? "DECK" : "\u30C7\u30C3\u30AD";
                break;
            case 3:
                name = IsEng ? "SUMMON" : "\u53EC\u559A";
                break;
            case 4:
                name = IsEng ? "OPTION" : "\u8A2D\u5B9A";
                break;
            case 5:
                name = IsEng ? "BACK" : "\u3082\u3069\u308B";
                break;
            case 6:
            // Any index outside 0 to 5 falls through to the REPLAY caption.
            default:
                name = IsEng ? "REPLAY" : "\u30EA\u30D7\u30EC\u30A4";
                break;
        }
        return name;
    }
}
