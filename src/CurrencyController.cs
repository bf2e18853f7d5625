using System;

/// <summary>
/// The coin balance, kept through CPlayerPrefs; a new player starts with none.
/// </summary>
public static class CurrencyController
{
    private const string key = "coins";

    public static int GetBalance()
    {
        return CPlayerPrefs.GetInt(key, 0);
    }

    public static void SetBalance(int amount)
    {
        CPlayerPrefs.SetInt(key, Math.Max(0, amount));
    }

    public static void CreditBalance(int amount, bool b)
    {
        SetBalance(GetBalance() + amount);
    }

    public static void DebitBalance(int amount)
    {
        SetBalance(GetBalance() - amount);
    }
}
