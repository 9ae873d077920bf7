// Registers one builder per scene with the host: the scenes the game loads by name (Splash, Menu, LevelScene,
// Main) and the example's names for the prototype scenes (LevelEditor, Balance, Magnetic, Misc).
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("Splash", SplashScene.Build);
		Host.RegisterScene("Menu", MenuScene.Build);
		Host.RegisterScene("LevelScene", LevelSceneScene.Build);
		Host.RegisterScene("Main", MainScene.Build);
		Host.RegisterScene("LevelEditor", LevelEditorScene.Build);
		Host.RegisterScene("Balance", BalanceScene.Build);
		Host.RegisterScene("Magnetic", MagneticScene.Build);
		Host.RegisterScene("Misc", MiscScene.Build);
	}
}
