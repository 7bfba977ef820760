/*
 * Loads the game's investment data from four text files under an Informations folder and builds
 * the investment board from it. On Awake it does four things in order. On Android it first copies
 * the packaged files out of the APK into persistent storage if any of them is missing. It then
 * reads the type names, the per-level upgrade costs and the level bonuses into the catalog. Next
 * it reads the player's owned levels, and finally it creates one UI tile per catalog entry. Row i
 * of every file, InvestmentType[i], investmentCatalog[i] and myInvestments[i] all describe the
 * same investment, so the type list is the key that ties them together. Upgrades rewrite the
 * player's row in the owned-investments file and report the summed bonus income to the statistics
 * controller.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;

public class Database : MonoBehaviour
{

	public GameObject gameHelper;
	public Interface _interface;
	public Balance balance;
	/// <summary>
	/// Number of cost values parsed from each upgrade line; each level-bonus line is read for one
	/// more value, covering levels 0 through this number.
	/// </summary>
	public int maxInvestmentLevel = 50;
    /// <summary>
    /// Number of rows read from each file; every file needs at least this many non-empty lines, or
    /// indexing into the split lines throws.
    /// </summary>
    public int maxInvestments = 10;
    /// <summary>
    /// One Investment per type, built by ReadUpgradeFile and extended by ReadLevelBonusFile.
    /// </summary>
    public List<Investment> investmentCatalog;
    /// <summary>
    /// Owned level and cumulative bonus income per type, in the same order as InvestmentType.
    /// </summary>
    public List<myInvestment> myInvestments;
	/// <summary>
	/// Filled first, because the catalog and owned-investment readers name their entries with
	/// InvestmentType[i].
	/// </summary>
	public List<string> InvestmentType;
    public List<InvestmentTile> investmentTiles;

    /// <summary>
    /// Relative paths, appended to persistentDataPath on Android and to dataPath on other
    /// platforms.
    /// </summary>
    readonly string InvUpgradeFilePath = "/Informations/Investment Upgrade.txt";
    readonly string InvLevelBonusFilePath = "/Informations/Investment Level Bonus.txt";
    readonly string MyInvestmentFilePath = "/Informations/My Investment.txt";
    readonly string InvTypeFilePath = "/Informations/Investment Type.txt";

    /// <summary>
    /// Order matters: files must exist before reading, types before the catalog, and the catalog
    /// before tiles. ReadMyInvestments also calls balance, so that reference must be set before
    /// Awake runs.
    /// </summary>
    private void Awake() {
        ChangeFileLocation();
        ReadInformationFiles();
        ReadMyInvestments();
        CreateInvestmentsTile();
    }

    /// <summary>
    /// ReadUpgradeFile creates the catalog entries that ReadLevelBonusFile then appends to, so
    /// these two cannot be swapped.
    /// </summary>
    void ReadInformationFiles() {
        ReadInvestmentType();
        ReadUpgradeFile();
        ReadLevelBonusFile();
    }

    /// <summary>
    /// A single missing file triggers a copy of all four, so an existing My Investment file is also
    /// replaced by the packaged one.
    /// </summary>
    void ChangeFileLocation() {
        if (Application.platform == RuntimePlatform.Android)
            if (!File.Exists(Application.persistentDataPath + InvUpgradeFilePath)
                || !File.Exists(Application.persistentDataPath + InvLevelBonusFilePath)
                || !File.Exists(Application.persistentDataPath + MyInvestmentFilePath)
                || !File.Exists(Application.persistentDataPath + InvTypeFilePath)) {
                // StartCoroutine runs the body up to its first yield at once, and all copying
                // happens before that yield, so the files are on disk when ReadInformationFiles
                // starts.
                StartCoroutine(ChangeLocationOfFIle());
            }

    }

    /// <summary>
    /// Files packed inside an Android APK cannot be opened with System.IO, so each one is fetched
    /// through a jar:file URL. It is then written to
    /// persistentDataPath/Informations/&lt;name&gt;.txt, and the folder is created first. A fetch
    /// error is printed and that file is skipped.
    /// </summary>
    IEnumerator ChangeLocationOfFIle() {
        WWW path = new WWW(string.Empty);
        byte[] _byteArray;

        switch (Application.platform) {
            case RuntimePlatform.Android:
                path = new WWW("jar:file://" + Application.dataPath + "!/assets/Informations/Investment Upgrade.txt");
                // Spins until the fetch completes, so each file is fully written before the next
                // fetch begins.
                while (!path.isDone) {
                }
                if (!string.IsNullOrEmpty(path.error))
                    print(path.error);
                else {
                    _byteArray = path.bytes;
                    // Yields the same path as persistentDataPath + InvUpgradeFilePath, which is
                    // where ReadUpgradeFile looks on Android.
                    string filepath = string.Format("{0}/{1}/{2}.{3}", Application.persistentDataPath, "Informations", "Investment Upgrade", "txt");

                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                    File.WriteAllBytes(filepath, _byteArray);
                }

                path = new WWW("jar:file://" + Application.dataPath + "!/assets/Informations/Investment Level Bonus.txt");
                while (!path.isDone) {
                }
                if (!string.IsNullOrEmpty(path.error))
                    print(path.error);
                else {
                    _byteArray = path.bytes;
                    string filepath = string.Format("{0}/{1}/{2}.{3}", Application.persistentDataPath, "Informations", "Investment Level Bonus", "txt");

                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                    File.WriteAllBytes(filepath, _byteArray);
                }

                path = new WWW("jar:file://" + Application.dataPath + "!/assets/Informations/My Investment.txt");
                while (!path.isDone) {
                }
                if (!string.IsNullOrEmpty(path.error))
                    print(path.error);
                else {
                    _byteArray = path.bytes;
                    string filepath = string.Format("{0}/{1}/{2}.{3}", Application.persistentDataPath, "Informations", "My Investment", "txt");

                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                    File.WriteAllBytes(filepath, _byteArray);
                }

                path = new WWW("jar:file://" + Application.dataPath + "!/assets/Informations/Investment Type.txt");
                while (!path.isDone) {
                }
                if (!string.IsNullOrEmpty(path.error))
                    print(path.error);
                else {
                    _byteArray = path.bytes;
                    string filepath = string.Format("{0}/{1}/{2}.{3}", Application.persistentDataPath, "Informations", "Investment Type", "txt");

                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                    File.WriteAllBytes(filepath, _byteArray);
                }
                break;
        }
        yield return null;

    }

    /// <summary>
    /// Each row holds one investment's costs as "c0;c1;...;" with every value followed by ';'; the
    /// values become levels 0 to maxInvestmentLevel-1.
    /// </summary>
    void ReadUpgradeFile() {

        StreamReader upgradeFile;

        //Определяем запущена игра с ПК или с устройства Android
        if (Application.platform == RuntimePlatform.Android) {
            upgradeFile = new StreamReader(Application.persistentDataPath + InvUpgradeFilePath);
        }
        else {
            upgradeFile = new StreamReader(Application.dataPath + InvUpgradeFilePath);
        }

        string fileContents = upgradeFile.ReadToEnd();        
        // Blank lines are dropped, so row i is the i-th non-empty line.
        string[] lines = fileContents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        investmentCatalog = new List<Investment>();

        for (int i = 0; i < maxInvestments; i++) {
            investmentCatalog.Add(new Investment(InvestmentType[i], new List<InvestmentUpgrade>(), new List<InvestmentLevelBonus>()));

            int separatorPosition;
            int levelNumber = 0;

            // Cuts the number before the first ';' and then drops everything through that ';'. For
            // example, "100;250;..." gives level 0 cost 100 and leaves "250;...". If a row has too
            // few values, IndexOf returns -1 and Remove throws.
            do {
                separatorPosition = lines[i].IndexOf(";");
                long value = System.Convert.ToInt64(lines[i].Remove(separatorPosition));

                investmentCatalog[i].upgradeCost.Add(new InvestmentUpgrade(levelNumber, value));
                lines[i] = lines[i].Substring(separatorPosition + 1);

                // Stops after exactly maxInvestmentLevel values; any further values on the row are
                // ignored.
                levelNumber++;
            } while (levelNumber != maxInvestmentLevel);

        }

        upgradeFile.Close();
    }

    /// <summary>
    /// Uses the same row format as the upgrade file but reads maxInvestmentLevel+1 values (levels
    /// 0..50 with the default).
    /// </summary>
    void ReadLevelBonusFile() {

        StreamReader bonusFile;

        //Определяем запущена игра с ПК или с устройства Android
        if (Application.platform == RuntimePlatform.Android) {
            bonusFile = new StreamReader(Application.persistentDataPath + InvLevelBonusFilePath);
        }
        else {
            bonusFile = new StreamReader(Application.dataPath + InvLevelBonusFilePath);
        }

        string fileContents = bonusFile.ReadToEnd();
        string[] lines = fileContents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < maxInvestments; i++) {
            int separatorPosition;
            int levelNumber = 0;

            do {
                separatorPosition = lines[i].IndexOf(";");
                long value = System.Convert.ToInt64(lines[i].Remove(separatorPosition));

                investmentCatalog[i].levelBonus.Add(new InvestmentLevelBonus(levelNumber, value));
                lines[i] = lines[i].Substring(separatorPosition + 1);
                levelNumber++;
            } while (levelNumber != maxInvestmentLevel + 1);
        }

        bonusFile.Close();
    }

    /// <summary>
    /// Each row is "level;bonus;". For example, "3;1200;" gives level 3, leaves "1200;", and the
    /// last character is cut off to get 1200. The row must therefore end with exactly one ';'.
    /// </summary>
    void ReadMyInvestments() {

        StreamReader myInvFile;

        //Определяем запущена игра с ПК или с устройства Android
        if (Application.platform == RuntimePlatform.Android) {
            
            myInvFile = new StreamReader(Application.persistentDataPath + MyInvestmentFilePath);
        }
        else
        {
            myInvFile = new StreamReader(Application.dataPath + MyInvestmentFilePath);
        }

        string fileContents = myInvFile.ReadToEnd();
        string[] lines = fileContents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        
        // A new list replaces the old one, so rereading after ZeroMyInvestments leaves no stale
        // entries.
        myInvestments = new List<myInvestment>();

        for (int i = 0; i < maxInvestments; i++) {
            int separatorPosition = lines[i].IndexOf(";");
            int level = System.Convert.ToInt32(lines[i].Remove(separatorPosition));

            lines[i] = lines[i].Substring(separatorPosition + 1);
            long bonusIncome = System.Convert.ToInt64(lines[i].Substring(0, lines[i].Length - 1));

            myInvestments.Add(new myInvestment(InvestmentType[i], level, bonusIncome));
        }
        myInvFile.Close();
        // Runs only after myInvestments is complete, so the balance sees every loaded entry.
        balance.NewAdditionalIncome();

    }
	
    /// <summary>
    /// Reads the whole file, replaces the row for this type and writes every row back. It then sums
    /// the bonus column. If the type is not found, GetTypeIndexByName returns 0, so row 0 is
    /// overwritten.
    /// </summary>
    void WriteMyInvestments(string type, int level, long bonus)
    {
        StreamReader myInvestmentsFile;

        //Определяем запущена игра с ПК или с устройства Android
        if (Application.platform == RuntimePlatform.Android) {
            myInvestmentsFile = new StreamReader(Application.persistentDataPath + MyInvestmentFilePath);
        }
        else {
            myInvestmentsFile = new StreamReader(Application.dataPath + MyInvestmentFilePath);
        }

        string fileContents = myInvestmentsFile.ReadToEnd();
        string[] lines = fileContents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        int myInvestmentIndex = GetTypeIndexByName(type);
        // Written with a trailing ';' so that ReadMyInvestments can parse the row again.
        lines[myInvestmentIndex] = level.ToString() + ";" + bonus.ToString() + ";";

        // Closed before the StreamWriter opens the same path.
        myInvestmentsFile.Close();

        //Определяем запущена игра с ПК или с устройства Android
        StreamWriter Writer;
        if (Application.platform == RuntimePlatform.Android)
        {
            Writer = new StreamWriter(Application.persistentDataPath + MyInvestmentFilePath);
        }
        else
        {
            Writer = new StreamWriter(Application.dataPath + MyInvestmentFilePath);
        }

        foreach (string line in lines)
        {
            // WriteLine ends lines with the platform newline, and the readers split on both "\r\n"
            // and "\n".
            Writer.WriteLine(line);
        }

        Writer.Close();

        //Узнаем сколько было вложено в инвестиции
        long investmentsInSec = 0;
        // Sums the second field of each row. For example, rows "2;300;" and "5;900;" add up to
        // 1200. The edits to lines here happen after writing, so the file is unchanged.
        for (int i = 0; i < maxInvestments; i++)
        {
            int separatorPosition = lines[i].IndexOf(";");

            lines[i] = lines[i].Substring(separatorPosition + 1);
            long deposit = System.Convert.ToInt64(lines[i].Substring(0, lines[i].Length - 1));

            investmentsInSec += deposit;

        }
        StatisticsController.Instance.GetInvestmentInsec(investmentsInSec);        
    }
	
    /// <summary>
    /// Decodes the file explicitly as UTF-8 and takes one type name from each of the first
    /// maxInvestments lines.
    /// </summary>
    void ReadInvestmentType()
    {
        Encoding encoding = Encoding.UTF8;
        StreamReader InvTypeFile;

        //Определяем запущена игра с ПК или с устройства Android
        if (Application.platform == RuntimePlatform.Android)
        {
            InvTypeFile = new StreamReader(Application.persistentDataPath + InvTypeFilePath, encoding);
        }
        else
        {
            InvTypeFile = new StreamReader(Application.dataPath + InvTypeFilePath, encoding);
        }

        string fileContents = InvTypeFile.ReadToEnd();
        string[] lines = fileContents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        InvestmentType = new List<string>();

        for (int i = 0; i < maxInvestments; i++)
        {
            InvestmentType.Add(lines[i]);
        }

        InvTypeFile.Close();

    }

	/// <summary>
	/// Child objects are looked up by name, so the prefab must contain every child named here or
	/// FindChild fails. Each Invest button is given its tile's index i.
	/// </summary>
	void CreateInvestmentsTile() {
		investmentTiles = new List<InvestmentTile>();
        for (int i = 0; i < investmentCatalog.Count; i++) {
            GameObject investmentGameObjectTile = Instantiate(_interface.investmentPrefab, _interface.investmnetsBoard.transform);
            investmentTiles.Add(new InvestmentTile(
            investmentGameObjectTile.transform.FindChild("name").GetComponent<Text>(),
            investmentGameObjectTile.transform.FindChild("LevelPanel").FindChild("Level").GetComponent<Text>(),
            investmentGameObjectTile.transform.FindChild("PricePanel").FindChild("Price").GetComponent<Text>(),
            investmentGameObjectTile.transform.FindChild("ValuePanel").FindChild("Value").GetComponent<Text>(),
            investmentGameObjectTile.transform.FindChild("EarningPanel").FindChild("Earning").GetComponent<Text>(),
            investmentGameObjectTile.transform.FindChild("Image").GetComponent<Image>()
            ));

            //Для кнопки инвестирования
            investmentGameObjectTile.transform.FindChild("Invest").GetComponent<InvestmentButton>().investmentUpdateNumber = i;
            // Icons are numbered from 1 and padded to two digits: i=0 gives "..._01" and i=9 gives
            // "..._10". If no asset matches, Resources.Load returns null and the image gets no
            // sprite.
            int iconNumber = i + 1;

            string textureName = "Images/TabletUI/Investments/UI_tablet_window_investments_b_icons_";
            if (iconNumber < 10)
                textureName += "0";
            textureName += iconNumber;
            Sprite sprite = (Sprite)Resources.Load(textureName, typeof(Sprite));
            investmentGameObjectTile.transform.FindChild("Image").GetComponent<Image>().sprite = sprite;
        }
    }
	
    /// <summary>
    /// Returns 0 when the name is not found, which cannot be told apart from the first type.
    /// </summary>
    public int GetTypeIndexByName(string name)
    {
        for (int i = 0; i < InvestmentType.Count; i++)
        {
            if (InvestmentType[i] == name)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 both for the first entry and for a type that is not found.
    /// </summary>
    public int GetMyInvestmentIndex(string type)
    {
        for (int i = 0; i < myInvestments.Count; i++)
        {
            if (myInvestments[i].type == type)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 both for the first entry and for a type that is not found.
    /// </summary>
    public int GetInvestmentIndexInCatalog(string type)
    {
        for (int i = 0; i < investmentCatalog.Count; i++)
        {
            if (investmentCatalog[i].type == type)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when the type or level is not found; valid levels are 0 to maxInvestmentLevel-1.
    /// </summary>
    public long GetInvestmentUpgradeCost(string type, int level)
    {
        for (int i = 0; i < investmentCatalog.Count; i++)
        {
            if (investmentCatalog[i].type == type)
            {
                for (int levelIndex = 0; levelIndex < investmentCatalog[i].upgradeCost.Count; levelIndex++)
                {
                    if (investmentCatalog[i].upgradeCost[levelIndex].level == level)
                        return investmentCatalog[i].upgradeCost[levelIndex].cost;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The bonus is cumulative: it sums levels 0 through level inclusive. For example, bonuses 10,
    /// 20 and 30 at level 2 give 60. A level above maxInvestmentLevel throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public long GetInvestmentLevelBonus(string type, int level)
    {
        long bonus = 0;
        int index = GetInvestmentIndexInCatalog(type);
        for (int levelIndex = 0; levelIndex <= level; levelIndex++)
        {
            bonus += investmentCatalog[index].levelBonus[levelIndex].bonusIncome;
        }
        return bonus;
    }

    /// <summary>
    /// Returns -1 for an unknown type, unlike the index helpers, which return 0.
    /// </summary>
    public int GetInvestmentLevel(string type)
    {
        for (int i = 0; i < myInvestments.Count; i++)
        {
            if (myInvestments[i].type == type)
                return myInvestments[i].level;
        }
        return -1;
    }


    /// <summary>
    /// Equals investmentCatalog[index].type when the index is in range, and string.Empty otherwise.
    /// </summary>
    public string GetInvestmentTypeByIndex(int index)
    {
        for (int i = 0; i < investmentCatalog.Count; i++)
        {
            if (i == index)
            {
                return investmentCatalog[i].type;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Raises the level by one, recomputes the cumulative bonus, and updates both the in-memory
    /// entry and the file. For example, level 4 becomes 5 with the bonus summed over levels 0 to 5.
    /// No cost is checked or charged here.
    /// </summary>
    public void UpgradeInvestment(string type)
    {
        int myInvestmentIndex = GetMyInvestmentIndex(type);

        int level = myInvestments[myInvestmentIndex].level + 1;
        long bonus = GetInvestmentLevelBonus(type, level);

        myInvestments[myInvestmentIndex] = new myInvestment(type, level, bonus);

        WriteMyInvestments(type, level, bonus);
        
    }

    /// <summary>
    /// Writes "0;0;" through WriteMyInvestments for each index the loop reaches. It then rereads
    /// the file so that myInvestments and the balance reflect the reset.
    /// </summary>
    public void ZeroMyInvestments()
    {

        for (int i = 0; i < maxInvestmentLevel; i++)
        {
            string invType = GetInvestmentTypeByIndex(i);

            WriteMyInvestments(invType, 0, 0);

        }

        ReadMyInvestments();
    }


}
