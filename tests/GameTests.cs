/*
 * xUnit tests that drive the example's Scene and check the investment files, levels and tile
 * texts, the billing flow and an Android first start. The constructor copies the built Assets
 * folder into a fresh temporary folder and points Application.dataPath at it, so each test writes
 * to its own files, and Dispose destroys the scene and deletes that copy. Static state such as
 * PlayerPrefs and the currency outlives a test, so the currency checks compare with a value read
 * after Load.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the example's scene on its own copy of Assets.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own random folder.
    /// </summary>
    readonly string assets = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// The scene is built before the constructor body sets dataPath, but files are read only once
    /// Load sends Awake and Start.
    /// </summary>
    readonly Scene scene = new Scene();
    Database database;

    public GameTests()
    {
        foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"), "*", SearchOption.AllDirectories))
        {
            // "/Assets/" has eight characters and the offset of 7 keeps its last slash, so
            // ".../Assets/Informations/x.txt" becomes assets + "/Informations/x.txt"; the search
            // assumes '/' as the separator.
            string copy = assets + file.Substring(file.IndexOf("/Assets/") + 7);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // These are static, and the Android test changes them, so each test resets them.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.dataPath = assets;
        database = scene.gameHelper.GetComponent<Database>();
    }

    public void Dispose()
    {
        scene.Destroy();
        Directory.Delete(assets, true);
    }

    /// <summary>
    /// Line i holds investment i as "level;bonus;".
    /// </summary>
    string[] MyInvestmentLines(string folder)
    {
        return File.ReadAllLines(Path.Combine(folder, "Informations", "My Investment.txt"));
    }

    [Fact]
    public void StartReadsTheFilesAndBuildsTheBoard()
    {
        scene.Load();

        Assert.Equal(10, database.investmentCatalog.Count);
        Assert.All(database.investmentCatalog, investment => Assert.Equal(50, investment.upgradeCost.Count));
        Assert.All(database.investmentCatalog, investment => Assert.Equal(51, investment.levelBonus.Count));
        Assert.Equal("Space company", database.investmentCatalog[9].type);
        Assert.Equal(5000, database.GetInvestmentUpgradeCost("Space company", 49));
        Assert.Equal(500, database.investmentCatalog[9].levelBonus[50].bonusIncome);
        Assert.All(database.myInvestments, investment => Assert.Equal(0, investment.level));
        for (int i = 0; i < 10; i++)
        {
            Transform tile = scene.board.transform.GetChild(i);
            Assert.Equal(i, tile.FindChild("Invest").GetComponent<InvestmentButton>().investmentUpdateNumber);
            // The "00" format gives icon names 01 to 10 for tiles 0 to 9.
            Assert.Equal("UI_tablet_window_investments_b_icons_" + (i + 1).ToString("00"), database.investmentTiles[i].image.sprite.name);
        }
        Assert.Equal("Bonds", database.investmentTiles[2].name.text);
        Assert.Equal("30", database.investmentTiles[2].price.text);
    }

    [Fact]
    public void InvestRaisesLevelAndBonusAndRewritesItsLine()
    {
        scene.Load();
        scene.Command("invest 3");
        scene.Command("invest 3");
        // Clicks do not touch the texts; this Update has Interface rewrite them before they are
        // checked.
        scene.Send("Update");

        Assert.Equal(2, database.GetInvestmentLevel("Stocks"));
        Assert.Equal("2;12;", MyInvestmentLines(assets)[3]);
        Assert.Equal("0;0;", MyInvestmentLines(assets)[2]);
        Assert.Equal(12, StatisticsController.Instance.investmentsInSec);
        Assert.Equal(12, database.balance.additionalIncome);
        InvestmentTile tile = database.investmentTiles[3];
        Assert.Equal(new[] { "2", "120", "12", "12" }, new[] { tile.level.text, tile.price.text, tile.value.text, tile.earning.text });
    }

    [Fact]
    public void InvestAtMaxLevelChangesNothing()
    {
        scene.Load();
        for (int i = 0; i < database.maxInvestmentLevel; i++)
            scene.Command("invest 0");
        string[] before = MyInvestmentLines(assets);

        // The button's level check refuses this click, so the file must stay as it was.
        scene.Command("invest 0");
        scene.Send("Update");

        Assert.Equal(before, MyInvestmentLines(assets));
        Assert.Equal(50, database.GetInvestmentLevel("Piggy bank"));
        Assert.Equal("50;1275;", before[0]);
        Assert.Equal(string.Empty, database.investmentTiles[0].value.text);
    }

    [Fact]
    public void ResetReturnsEveryLineToZero()
    {
        scene.Load();
        scene.Command("invest 1");
        scene.Command("invest 9");
        // No Update follows, so this checks only the file, the levels and the balance.
        scene.Command("reset");

        Assert.All(MyInvestmentLines(assets), line => Assert.Equal("0;0;", line));
        Assert.All(database.myInvestments, investment => Assert.Equal(0, investment.level));
        Assert.Equal(0, database.balance.additionalIncome);
    }

    [Fact]
    public void UnpaidPurchaseLeavesTheCurrency()
    {
        scene.Load();
        int before = HardCurrencyManager.hardCurrencyValue;
        // The store stub answers unpaid with a failure, so the currency must not move.
        scene.Command("buy pack_1");

        Assert.Equal(before, HardCurrencyManager.hardCurrencyValue);
        Assert.Equal(before, PlayerPrefs.GetInt("HardCurrencyValue"));
    }

    [Fact]
    public void PaidPurchasesAddCurrencyAndAreTracked()
    {
        // AppsFlyer events reach the console through the stub's Debug.Log, so the output is
        // captured to check the revenue.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        scene.Load();
        int before = HardCurrencyManager.hardCurrencyValue;
        OpenIAB.AnswerPaidForTest(true);
        try
        {
            Console.SetOut(log);
            scene.Command("buy pack_1");
            Assert.Equal(before + 50, HardCurrencyManager.hardCurrencyValue);
            scene.Command("buy pack_6");
        }
        finally
        {
            // The paid flag is static; setting it back keeps the later tests on unpaid answers.
            OpenIAB.AnswerPaidForTest(false);
            Console.SetOut(console);
        }

        // The 50 from pack_1 and the rest from pack_6 add up to 5050.
        Assert.Equal(before + 5050, HardCurrencyManager.hardCurrencyValue);
        Assert.Equal(before + 5050, PlayerPrefs.GetInt("HardCurrencyValue"));
        Assert.Contains("af_revenue=1.99 $", log.ToString());
    }

    [Fact]
    public void SavedCurrencyIsTakenUpOnWake()
    {
        // Set before Load so that Awake reads 77.
        PlayerPrefs.SetInt("HardCurrencyValue", 77);
        scene.Load();

        Assert.Equal(77, HardCurrencyManager.hardCurrencyValue);
    }

    [Fact]
    public void AndroidFirstStartCopiesTheFilesOutOfThePackage()
    {
        string package = assets + ".apk";
        string persistent = assets + "-persistent";
        using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
            foreach (string file in Directory.GetFiles(Path.Combine(assets, "Informations")))
                zip.CreateEntryFromFile(file, "assets/Informations/" + Path.GetFileName(file));
        Application.platform = RuntimePlatform.Android;
        Application.dataPath = package;
        Application.persistentDataPath = persistent;
        try
        {
            scene.Load();
            scene.Command("invest 5");

            Assert.Equal(4, Directory.GetFiles(Path.Combine(persistent, "Informations")).Length);
            Assert.Equal(60, database.GetInvestmentUpgradeCost("Real estate", 0));
            // Writes go to the persistent copy, while the line in the assets copy stays at zero.
            Assert.Equal("1;6;", MyInvestmentLines(persistent)[5]);
            Assert.Equal("0;0;", MyInvestmentLines(assets)[5]);
        }
        finally
        {
            // Both lie beside the assets folder rather than inside it, so Dispose would leave them
            // behind.
            File.Delete(package);
            Directory.Delete(persistent, true);
        }
    }
}
