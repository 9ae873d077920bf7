/*
 * Persistent singleton that turns the saved last submitted level into a package index, progress
 * within that package and a display name. Both calculators walk a list of per-package sizes,
 * adding them up until the score falls short of the running total.
 */
using UnityEngine;

public class UserLevelController : MonoBehaviour
{
    public static UserLevelController instance;
    public string[] popupDatas;
    public string[] packageNames;
    public int[] packageLimits;
    public int[] subPackageLimits;

    public Offset levelData;
    public string userLevelName;

    public int lastSubmittedLevel;

    /// <summary>
    /// The first instance is kept and survives scene loads; later copies destroy their own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // GetInt returns 0 when the key is missing, which lands in package 0.
        lastSubmittedLevel = PlayerPrefs.GetInt("LastSubmittedLevel");
        levelData = UserLevelCalculator(lastSubmittedLevel);
        // packageIndex equals packageLimits.Length once the score passes every limit, so it is
        // clamped to the last name.
        userLevelName = packageNames[Mathf.Min(packageNames.Length - 1, levelData.packageIndex)];

        if (Camera.main.GetComponent<MenuController>())
        {
            Camera.main.GetComponent<MenuController>().SetLevelProperties();
        }

        Debug.Log("User Level: " + lastSubmittedLevel + " Level Name: " + userLevelName);
    }

    public int GetPackageIndex(int levelIndex)
    {
        var levelData = UserLevelCalculator(levelIndex);
        return levelData.packageIndex;
    }
    public int GetSubPackageIndex(int levelIndex)
    {
        var levelData = UserSubLevelCalculator(levelIndex);
        return levelData.packageIndex;
    }

    public string GetPackageName(int levelIndex)
    {
        var levelData = UserLevelCalculator(levelIndex);
        return packageNames[Mathf.Min(packageNames.Length - 1, levelData.packageIndex)];
    }
    /// <summary>
    /// Same walk as UserLevelCalculator, but over subPackageLimits.
    /// </summary>
    Offset UserSubLevelCalculator(int fullScore)
    {
        var obj = new Offset();
        int packageIndex = 0; // ---> Bu oyun seviyesini verir!!! 

        int cumPackageLimit = 0;
        int lastCumPackageLimit = 0;
        for (int i = 0; i < subPackageLimits.Length; i++)
        {
            cumPackageLimit += subPackageLimits[i];
            if (fullScore >= cumPackageLimit)
            {
                packageIndex++;
                lastCumPackageLimit += subPackageLimits[i];
            }
            else
            {
                obj.extraScore = fullScore - lastCumPackageLimit;
                obj.ratio = (float)obj.extraScore / (float)subPackageLimits[i];
                break;
            }
        }
        obj.packageIndex = packageIndex;
        return obj;
    }
    /// <summary>
    /// Example: with packageLimits {10, 20, 30} and fullScore 25, the check 25 &gt;= 10 gives index
    /// 1. Then 25 &lt; 30 gives extraScore 25 - 10 = 15 and ratio 15 / 20 = 0.75. At a score of 60
    /// or more the loop never breaks: the index becomes 3, and extraScore and ratio are not set.
    /// </summary>
    Offset UserLevelCalculator(int fullScore)
    {
        var obj = new Offset();
        int packageIndex = 0; // ---> Bu oyun seviyesini verir!!! 

        int cumPackageLimit = 0;
        int lastCumPackageLimit = 0;
        for (int i = 0; i < packageLimits.Length; i++)
        {
            cumPackageLimit += packageLimits[i];
            if (fullScore >= cumPackageLimit)
            {
                packageIndex++;
                lastCumPackageLimit += packageLimits[i];
            }
            else
            {
                obj.extraScore = fullScore - lastCumPackageLimit;
                obj.ratio = (float)obj.extraScore / (float)packageLimits[i];
                break;
            }
        }
        obj.packageIndex = packageIndex;
        return obj;
    }
}
