// Stand-in for the native consent dialog: Show puts up an object "GDPRPopup" showing the title and
// text, whose answers (GDPRPopupAnswers.Okay and TermsOfService) the host can send.
using System;
using UnityEngine;
using UnityEngine.UI;

public class GDPRPopup
{
    readonly string title;
    readonly string text;
    internal Action onTerms;
    internal Action onOkay;

    public GDPRPopup(string title, string text)
    {
        this.title = title;
        this.text = text;
    }

    public void AddToSListener(Action listener)
    {
        onTerms += listener;
    }

    public void AddOkayListener(Action listener)
    {
        onOkay += listener;
    }

    public void Show()
    {
        GameObject dialog = new GameObject("GDPRPopup");
        UnityEngine.Object.DontDestroyOnLoad(dialog);
        dialog.AddComponent<Text>().text = title + "\n" + text;
        dialog.AddComponent<GDPRPopupAnswers>().popup = this;
    }
}
