/*
 * Calls PlayerData directly on the shared save to check jewel spending, card capacity, deck slot
 * bookkeeping after deletions, series unlocking and the ad wait timer. Tests that add cards delete
 * back to the starting count at the end.
 */
using UnityEngine;
using Xunit;

[Collection("World")]
public class PlayerDataTests
{
	static PlayerData P { get { return World.Player; } }

	[Fact]
	public void JewelShortfallAndCardRoom()
	{
		// Reducing by the whole balance sets it to zero before 300 is added.
		P.ReducePlayerJewel(P.GetPlayerJewel());
		P.AddPlayerJewel(300);
		// A shortfall returns -1 and leaves the balance as it was; a covered spend returns 0.
		Assert.Equal(-1, P.ReducePlayerJewel(301));
		Assert.Equal(300, P.GetPlayerJewel());
		Assert.Equal(0, P.ReducePlayerJewel(300));
		int own = P.GetOwnCardNum();
		while (P.IsOwnCardSpace(1)) P.SetOwnCardSpace(7);
		// One more add once full is expected to leave the count at the maximum.
		P.SetOwnCardSpace(7);
		Assert.Equal(P.GetOwnCardMaxNum(), P.GetOwnCardNum());
		P.DeleteOwnCard(P.GetOwnCardNum() - 1);
		Assert.True(P.IsOwnCardSpace(1));
		Assert.False(P.IsOwnCardSpace(2));
		while (P.GetOwnCardNum() > own) P.DeleteOwnCard(own);
	}

	[Fact]
	public void DeckStatusFollowsTheCardWhenAnEarlierOneIsDeleted()
	{
		int n = P.GetOwnCardNum(), slot = P.GetOwnDeckCardListNum(2, 5);
		P.SetOwnCardSpace(7);
		P.SetOwnCardSpace(8);
		P.SetOwnDeckCardListNum(n + 1, 2, 5);
		// Marking list index n + 1 for deck 2 makes IsDeckCard true for decks 2 and 3 but not for
		// deck 0 or for index n.
		P.ChangeStatusDeckCard(n + 1, 2, true);
		Assert.True(P.IsDeckCard(n + 1, 2) && P.IsDeckCard(n + 1, 3));
		Assert.False(P.IsDeckCard(n + 1, 0) || P.IsDeckCard(n, 3));
		P.DeleteOwnCard(n);
		// Deleting card n shifts card 8 down to n, and the slot's list number follows it.
		Assert.Equal(n, P.GetOwnDeckCardListNum(2, 5));
		Assert.Equal(8, P.GetOwnDeckCardID(2, 5));
		Assert.True(P.IsDeckCard(n, 2));
		P.ChangeStatusDeckCard(n, 2, false);
		Assert.False(P.IsDeckCard(n, 3));
		P.SetOwnDeckCardListNum(slot, 2, 5);
		P.DeleteOwnCard(n);
		Assert.Equal(n, P.GetOwnCardNum());
	}

	[Fact]
	public void SeriesUnlockAndAdWait()
	{
		Assert.True(P.IsMissionSelectDisp(1));
		// Series s is shown exactly when stage 10 of series s − 1 is cleared.
		for (int s = 2; s <= 8; s++) Assert.Equal(P.IsMissionClear(s - 1, 10), P.IsMissionSelectDisp(s));
		P.SaveMissionClearData(9, 9);
		Assert.False(P.IsMissionSelectDisp(10));
		P.SaveMissionClearData(9, 10);
		Assert.True(P.IsMissionSelectDisp(10));
		// 視聴直後は30分待ち、時計が戻っても30分を超えない、未視聴なら待ちなし
		P.SaveNowTime();
		Assert.False(P.IsEnableAdsDisp());
		// Right after a view the wait is 1798–1800 seconds; a stored time far ahead, as when the
		// clock goes back, still caps at 30:00, and 0 means no wait.
		Assert.InRange(P.GetAdsWaitMinute() * 60 + P.GetAdsWaitSecond(), 1798, 1800);
		PlayerPrefs.SetInt("AdsTime", int.MaxValue / 2);
		Assert.Equal(30, P.GetAdsWaitMinute());
		Assert.Equal(0, P.GetAdsWaitSecond());
		PlayerPrefs.SetInt("AdsTime", 0);
		Assert.True(P.IsEnableAdsDisp());
	}
}
