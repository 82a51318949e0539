// Part of the native consent dialog's stand-in: the dialog's two answers. Each closes the dialog
// and runs its listener.
using UnityEngine;

public class GDPRPopupAnswers : MonoBehaviour
{
    internal GDPRPopup popup;

    public void Okay()
    {
        Destroy(gameObject);
        popup.onOkay?.Invoke();
    }

    public void TermsOfService()
    {
        Destroy(gameObject);
        popup.onTerms?.Invoke();
    }
}
