/*
 * Data types for the investments. Investment is a catalog entry holding per-level upgrade costs
 * and bonuses, myInvestment is the player's level and current bonus for one type, and
 * InvestmentTile groups the Text and Image parts of one board tile. Each type only stores what its
 * constructor is given.
 */
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class Investment
{
    public string type;
    public List<InvestmentUpgrade> upgradeCost;
    /// <summary>
    /// Read by level, with the next level's entry shown on the tile, so the entry for the top level
    /// must exist; the tests expect 51 entries here against 50 in upgradeCost.
    /// </summary>
    public List<InvestmentLevelBonus> levelBonus;

    public Investment(string type, List<InvestmentUpgrade> upgradeCost, List<InvestmentLevelBonus> levelBonus)
    {
        this.type = type;
        this.upgradeCost = upgradeCost;
        this.levelBonus = levelBonus;
    }
}

[System.Serializable]
public class InvestmentUpgrade
{
    public int level;
    public long cost;

    public InvestmentUpgrade(int level, long cost)
    {
        this.level = level;
        this.cost = cost;
    }
}

[System.Serializable]
public class InvestmentLevelBonus
{
    public int level;
    public long bonusIncome;

    public InvestmentLevelBonus(int level, long bonusIncome)
    {
        this.level = level;
        this.bonusIncome = bonusIncome;
    }
}

[System.Serializable]
public class myInvestment
{
    public string type;
    public int level;
    public long bonusIncome;

    public myInvestment(string type, int level, long bonusIncome)
    {
        this.type = type;
        this.level = level;
        this.bonusIncome = bonusIncome;
    }
}

/// <summary>
/// Not serializable; its fields point at components of one tile on the board.
/// </summary>
public class InvestmentTile
{
    public Text name;
    public Text level;
    public Text price;
    public Text value;
    public Text earning;
    public Image image;

    public InvestmentTile(Text name, Text level, Text price, Text value, Text earning, Image image)
    {
        this.name = name;
        this.level = level;
        this.price = price;
        this.value = value;
        this.earning = earning;
        this.image = image;
    }
}
