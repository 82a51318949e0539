using UnityEngine;

/// <summary>
/// The scenes, built in code from the game's classes as the engine would load them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("cheats", CheatsScene.Build);
        Engine.RegisterScene("menuNew", MenuScene.Build);
        Engine.RegisterScene("menu", MenuScene.Build);
        Engine.RegisterScene("shopCars", MenuScene.BuildShopTutorial);
        foreach (string name in new[] { "default", "tutorial1", "tutorial2", "tutorial3" })
        {
            Engine.RegisterScene(name, GameplayScene.Build);
        }
    }
}
