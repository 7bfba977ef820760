/*
 * Keeps the last investments-per-second value passed to it, reachable through the static Instance
 * that Awake sets.
 */
using UnityEngine;

public class StatisticsController : MonoBehaviour
{
    public static StatisticsController Instance;
    public long investmentsInSec;

    void Awake()
    {
        Instance = this;
    }

    public void GetInvestmentInsec(long investmentsInSec)
    {
        this.investmentsInSec = investmentsInSec;
    }
}
