/*
 * Recomputes additionalIncome from zero as the sum of bonusIncome over the Database's owned
 * investments, giving 0 for an empty list.
 */
using UnityEngine;

public class Balance : MonoBehaviour
{
    public long additionalIncome;

    public void NewAdditionalIncome()
    {
        additionalIncome = 0;
        foreach (myInvestment investment in GetComponent<Database>().myInvestments)
            additionalIncome += investment.bonusIncome;
    }
}
