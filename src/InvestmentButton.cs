/*
 * Upgrades one investment when its Invest button is clicked, but only below maxInvestmentLevel,
 * then has Balance recompute the additional income.
 */
using UnityEngine;

public class InvestmentButton : MonoBehaviour
{
    public int investmentUpdateNumber;

    // The Invest button's onClick.
    public void OnClick()
    {
        Database database = FindObjectOfType<Database>();
        string type = database.GetInvestmentTypeByIndex(investmentUpdateNumber);
        if (database.GetInvestmentLevel(type) < database.maxInvestmentLevel)
        {
            database.UpgradeInvestment(type);
            database.balance.NewAdditionalIncome();
        }
    }
}
