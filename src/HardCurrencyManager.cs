/*
 * Reads the saved hard currency into a static field during Awake.
 */
using UnityEngine;

public class HardCurrencyManager : MonoBehaviour
{
    public static int hardCurrencyValue;

    void Awake()
    {
        hardCurrencyValue = PlayerPrefs.GetInt("HardCurrencyValue");
    }
}
