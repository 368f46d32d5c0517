// Scene builders: Summon
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// 召喚選択（バナー 3 枚・広告確認バナー・Unity Ads）
	static void SummonSelect()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		SummonManager sm = Obj("SummonManager").AddComponent<SummonManager>();
		sm.BannerSummonPrefab = Prefab("BannerSummon", p =>
		{
			// SummonButton sits on the prefab root and receives the button's click.
			p.AddComponent<SummonButton>();
			Img("BannerImage", p);
			Txt("BannerInfo", p);
			GameObject button = Img("SummonButton", p).gameObject;
			OnClick(button, p, "SummonButton", "PushSummonButton");
			Txt("SummonCost", button);
			Img("ButtonJewel", button, "Image/jewel");
		});
		sm.ConfirmBannerPrefab = Prefab("ConfirmBanner", p =>
		{
			p.AddComponent<ConfirmBanner>();
			Img("ConfirmBG", p);
			Txt("ConfirmInfo", p);
			GameObject button = Img("ConfirmButton", p).gameObject;
			OnClick(button, p, "ConfirmBanner", "PushConfirmButton");
			Txt("ConfirmText", button);
		});
		sm.BannerAdsSprite = Resources.Load<Sprite>("Image/Summon/banner_ads");
		sm.Banner1Sprite = Resources.Load<Sprite>("Image/Summon/banner_all");
		sm.Banner2Sprite = Resources.Load<Sprite>("Image/Summon/banner_rare");
		Obj("UnityAdsObject").AddComponent<UnityAdsScript>();
		// This screen has no Back handler.
		MenuFrame(canvas, "SummonManager", false);
	}

	// 召喚演出（カード出現と 1 枚ずつの表示）
	static void Summon()
	{
		SceneCamera();
		SummonDemoManager dm = Obj("SummonDemoManager").AddComponent<SummonDemoManager>();
		dm.SummonCardPrefab = Prefab("SummonCard", p => p.AddComponent<SummonCard>());
		dm.SummonEffectPrefab = Prefab("SummonEffect", null);
		GameObject canvas = Obj("Canvas");
		Img("BlackBG", canvas).enabled = false;
		Img("CardImage", canvas).enabled = false;
		// Only the two attack headings start as "ATTACK". All texts start hidden.
		foreach (string name in new[] { "CardName", "CardRare", "CardAttribute", "CardAttack1", "CardAttackText1", "CardAttack2", "CardAttackText2" })
			Txt(name, canvas, name == "CardAttack1" || name == "CardAttack2" ? "ATTACK" : "").enabled = false;
		// Five icons, CardIcon0 to CardIcon4.
		for (int i = 0; i < 5; i++) Img("CardIcon" + i, canvas).enabled = false;
	}
}
