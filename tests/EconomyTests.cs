/*
 * Checks coin bookkeeping, item unlocking and the buy-by-icon check through GameManager after
 * Start. The coin total is stored in the "Coin" pref, and OnCoinChange fires only for a change
 * that is neither silent nor zero. UnlockItem logs one analytics event for each real unlock.
 * CheckCanBuyItemByIcon compares the coins with the still-locked coin-locked balls.
 */
using System.Linq;
using Platform;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
    [Fact]
    public void CoinsAreAddedUsedAndKept()
    {
        Start();
        GameManager manager = GameManager.Instance;
        int changes = 0;
        manager.OnCoinChange += () => changes++;

        manager.AddCoin(100);
        Assert.True(manager.UseCoin(30));
        Assert.Equal(70, manager.GetCurrentCoin());
        Assert.Equal(70, PlayerPrefs.GetInt("Coin"));
        // Two events: one for AddCoin(100) and one for UseCoin(30).
        Assert.Equal(2, changes);

        // Short of coins: refused, nothing stored, no event.
        Assert.False(manager.UseCoin(71));
        // Worked number: 71 is one more than the 70 held, so the use is refused.
        Assert.Equal(70, manager.GetCurrentCoin());
        Assert.Equal(2, changes);

        // No event for a silent add or a zero change.
        manager.AddCoin(5, false);
        manager.AddCoin(0);
        Assert.Equal(75, manager.GetCurrentCoin());
        Assert.Equal(2, changes);
    }

    [Fact]
    public void BallSkinsUnlockOnceAndTheCurrentBallIsKept()
    {
        Start();
        GameManager manager = GameManager.Instance;

        Assert.Equal(GameManager.LockType.CoinAndIapLock, manager.GetItemLockState("ball:3"));
        manager.UnlockItem("ball:3");
        // Unlocking the same item twice logs a single event.
        manager.UnlockItem("ball:3");
        Assert.Equal(GameManager.LockType.Unlock, manager.GetItemLockState("ball:3"));
        var unlocks = Analytics.Events.Where(e => e.name == "unlockItem").ToList();
        Assert.Single(unlocks);
        Assert.Equal("ball:3", unlocks[0].values["key"]);
        // The event's locktype is the template's LockType value.
        Assert.Equal(ItemTemplate.Tem("ball:3").LockType, unlocks[0].values["locktype"]);

        // Ball 1 is current on a fresh launch.
        Assert.Equal(1, manager.GetCurrentBallNo());
        manager.SetCurrentBallNo(3);
        Assert.Equal(3, manager.GetCurrentBallNo());
        Assert.Equal(3, Analytics.Events.Single(e => e.name == "chooseball").values["ballNo"]);
    }

    [Fact]
    public void AnItemCanBeBoughtByIconOnlyWhenALockedCoinItemIsAffordable()
    {
        Start();
        GameManager manager = GameManager.Instance;
        // Price of the cheapest coin-locked ball.
        int cheapest = ItemTemplate.Lis("ball").Where(t => t.LockType == (int)GameManager.LockType.CoinLock).Min(t => t.coin);

        // Worked number: one coin short of that price gives false, and the next coin makes it
        // true.
        manager.AddCoin(cheapest - 1);
        Assert.False(manager.CheckCanBuyItemByIcon());
        manager.AddCoin(1);
        Assert.True(manager.CheckCanBuyItemByIcon());

        // Unlocked items no longer count.
        foreach (ItemTemplate item in ItemTemplate.Lis("ball").Where(t => t.coin <= cheapest))
        {
            manager.UnlockItem(item.key);
        }
        Assert.False(manager.CheckCanBuyItemByIcon());
    }
}
