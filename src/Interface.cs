/*
 * Each Update rewrites every tile's texts from the Database, pairing tile i with catalog entry i
 * and its type. Price is the upgrade cost at the current level. Value is the next level's bonus,
 * so level 2 shows levelBonus[3], and it is blank once the level reaches maxInvestmentLevel.
 * Earning is the owned investment's current bonus.
 */
using UnityEngine;

public class Interface : MonoBehaviour
{
    public GameObject investmentPrefab;
    public GameObject investmnetsBoard;

    void Update()
    {
        Database database = GetComponent<Database>();
        for (int i = 0; i < database.investmentTiles.Count; i++)
        {
            InvestmentTile tile = database.investmentTiles[i];
            string type = database.GetInvestmentTypeByIndex(i);
            int level = database.GetInvestmentLevel(type);

            tile.name.text = type;
            tile.level.text = level.ToString();
            tile.price.text = database.GetInvestmentUpgradeCost(type, level).ToString();
            tile.value.text = level < database.maxInvestmentLevel
                ? database.investmentCatalog[i].levelBonus[level + 1].bonusIncome.ToString()
                : string.Empty;
            tile.earning.text = database.myInvestments[database.GetMyInvestmentIndex(type)].bonusIncome.ToString();
        }
    }
}
