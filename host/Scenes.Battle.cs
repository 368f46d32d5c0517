// Scene builders: Battle
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each name becomes the prefab "Prefab/&lt;name&gt;" in RegisterModels.
	/// </summary>
	static readonly string[] ModelNames = { "Slime", "Goblin", "Harpy", "Treant", "Golem", "Wraith", "Wyvern", "Minotaur", "samurai_a_PF", "zippermouth_a_PF" };
	static GameObject ruinKnight, meterPrefab, cardPlayerPrefab, cardEnemyPrefab;

	//==============================
	// バトル
	//==============================
	static void Battle()
	{
		SceneCamera("KnightCamera").AddComponent<KnightCamera>();
		GameObject canvas = Obj("Canvas");
		Txt("Info", canvas);
		Txt("InfoTurn", canvas).enabled = false;
		for (int p = 1; p <= 2; p++)
		{
			GameObject card = Img("Card" + p, canvas).gameObject;
			card.GetComponent<Image>().enabled = false;
			card.AddComponent<CardDisp>();
			// Attack1 and Attack2 get "COMMAND1" and "COMMAND2" from their last digit. The
			// AttackText names are 11 characters long and start empty.
			foreach (string t in new[] { "Name", "Attack1", "AttackText1", "Attack2", "AttackText2" })
				Txt("Card" + p + t, canvas, t.StartsWith("Attack") && t.Length == 7 ? "COMMAND" + t[6] : "").enabled = false;
		}
		Img("RoundTextBack", canvas).enabled = false;
		Txt("RoundText", canvas).enabled = false;
		Img("ResultTextBack", canvas).enabled = false;
		Txt("ResultText", canvas).enabled = false;

		GameObject manager = Obj("GameManager");
		GameManager gm = manager.AddComponent<GameManager>();
		// Filled by RegisterModels during Register, which runs before any scene is built.
		gm.CardPlayerPrefab = cardPlayerPrefab;
		gm.CardEnemyPrefab = cardEnemyPrefab;
		BattleManager bm = manager.AddComponent<BattleManager>();
		bm.RuinKnightPrefab = ruinKnight;
		bm.MeterPrefab = meterPrefab;
		// Effect prefabs are made with no build step.
		bm.StartEffectPrefab = Prefab("StartEffect", null);
		bm.DamageEffectPrefab = Prefab("DamageEffect", null);
		bm.SpecialDamageEffectPrefab = Prefab("SpecialDamageEffect", null);
		bm.DeathEffectPrefab = Prefab("DeathEffect", null);
		bm.SideMoveEffectPrefab = Prefab("SideMoveEffect", null);
		bm.PowerUpEffectPrefab = Prefab("PowerUpEffect", null);
		bm.GuardEffectPrefab = Prefab("GuardEffect", null);
		bm.BarrierEffectPrefab = Prefab("BarrierEffect", null);
		bm.HealEffectPrefab = Prefab("HealEffect", null);
		bm.AbsorbEffectPrefab = Prefab("AbsorbEffect", null);
		bm.ShieldBreakPrefab = Prefab("ShieldBreak", null);
		bm.BarrierBreakPrefab = Prefab("BarrierBreak", null);
	}

	// 敵モデル・騎士・HPメーター・カードのプレハブ
	static void RegisterModels()
	{
		foreach (string name in ModelNames) Engine.prefabs["Prefab/" + name] = Model(name);
		// Registered under "Prefab/RuinKnight" and also kept in a field for BattleManager.
		Engine.prefabs["Prefab/RuinKnight"] = ruinKnight = Model("RuinKnight");
		meterPrefab = Prefab("MeterPrefab", m =>
		{
			GameObject hp = Obj("HPCanvas", m);
			Txt("HPName", hp);
			Txt("HPInfo", hp);
			Img("HPIcon", hp);
			Img("HP", hp, "Image/battle/hp_bar");
		});
		cardPlayerPrefab = Card("CardPlayerPrefab", "Image/battle/card_player");
		cardEnemyPrefab = Card("CardEnemyPrefab", "Image/battle/card_enemy");
	}
	static GameObject Model(string name)
	{
		return Prefab(name, m => { m.AddComponent<Animator>(); m.AddComponent<Monster>(); });
	}
	static GameObject Card(string name, string sprite)
	{
		return Prefab(name, c =>
		{
			c.AddComponent<Image>().sprite = Resources.Load<Sprite>(sprite);
			// The prefab itself is the target; as OnClick describes, each copy is repointed to
			// itself.
			OnClick(c, c, "CardButton", "CardTap");
			c.AddComponent<CardButton>();
		});
	}
}
