// The engine's part for the game's scene: builds it, sends Awake, Start and Update, and passes on typed clicks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds three root objects; Command treats the children of board as the investment tiles once Load
/// has run, and Interface is handed board and investmentPrefab in the constructor.
/// </summary>
public class Scene
{
    public GameObject gameHelper = new GameObject("GameHelper");
    public GameObject board = new GameObject("InvestmentsBoard");
    public GameObject investmentPrefab = new GameObject("Investment");

    public Scene()
    {
        // Each path builds a fresh chain under the prefab, so "LevelPanel/Level" adds a LevelPanel
        // child holding a Level child, and only that last object gets the Text.
        foreach (string path in new[] { "name", "LevelPanel/Level", "PricePanel/Price", "ValuePanel/Value", "EarningPanel/Earning" })
            Child(investmentPrefab, path).AddComponent<Text>();
        Child(investmentPrefab, "Image").AddComponent<Image>();
        Child(investmentPrefab, "Invest").AddComponent<InvestmentButton>();

        // Components go onto gameHelper in this order, and Send reaches them in that same order
        // for each message, so Database gets Awake, Start and Update before the behaviours added
        // after it.
        Database database = gameHelper.AddComponent<Database>();
        database.gameHelper = gameHelper;
        database.balance = gameHelper.AddComponent<Balance>();
        gameHelper.AddComponent<StatisticsController>();
        database._interface = gameHelper.AddComponent<Interface>();
        database._interface.investmentPrefab = investmentPrefab;
        database._interface.investmnetsBoard = board;
        // DemoBilling is given the AppsFlyerManager on the same object as its tracker.
        gameHelper.AddComponent<DemoBilling>().tracker = gameHelper.AddComponent<AppsFlyerManager>();
        gameHelper.AddComponent<HardCurrencyManager>();
    }

    /// <summary>
    /// Makes a new object for every segment, even when one of that name already exists, and returns
    /// the deepest: Child(p, "A/B") creates p/A/B and returns B.
    /// </summary>
    static GameObject Child(GameObject parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            parent = child;
        }
        return parent;
    }

    public void Send(string message)
    {
        // Only the components on these two objects are called; their children get no message.
        gameHelper.SendMessage(message);
        board.SendMessage(message);
    }

    // Awake, Start and the first frame.
    public void Load()
    {
        Send("Awake");
        Send("Start");
        Send("Update");
    }

    public void Command(string line)
    {
        // Empty entries are dropped, so " invest   3 " still gives two words, while a blank line
        // gives none and falls through to the usage text.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int tile;
        if (words.Length == 2 && words[0] == "invest")
        {
            // "invest 3" clicks the button under the fourth child of board; a number outside 0 to
            // childCount - 1, or a word that does not parse, only prints.
            if (int.TryParse(words[1], out tile) && tile >= 0 && tile < board.transform.childCount)
                board.transform.GetChild(tile).FindChild("Invest").GetComponent<InvestmentButton>().OnClick();
            else
                Console.WriteLine("No tile " + words[1]);
        }
        else if (words.Length == 1 && words[0] == "reset")
            gameHelper.GetComponent<Database>().ZeroMyInvestments();
        else if (words.Length == 2 && words[0] == "buy")
            gameHelper.GetComponent<DemoBilling>().BuyBtn(words[1]);
        else
            Console.WriteLine("Commands: invest N, reset, buy SKU");
    }

    public void Print()
    {
        // The tile texts are whatever the last Update wrote, which is why Main sends Update before
        // each Print.
        Console.WriteLine("Hard currency {0}, additional income {1}",
            HardCurrencyManager.hardCurrencyValue, gameHelper.GetComponent<Balance>().additionalIncome);
        List<InvestmentTile> tiles = gameHelper.GetComponent<Database>().investmentTiles;
        for (int i = 0; i < tiles.Count; i++)
        {
            InvestmentTile tile = tiles[i];
            Console.WriteLine("{0}: {1} | level {2} | price {3} | value {4} | earning {5} | {6}", i, tile.name.text, tile.level.text,
                tile.price.text, tile.value.text, tile.earning.text, tile.image.sprite == null ? "no sprite" : tile.image.sprite.name);
        }
    }

    public void Destroy()
    {
        foreach (GameObject gameObject in new[] { gameHelper, board, investmentPrefab })
            UnityEngine.Object.Destroy(gameObject);
    }
}

public static class Program
{
    static void Main()
    {
        Scene scene = new Scene();
        scene.Load();
        scene.Print();
        string line;
        // Runs until ReadLine returns null at the end of input; each line gets a command, then one
        // Update frame, then a print.
        while ((line = Console.ReadLine()) != null)
        {
            scene.Command(line);
            scene.Send("Update");
            scene.Print();
        }
        scene.Destroy();
    }
}
