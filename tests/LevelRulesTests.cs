// The level offsets: where a count of finished levels falls among the packages (3 packages of 2 level buttons of
// 3 levels each, 18 levels in all), as the level list, LevelSystem and UserLevelController each work it out.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelRulesTests : GameTest
{
	// The level list at a saved level, one package a group: "locked" when its button takes no tap, its finished
	// buttons count, then each level button: done, play (the current one) or lock, with its completed count.
	[Theory]
	[InlineData(0, "0/2 play 0/3 lock 0/3 | locked 0/2 lock 0/3 lock 0/3 | locked 0/2 lock 0/3 lock 0/3")]
	[InlineData(3, "1/2 done 3/3 play 0/3 | locked 0/2 lock 0/3 lock 0/3 | locked 0/2 lock 0/3 lock 0/3")]
	[InlineData(6, "2/2 done 3/3 done 3/3 | 0/2 play 0/3 lock 0/3 | locked 0/2 lock 0/3 lock 0/3")]
	[InlineData(17, "2/2 done 3/3 done 3/3 | 2/2 done 3/3 done 3/3 | 1/2 done 3/3 play 2/3")]
	[InlineData(18, "2/2 done 3/3 done 3/3 | 2/2 done 3/3 done 3/3 | 2/2 done 3/3 done 3/3")]
	public void LevelListMarksEachPackageAndLevelByTheSavedLevel(int level, string expected)
	{
		PlayerPrefs.SetString("LanguageCode", "EN");
		PlayerPrefs.SetInt("LastSubmittedLevel", level);
		Host.Start("LevelScene");
		Play("wait 0.1");

		Transform packages = Find("Canvas/Packages").transform;
		List<string> groups = new List<string>();
		for (int i = 0; i < packages.childCount; i++)
		{
			Transform package = packages.GetChild(i);
			string group = package.Find("PackageButton").GetComponent<Button>().interactable ? "" : "locked ";
			group += package.Find("PackageButton/SubLevels").GetComponent<Text>().text.Replace("Level - ", "");
			Transform inner = package.Find("Inner");
			for (int j = 0; j < inner.childCount; j++)
			{
				Transform button = inner.GetChild(j).Find("Button");
				string state = inner.GetChild(j).name == "Completed" ? "done"
					: button.GetComponent<Button>().interactable ? "play" : "lock";
				group += " " + state + " " + inner.GetChild(j).Find("CompletedLevels").GetComponent<Text>().text;
			}
			groups.Add(group);
		}
		Assert.Equal(expected, string.Join(" | ", groups));
	}

	[Theory]
	[InlineData("EN", 0, 0, 0, 0f, "Beginning")]
	[InlineData("EN", 5, 0, 5, 5f / 6f, "Beginning")]
	[InlineData("EN", 6, 1, 0, 0f, "Discovery")]
	[InlineData("TR", 9, 1, 3, 0.5f, "Keşif")]
	[InlineData("EN", 17, 2, 5, 5f / 6f, "Master")]
	[InlineData("EN", 18, 3, 0, 0f, "Master")]
	[InlineData("EN", 40, 3, 0, 0f, "Master")]
	public void LevelSystemPlacesTheSavedLevelInItsPackage(string language, int level, int packageIndex, int extraScore, float ratio, string packageName)
	{
		PlayerPrefs.SetString("LanguageCode", language);
		PlayerPrefs.SetInt("LastSubmittedLevel", level);
		GameObject go = new GameObject("LevelSystem");
		go.AddComponent<XmlParser>();
		Offset data = go.AddComponent<LevelSystem>().levelData;
		Assert.Equal(packageIndex, data.packageIndex);
		Assert.Equal(extraScore, data.extraScore);
		Assert.Equal(ratio, data.ratio, 4);
		Assert.Equal(packageName, data.packageName);
	}

	// Built as the Misc scene builds it: 3 packages of 6 levels, sub-packages of 3.
	[Theory]
	[InlineData(0, 0, "Başlangıç", 0)]
	[InlineData(5, 0, "Başlangıç", 1)]
	[InlineData(6, 1, "Keşif", 2)]
	[InlineData(17, 2, "Usta", 5)]
	[InlineData(18, 3, "Usta", 6)]
	[InlineData(40, 3, "Usta", 6)]
	public void UserLevelControllerLooksUpPackageNameAndSubPackage(int level, int packageIndex, string packageName, int subPackageIndex)
	{
		UserLevelController levels = new GameObject("UserLevelController").AddComponent<UserLevelController>();
		levels.packageNames = new[] { "Başlangıç", "Keşif", "Usta" };
		levels.packageLimits = new[] { 6, 6, 6 };
		levels.subPackageLimits = new[] { 3, 3, 3, 3, 3, 3 };
		Assert.Equal(packageIndex, levels.GetPackageIndex(level));
		Assert.Equal(packageName, levels.GetPackageName(level));
		Assert.Equal(subPackageIndex, levels.GetSubPackageIndex(level));
	}
}
