using UnityEngine;

/// <summary>
/// Persistent singleton on the "LevelSystem" object. It loads the packages and the info texts of
/// the saved language, and keeps levelData, the package the saved "LastSubmittedLevel" falls in.
/// </summary>
public class LevelSystem : MonoBehaviour
{
    public static LevelSystem instance;
    public LevelPackage[] levelPackages;
    public string[] popupDatas;
    public Offset levelData;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // LocalizationController destroys this object on a language change, so the next copy
        // reads the new code.
        string languageCode = PlayerPrefs.GetString("LanguageCode", "TR");
        levelPackages = Resources.Load<GameDatas>("GameDatas/" + languageCode).levelPackages;
        popupDatas = GetComponent<XmlParser>().GetPopupDatas(languageCode).ToArray();

        RefreshLevelData();
    }

    void Start()
    {
        // The menu's first load has no earlier load to refresh its labels from, so the level owner
        // fills them, as UserLevelController does.
        if (Camera.main.GetComponent<MenuController>())
        {
            Camera.main.GetComponent<MenuController>().SetLevelProperties();
        }
    }

    /// <summary>
    /// The number of levels in a package, the sum of its innerLevels.
    /// </summary>
    public int GetPackageSize(int packageIndex)
    {
        int size = 0;
        for (int i = 0; i < levelPackages[packageIndex].innerLevels.Length; i++)
        {
            size += levelPackages[packageIndex].innerLevels[i];
        }
        return size;
    }

    /// <summary>
    /// Walks the packages like UserLevelController.UserLevelCalculator: with sizes {10, 20} and
    /// 15 levels done, package 1, extraScore 5, ratio 0.25. Past the last package the index equals
    /// the package count and the name is the last package's.
    /// </summary>
    public void RefreshLevelData()
    {
        int fullScore = PlayerPrefs.GetInt("LastSubmittedLevel");
        Offset data = new Offset();
        int packageIndex = 0;

        int cumPackageLimit = 0;
        int lastCumPackageLimit = 0;
        for (int i = 0; i < levelPackages.Length; i++)
        {
            int packageSize = GetPackageSize(i);
            cumPackageLimit += packageSize;
            if (fullScore >= cumPackageLimit)
            {
                packageIndex++;
                lastCumPackageLimit += packageSize;
            }
            else
            {
                data.extraScore = fullScore - lastCumPackageLimit;
                data.ratio = (float)data.extraScore / (float)packageSize;
                break;
            }
        }
        data.packageIndex = packageIndex;
        data.packageName = levelPackages[Mathf.Min(levelPackages.Length - 1, packageIndex)].packageName;
        levelData = data;
    }
}
