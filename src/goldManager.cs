/*
 * Stores the gold count in PlayerPrefs under one key, defaulting to 0; adding, spending and
 * checking are built on get and set.
 */
using UnityEngine;

public class goldManager : SingletonMono<goldManager>
{
    private string getGoldKey = "getGoldKey";

    public int getGold()
    {
        return PlayerPrefs.GetInt(getGoldKey, 0);
    }

    public void setGold(int gold)
    {
        PlayerPrefs.SetInt(getGoldKey, gold);
    }

    public void addGold(int goldCount)
    {
        int gold = getGold() + goldCount;

        setGold(gold);
    }

    public bool useGold(int goldCount)
    {
        int gold = getGold();
        // If gold is insufficient, the balance is left unchanged. For example, with 100 gold a
        // cost of 60 leaves 40, while a cost of 150 returns false.
        if (gold < goldCount)
        {
            return false;
        }

        setGold(gold - goldCount);
        return true;
    }

    public bool canUseGold(int goldCount)
    {
        int gold = getGold();

        return gold >= goldCount;
    }
}
