/*
 * Builds the cheat screen under one canvas: a CheatsScript object takes the input label and the
 * handlers of its three buttons, and Wallet adds a ShowCoinsScript with three labels. Wallet is
 * public and returns its script, so a caller can place the same wallet under any parent.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The `cheats` scene: the cheat input with its buttons, and the wallet.
/// </summary>
public static class CheatsScene
{
    public static void Build()
    {
        Transform canvas = Ui("Canvas", null).transform;
        CheatsScript cheats = Obj("Cheats", canvas).AddComponent<CheatsScript>();
        cheats.cheatText = Label("CheatInput", canvas);
        Button("Submit", canvas, cheats.SubmitCheat, "SUBMIT");
        Button("Cheats", canvas, cheats.LoadCheatsLevel, "CHEATS");
        Button("Menu", canvas, cheats.LoadMenuLevel, "MENU");
        Wallet(canvas);
    }

    public static ShowCoinsScript Wallet(Transform parent)
    {
        ShowCoinsScript wallet = Ui("Wallet", parent).AddComponent<ShowCoinsScript>();
        // The labels are children of the wallet object, not of the canvas, so they stay with it
        // wherever it is parented.
        wallet.softText = Label("Coins", wallet.transform);
        wallet.premiumText = Label("Gems", wallet.transform);
        wallet.rankText = Label("Rank", wallet.transform);
        return wallet;
    }
}
