// LevelScene (the level list): the camera carries LevelController (which fills the list from the saved level) and
// a MenuController (the list calls it for taps and the info popup), with the parts its Start reads kept in a hidden
// "MenuParts" object and the menu's popups over the list. The list holds one item per package of the language's
// GameDatas: "PackageButton" (Line, Arrow, Title, Soon, SubLevels) and "Inner" with one level button per inner
// level (LevelIndex, CompletedLevels, Button); LayoutGroupController on "Packages" opens and closes an item.
using UnityEngine;
using UnityEngine.UI;

public static class LevelSceneScene
{
	public static void Build()
	{
		// Started here directly, the scene still needs the managers the menu would have made.
		MenuScene.Managers();

		GameObject cam = Make.Camera(typeof(LevelController), typeof(MenuController), typeof(NativeTextShare));
		LevelController levels = cam.GetComponent<LevelController>();
		MenuController menu = cam.GetComponent<MenuController>();
		Transform canvas = Make.Canvas().transform;

		levels.categoryPassiveButton = new Sprite { name = "CategoryPassive" };
		levels.searchIcon = new Sprite { name = "Search" };
		levels.playIcon = new Sprite { name = "Play" };
		levels.lockIcon = new Sprite { name = "Lock" };
		levels.arrowPassiveImage = new Sprite { name = "ArrowPassive" };
		levels.linePassiveImage = new Sprite { name = "LinePassive" };

		GameObject packagesObject = Make.UI("Packages", canvas, typeof(ContentSizeFitter), typeof(LayoutGroupController));
		packagesObject.GetComponent<ContentSizeFitter>().enabled = false;
		LayoutGroupController layout = packagesObject.GetComponent<LayoutGroupController>();
		levels.packageParent = packagesObject.transform;

		LevelPackage[] packages = Resources.Load<GameDatas>("GameDatas/" + PlayerPrefs.GetString("LanguageCode", "TR")).levelPackages;
		for (int i = 0; i < packages.Length; i++)
		{
			int index = i;
			Transform item = Make.UI("Closed", packagesObject.transform).transform;

			Button title = Make.Button("PackageButton", item, () => layout.ShowLevelDetail(index));
			title.GetComponent<Image>().sprite = new Sprite { name = "Category" };
			Make.Image("Line", title.transform).sprite = new Sprite { name = "Line" };
			Make.Image("Arrow", title.transform).sprite = new Sprite { name = "Arrow" };
			Make.Text("Title", title.transform, packages[i].packageName);
			Make.Text("Soon", title.transform, "Soon").gameObject.SetActive(false);
			Make.Text("SubLevels", title.transform);

			// Closed: the inner list has no height until the item opens.
			GameObject inner = Make.UI("Inner", item);
			inner.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 0);
			for (int j = 0; j < packages[i].innerLevels.Length; j++)
			{
				Transform level = Make.UI("Level", inner.transform).transform;
				Make.Text("LevelIndex", level);
				Make.Text("CompletedLevels", level);
				Make.Button("Button", level, null).GetComponent<Image>().sprite = levels.lockIcon;
			}
		}

		// What MenuController's Start reads (labels, switches, mode buttons), not shown in this scene.
		GameObject parts = Make.UI("MenuParts", canvas);
		menu.lastSubmittedLevelText = Make.Text("Level", parts.transform);
		menu.currentStageText = Make.Text("Stage", parts.transform);
		menu.musicPassiveObject = Make.Image("Passive", Make.Image("Music", parts.transform).transform).gameObject;
		menu.soundPassiveObject = Make.Image("Passive", Make.Image("Sound", parts.transform).transform).gameObject;
		menu.restoreButton = Make.Button("Restore", parts.transform, null);
		menu.dailyPuzzleButton = Make.Button("DailyPuzzle", parts.transform, null);
		menu.ramadanObjects = Make.UI("Events", parts.transform);
		menu.ramadanEventButton = Make.Button("Ramadan", menu.ramadanObjects.transform, null);
		menu.holidayEventButton = Make.Button("Holiday", menu.ramadanObjects.transform, null);
		parts.SetActive(false);

		MenuScene.Overlays(menu, canvas);
	}
}
