/*
 * Runs a two- or three-participant card battle: it keeps each participant's Status in
 * BattlePlayerStatus, spawns a model named "Player" plus its index for each one, and resolves the
 * chosen card's command when the acting model's attack animation reports its hit. DispCardImage
 * sets choiceCardPos from the shuffled deck and AttackStart starts the action. Update then waits
 * for the hit, runs commandAction once, and hands nextPlayerID to gm.battleTurnEnd after
 * ActionEndTime seconds. commandAction reads the command for the actor's current side, applies it
 * through the HP and guard helpers, picks the next actor with setNextPlayer and redraws the HP
 * meters. SetBattlePlayer and SetEnemyModel must run before any action, because the status array
 * and the models found by name are read throughout.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour {

	/// <summary>
	/// Model for participant 0 only; SetEnemyModel loads the models for participants 1 and 2 from
	/// Resources instead.
	/// </summary>
	public GameObject RuinKnightPrefab;
	/// <summary>
	/// HP meter instantiated per model by setMeterPrefab; it must contain the HPCanvas/HPName,
	/// HPInfo, HPIcon and HP children that the code looks up by path.
	/// </summary>
	public GameObject MeterPrefab;
	/// <summary>
	/// The effect prefabs below are spawned at a model's position by the set*Effect helpers; most
	/// are parented to the model so they follow it.
	/// </summary>
	public GameObject StartEffectPrefab;
	public GameObject DamageEffectPrefab;
	public GameObject SpecialDamageEffectPrefab;
	public GameObject DeathEffectPrefab;
	public GameObject SideMoveEffectPrefab;
	public GameObject PowerUpEffectPrefab;
	public GameObject GuardEffectPrefab;
	public GameObject BarrierEffectPrefab;
	public GameObject HealEffectPrefab;
	public GameObject AbsorbEffectPrefab;
	public GameObject ShieldBreakPrefab;
	public GameObject BarrierBreakPrefab;

	/// <summary>
	/// Selects which Monster animation charAnimationStart triggers.
	/// </summary>
	public enum Animation {
		Attack,
		Damage,
		Death
	};

	/// <summary>
	/// Eichi, Shinpi and Yuuai are deck attributes stored in Status.atr; Me, All and Rand are
	/// target selectors that setAttribute produces from card target codes; No is what setAttribute
	/// returns for any code it does not map.
	/// </summary>
	public enum Attribute {
		No,
		Eichi,
		Shinpi,
		Yuuai,
		Me,
		All,
		Rand
	};
	/// <summary>
	/// Chooses which hit effect and sound setDamageEffect plays; No plays neither.
	/// </summary>
	public enum DamageEffect {
		No,
		Normal,
		Special
	};

	/// <summary>
	/// Per-participant battle state, indexed by participant number and reset by SetBattlePlayer.
	/// </summary>
	public struct Status {
		public bool deadFlg;
		public int hp;
		public Attribute atr;
		/// <summary>
		/// Which of the card's two commands (1 or 2) runs; any value other than 1 reads command 2.
		/// </summary>
		public int cmdSide;
		/// <summary>
		/// One-action override of cmdSide; while nonzero it wins, and commandAction clears it as
		/// soon as it is used.
		/// </summary>
		public int tmpCmdSide;
		/// <summary>
		/// Scale factor for the next damage numbers of commands 1 to 7; 1 means unscaled.
		/// </summary>
		public int multiply;
		/// <summary>
		/// Remaining consecutive actions for a combo, counted down by setNextPlayer; 1 means the
		/// normal single action.
		/// </summary>
		public int cmdCount;
		/// <summary>
		/// Percent chance (0 to 100) that this participant's next action turns into a miss; cleared
		/// after one roll.
		/// </summary>
		public int missRate;
		/// <summary>
		/// The once flags are consumed by the first hit they stop; the turn flags stay set until
		/// the owner's next action starts.
		/// </summary>
		public bool noDamageOnce;
		public bool noDamageTurn;
		public bool reflectOnce;
		public bool reflectTurn;
	};

	private const int BattlePlayerMaxNum = 3;
	private const int CardSetNum = 6;
	/// <summary>
	/// Also serves as the exclusive upper bound of the miss roll in commandAction, so missRate is
	/// out of 100.
	/// </summary>
	private const int ShuffleCnt = 100;
	/// <summary>
	/// turnNum starts at 1, so IsBattleEnd ends the battle when setNextPlayer advances it to 11.
	/// </summary>
	private const int TurnEndNum = 10;

	/// <summary>
	/// Reference resolution; meter offsets and bar widths are scaled from it to the real Screen
	/// size.
	/// </summary>
	private const float ScreenX = 800f;
	private const float ScreenY = 480f;

	/// <summary>
	/// Seconds from AttackStart until Update ends the action, whether or not the hit came early.
	/// </summary>
	private const float ActionEndTime = 2f;

	/// <summary>
	/// Read once in Awake; the branches below handle only 2 or 3.
	/// </summary>
	private int BattlePlayerNum;

	private GameManager gm;
	/// <summary>
	/// Result of the last setNextPlayer call; -1 means no living participant other than the actor
	/// was found.
	/// </summary>
	private int nextPlayerID;

	/// <summary>
	/// Card sprites per participant and deck slot, filled by LoadDeckImage.
	/// </summary>
	private Sprite[,] deckSprite = new Sprite[BattlePlayerMaxNum,CardSetNum];
	/// <summary>
	/// Permutation of deck slots 0 to CardSetNum-1; DispCardImage maps a display position through
	/// it.
	/// </summary>
	private int[] shuffleData = new int[CardSetNum];

	private Status[] BattlePlayerStatus = new Status[BattlePlayerMaxNum];

	private float timer;
	private bool battleFlg;
	/// <summary>
	/// Ensures commandAction runs only once per action even though Update keeps polling until the
	/// timer expires.
	/// </summary>
	private bool attackHitFlag;

	/// <summary>
	/// Incremented each time a helper sets deadFlg; IsBattleEnd and GetWinningPoint compare it with
	/// the participant count.
	/// </summary>
	private int deadNum;
	private int turnNum;

	/// <summary>
	/// Card position of the card last shown by DispCardImage; commandAction, getActionType and the
	/// text loaders all read it.
	/// </summary>
	private int choiceCardPos = -1;
	/// <summary>
	/// Participant acting now, set by AttackStart.
	/// </summary>
	private int playerID = -1;
	/// <summary>
	/// The other participants of playerID, filled by commandAction; only the first
	/// BattlePlayerNum-1 entries are used.
	/// </summary>
	private int[] targetID = new int[2];

	private CardData cd;
	private PlayerData pd;
	private NetworkManager nm;

	void Awake(){
		// GameObject.Find returns null when no object has that name, so each lookup needs its
		// object in the scene or GetComponent throws here.
		cd = GameObject.Find ("CardData").GetComponent<CardData> ();
		pd = GameObject.Find ("PlayerData").GetComponent<PlayerData> ();
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		nm = GameObject.Find ("NetworkManager").GetComponent<NetworkManager> ();

		BattlePlayerNum = pd.GetBattlePlayerNum ();
	}

	void Start(){
		battleFlg = false;
		attackHitFlag = false;
	}

	/// <summary>
	/// Per frame while an action runs: poll the actor's hit, resolve the command once, and close
	/// the action when the timer passes ActionEndTime.
	/// </summary>
	void Update() {
		if (battleFlg) {
			timer += Time.deltaTime;
			if (!attackHitFlag) {
				if (checkHitTiming (playerID)) {

					commandAction ();
					attackHitFlag = true;

					// Checked only after commandAction, because nextPlayerID and deadNum change
					// there; gm still gets battleTurnEnd when the timer expires.
					if (IsBattleEnd ()) {
						gm.BattleRoundEnd (true);
					}
				}
			}
			if (timer > ActionEndTime) {
				// Timer and flags are reset before battleTurnEnd, so the next AttackStart starts
				// timing from zero.
				timer = 0;
				battleFlg = false;
				attackHitFlag = false;

				gm.battleTurnEnd (nextPlayerID);
			}
		}
	}

	/// <summary>
	/// The battle ends when no next actor exists, at most one participant is alive, participant 0
	/// is dead, or the turn limit has passed; e.g. with three participants and deadNum 2 the second
	/// check ends it.
	/// </summary>
	public bool IsBattleEnd(){
		if (nextPlayerID == -1) {
			return true;
		} else if (deadNum >= BattlePlayerNum - 1) {
			return true;
		} else if (BattlePlayerStatus [0].deadFlg) {
			return true;
		} else if ( turnNum > TurnEndNum ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Points are scored for the local participant: 3 for a win, 1 for a draw or time-out, 0 for a
	/// loss. Online play scores only two-participant battles and returns 0 for any other count.
	/// </summary>
	public int GetWinningPoint(){
		int winningPoint = 0;

		if (pd.GetOnlineBattleFlag ()) {
			if (BattlePlayerNum == 2) {
				switch (deadNum) {
				case 0:
					winningPoint = 1;
					break;
				case 1:
					// The host is participant 0 and the client is participant 1, so each side
					// checks its own slot; e.g. deadNum 1 with slot 1 dead gives the host 3 and
					// the client 0.
					if (Network.isServer) {
						winningPoint = (BattlePlayerStatus [0].deadFlg) ? 0 : 3;
					} else if (Network.isClient) {
						winningPoint = (BattlePlayerStatus [1].deadFlg) ? 0 : 3;
					}
					break;
				case 2: // draw
					winningPoint = 1;
					break;
				default:
					winningPoint = 0;
					break;
				}
			}
		} else if (IsBattleEnd ()) {
			if (BattlePlayerNum == 3) {
				switch (deadNum) {
				case 0:
					winningPoint = 1;
					break;
				case 1:
					// One of three dead: participant 0 scores 0 if it was the one, otherwise 1,
					// since two are still alive.
					winningPoint = (BattlePlayerStatus [0].deadFlg) ? 0 : 1;
					break;
				case 2:
					// Two of three dead: 3 when participant 0 is the sole survivor, 1 when it was
					// among the dead.
					winningPoint = (BattlePlayerStatus [0].deadFlg) ? 1 : 3;
					break;
				case 3: // draw
					winningPoint = 1;
					break;
				default:
					winningPoint = 0;
					break;
				}
			} else if (BattlePlayerNum == 2) {
				switch (deadNum) {
				case 0:
					winningPoint = 1;
					break;
				case 1:
					winningPoint = (BattlePlayerStatus [0].deadFlg) ? 0 : 3;
					break;
				case 2: // draw
					winningPoint = 1;
					break;
				default:
					winningPoint = 0;
					break;
				}
			}
		}
		return winningPoint;
	}

	public int GetTurnNum(){
		return turnNum;
	}

	/// <summary>
	/// Returns who acts next. A living actor keeps control if combo is true or if its cmdCount,
	/// after decrementing, is still nonzero. Otherwise cmdCount is reset to 1 and the search walks
	/// forward, wrapping, over the other participants and returns the first living one. It returns
	/// -1 if none is alive. E.g. cmdCount 3 lets the actor act on this call and the next, and
	/// control passes on the third call.
	/// </summary>
	private int setNextPlayer(int plNum , bool combo){
		if (BattlePlayerStatus [plNum].deadFlg == false) {
			if (combo) {
				return plNum;
			} else if (--BattlePlayerStatus [plNum].cmdCount != 0) {
				return plNum;
			} else {
				BattlePlayerStatus [plNum].cmdCount = 1;
			}
		}

		// turnNum advances when control reaches the start player.
		int startplNum = gm.GetStartPlayerNum ();
		// next player search
		for (int plCount = 0; plCount < (BattlePlayerNum - 1 ); plCount++) {
			if (++plNum >= BattlePlayerNum) {
				plNum = 0;
			}

			if (BattlePlayerStatus [plNum].deadFlg == false) {
				if (BattlePlayerNum == 2) {
					if (plNum == startplNum) { // two person
						turnNum++;
					}
				} else if (BattlePlayerNum == 3) {
					// three person
					// turn up
					if (plNum == startplNum || ((plCount == (BattlePlayerNum - 2)) && plNum == ((startplNum + 1) % BattlePlayerNum) )) {
						turnNum++;
					}
				}
				return plNum;
			}
		}
		return -1;
	}

	public void CameraSet(){
		GameObject.Find("KnightCamera").GetComponent<KnightCamera>().KnightCameraSet(BattlePlayerNum);
	}

	private void commandAction(){

		// The actor's turn-long guards expire here, at its own next action, so they cover every
		// action taken by the others in between.
		resetTurnEffect (playerID);

		// Fixed rotation of opponents, e.g. with three participants actor 1 targets {2, 0}.
		if (BattlePlayerNum == 3) {
			switch (playerID) {
			case 0:
				targetID [0] = 1;
				targetID [1] = 2;
				break;
			case 1:
				targetID [0] = 2;
				targetID [1] = 0;
				break;
			case 2:
				targetID [0] = 0;
				targetID [1] = 1;
				break;
			}
		} else if (BattlePlayerNum == 2) {
			switch(playerID){
			case 0:
				targetID [0] = 1;
				break;
			case 1:
				targetID [0] = 0;
				break;
			}
		}

		int cardcommandID,cardcommandTarget,cardcommandTarget2,cardcommandNumber,cardcommandNumber2,cardCommandSide;
		// tmpCmdSide is consumed here; getActionType read it earlier during AttackStart, before it
		// is cleared.
		if (BattlePlayerStatus [playerID].tmpCmdSide != 0) {
			cardCommandSide = BattlePlayerStatus [playerID].tmpCmdSide;
			BattlePlayerStatus [playerID].tmpCmdSide = 0;
		} else {
			cardCommandSide = BattlePlayerStatus [playerID].cmdSide;
		}

		if (cardCommandSide == 1) {
			cardcommandID = cd.GetCardCommandID (choiceCardPos, 1);
			cardcommandTarget = cd.GetCardCommandTarget (choiceCardPos, 1, 1);
			cardcommandTarget2 = cd.GetCardCommandTarget (choiceCardPos, 1, 2);
			cardcommandNumber = cd.GetCardCommandNumber (choiceCardPos, 1, 1);
			cardcommandNumber2 = cd.GetCardCommandNumber (choiceCardPos, 1, 2);
		} else {
			cardcommandID = cd.GetCardCommandID (choiceCardPos, 2);
			cardcommandTarget = cd.GetCardCommandTarget (choiceCardPos, 2, 1);
			cardcommandTarget2 = cd.GetCardCommandTarget (choiceCardPos, 2, 2);
			cardcommandNumber = cd.GetCardCommandNumber (choiceCardPos, 2, 1);
			cardcommandNumber2 = cd.GetCardCommandNumber (choiceCardPos, 2, 2);
		}

		// Random.Range(0, 100) yields 0 to 99, so missRate 50 misses on half the rolls and 100
		// always misses; command 0 then routes to the miss case.
		if (BattlePlayerStatus [playerID].missRate != 0 ) {
			if (Random.Range (0, ShuffleCnt) < BattlePlayerStatus [playerID].missRate) {
				cardcommandID = 0;
				setMissEffect (playerID);
			}
			// The rate lasts a single roll, hit or miss.
			BattlePlayerStatus [playerID].missRate = 0;
		}

		Attribute atr = Attribute.Eichi;
		switch (cardcommandID) {
		case 0: // miss
			charAnimationStart (playerID, Animation.Damage, DamageEffect.No);
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("miss");

			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 1: // damage
		case 2: // two damage
		case 3: // powerup
		case 5: // heal
		case 6: // side right
		case 7: // side left
			// Command 3 applies both target/number pairs; the others use only the first.
			int cmdCnt = (cardcommandID == 3) ? 2 : 1;
			for (int i = 0; i < cmdCnt; i++) {
				int tempTarget = (i == 0) ? cardcommandTarget : cardcommandTarget2;
				int tempNumber = (i == 0) ? cardcommandNumber : cardcommandNumber2;
				// resetMultiply runs after each pass, so only the first pair is scaled; e.g.
				// multiply 2 with numbers 10 and 5 deals 20 and then 5.
				tempNumber *= BattlePlayerStatus [playerID].multiply;

				// Me hits the actor through reduceTargetHp, so the actor's own guards apply. All
				// hits each opponent. Rand picks any index including the actor. An attribute hits
				// only opponents whose deck atr matches, e.g. code 4 hits Shinpi decks.
				atr = setAttribute (tempTarget);
				if (atr == Attribute.Me) {
					reduceTargetHp (playerID, playerID, tempNumber);
				} else if (atr == Attribute.All) {
					for (int j = 0; j < BattlePlayerNum - 1; j++) {
						reduceTargetHp (targetID [j], playerID, tempNumber);
					}
				} else if (atr == Attribute.Rand) {
					reduceTargetHp (Random.Range (0, BattlePlayerNum), playerID, tempNumber);
				}else {
					for (int j = 0; j < BattlePlayerNum - 1; j++) {
						if (BattlePlayerStatus [targetID [j]].atr == atr) {
							reduceTargetHp (targetID [j], playerID, tempNumber);
						}
					}
				}
				resetMultiply (playerID);
			}
			// Follow-ups per command: 2 keeps control through combo, 5 heals the actor by the
			// second number unscaled, and 6/7 switch the actor's side permanently.
			if (cardcommandID == 1) {
				nextPlayerID = setNextPlayer (playerID , false);
			} else if (cardcommandID == 2) {
				setAttackEffect (playerID, cardcommandID);
				nextPlayerID = setNextPlayer (playerID , true);
			} else if (cardcommandID == 3) {
				nextPlayerID = setNextPlayer (playerID , false);
			} else if (cardcommandID == 5) {
				setAttackEffect (playerID, cardcommandID);
				recoverTargetHp (playerID, cardcommandNumber2);
				nextPlayerID = setNextPlayer (playerID , false);
			} else if (cardcommandID == 6) {
				setAttackEffect (playerID, cardcommandID);
				BattlePlayerStatus [playerID].cmdSide = 2;
				nextPlayerID = setNextPlayer (playerID , false);
			} else if (cardcommandID == 7) {
				setAttackEffect (playerID, cardcommandID);
				BattlePlayerStatus [playerID].cmdSide = 1;
				nextPlayerID = setNextPlayer (playerID , false);
			}
			break;
		case 8: // tmp side up
			setAttackEffect (playerID, cardcommandID);
			// Passing combo true lets the actor act again at once, and that next action reads side
			// 2 a single time before reverting to cmdSide.
			BattlePlayerStatus [playerID].tmpCmdSide = 2;
			nextPlayerID = setNextPlayer (playerID , true);

			resetMultiply (playerID);
			break;
		case 9: // tmp side down
			setAttackEffect (playerID, cardcommandID);
			BattlePlayerStatus [playerID].tmpCmdSide = 1;
			nextPlayerID = setNextPlayer (playerID , true);

			resetMultiply (playerID);
			break;
		case 11: // side change up
			setAttackEffect (playerID, cardcommandID);
			BattlePlayerStatus [playerID].cmdSide = 2;
			nextPlayerID = setNextPlayer (playerID , false);

			resetMultiply (playerID);
			break;
		case 12: // side change down
			setAttackEffect (playerID, cardcommandID);
			BattlePlayerStatus [playerID].cmdSide = 1;
			nextPlayerID = setNextPlayer (playerID , false);

			resetMultiply (playerID);
			break;
		// cmdCount is set only when control actually moved; e.g. number 3 gives the actor three
		// actions in a row on its next turn, counted down in setNextPlayer.
		case 14: // combo
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			if (playerID != nextPlayerID) {
				BattlePlayerStatus [playerID].cmdCount = cardcommandNumber;
			}

			resetMultiply (playerID);
			break;
		case 15: // multiply
			setAttackEffect (playerID, cardcommandID);
			// Multiply is not reset in this case, so it carries into the actor's next command;
			// commands other than 1 to 7 reset it unused.
			BattlePlayerStatus [playerID].multiply = cardcommandNumber;
			nextPlayerID = setNextPlayer (playerID , false);
			break;
		// Sets targets' HP outright to the number, capped at max HP, with no guard, reflect or
		// multiplier check; 0 or less kills.
		case 16:
			atr = setAttribute (cardcommandTarget);
			if (atr == Attribute.Me) {
				setTargetHp (playerID, cardcommandNumber);
			} else if (atr == Attribute.All) {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					setTargetHp (targetID [j], cardcommandNumber);
				}
			} else if (atr == Attribute.Rand) {
				setTargetHp (Random.Range (0, BattlePlayerNum), cardcommandNumber);
			} else {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					if (BattlePlayerStatus [targetID [j]].atr == atr) {
						setTargetHp (targetID [j], cardcommandNumber);
					}
				}
			}
			nextPlayerID = setNextPlayer(playerID,false);
			resetMultiply (playerID);
			break;
		case 17: // one shoot
		case 18: // death shoot
			int cmdTarget = (cardcommandID == 17) ? cardcommandTarget : cardcommandTarget2;
			// Command 17 always passes the roll (0 to 99 < 100) and uses the first target; command
			// 18 uses the second target with the first number as percent, e.g. 30 succeeds on
			// rolls 0 to 29.
			int cmdNumber = (cardcommandID == 17) ? 100 : cardcommandNumber;

			if (Random.Range (0, 100) < cmdNumber) {
				atr = setAttribute (cmdTarget);
				if (atr == Attribute.Rand) {
					// zeroTargetHp ignores guards and reflect.
					zeroTargetHp (Random.Range (0, BattlePlayerNum));
				} else {
					for (int j = 0; j < BattlePlayerNum - 1; j++) {
						if (BattlePlayerStatus [targetID [j]].atr == atr) {
							zeroTargetHp (targetID [j]);
						}
					}
				}
			}
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 19: // recover
			setAttackEffect (playerID, cardcommandID);
			// Heals by the unscaled first number, capped at max HP.
			recoverTargetHp (playerID, cardcommandNumber);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 20: // recover all
			setAttackEffect (playerID, cardcommandID);
			BattlePlayerStatus [playerID].hp = cd.GetBattlePlayerHpMax(playerID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 21: // absorb
			// absorbTargetHp ignores guards and reflect; a Rand pick of the actor itself does
			// nothing.
			atr = setAttribute (cardcommandTarget);
			if (atr == Attribute.All) {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					absorbTargetHp(targetID [j], playerID, cardcommandNumber);
				}
			} else if (atr == Attribute.Rand) {
				absorbTargetHp (Random.Range (0, BattlePlayerNum), playerID, cardcommandNumber);
			} else {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					if (BattlePlayerStatus [targetID [j]].atr == atr) {
						absorbTargetHp(targetID [j], playerID, cardcommandNumber);
					}
				}
			}
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 22: // no damage once
			BattlePlayerStatus [playerID].noDamageOnce = true;
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 23: // no damage 1 turn (end this turn)
			BattlePlayerStatus [playerID].noDamageTurn = true;
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 26: // reflect once
			BattlePlayerStatus [playerID].reflectOnce = true;
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 27: // reflect 1 turn (end this turn)
			BattlePlayerStatus [playerID].reflectTurn = true;
			setAttackEffect (playerID, cardcommandID);
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		case 32: // miss shoot
		case 33: // miss shoot 50%
			// Command 32 forces a certain miss, command 33 uses the first number as the percent;
			// both use the second target code, and the rate applies to the target's next action.
			int missRate = (cardcommandID == 32) ? 100 : cardcommandNumber;
			atr = setAttribute (cardcommandTarget2);
			if (atr == Attribute.Me) {
				setMissRate (playerID, missRate);
			} else if (atr == Attribute.All) {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					setMissRate (targetID [j], missRate);
				}
			} else if (atr == Attribute.Rand) {
				setMissRate (Random.Range (0, BattlePlayerNum), missRate);
			} else {
				for (int j = 0; j < BattlePlayerNum - 1; j++) {
					if (BattlePlayerStatus [targetID [j]].atr == atr) {
						setMissRate (targetID [j], missRate);
					}
				}
			}

			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		default:
			// Command IDs without a case only pass control on.
			nextPlayerID = setNextPlayer (playerID , false);
			resetMultiply (playerID);
			break;
		}
		// Runs after all HP changes so the meters show the final values of this action.
		dispStatus ();
	}

	/// <summary>
	/// Order of checks: a dead target takes nothing; a turn reflect sends the damage back to the
	/// attacker and stays set; a once reflect does the same but is consumed; guards block in the
	/// same turn-then-once order. Reflect wins over guard when both are set. Returns true only when
	/// the target itself dies, so a reflection that kills the attacker returns false.
	/// </summary>
	private bool reduceTargetHp(int targetId,int playerId, int damageNum){
		if (BattlePlayerStatus [targetId].deadFlg == true) {
			return false;
		} else if ( BattlePlayerStatus[targetId].reflectTurn == true){
			setDefenseEffect (targetId,1,true);
			// Reflected damage skips the attacker's own guards and is clamped to 0 on death like
			// normal damage.
			BattlePlayerStatus [playerId].hp -= damageNum;

			if (BattlePlayerStatus [playerId].hp <= 0) {
				BattlePlayerStatus [playerId].hp = 0;
				BattlePlayerStatus [playerId].deadFlg = true;
				deadNum++;
				charAnimationStart (playerId, Animation.Death, DamageEffect.Normal);
				return false;
			} else {
				charAnimationStart (playerId, Animation.Damage, DamageEffect.Normal);
				return false;
			}
		}else if ( BattlePlayerStatus[targetId].reflectOnce == true){
			BattlePlayerStatus [targetId].reflectOnce = false;
			setDefenseEffect (targetId, 1,false);
			BattlePlayerStatus [playerId].hp -= damageNum;

			if (BattlePlayerStatus [playerId].hp <= 0) {
				BattlePlayerStatus [playerId].hp = 0;
				BattlePlayerStatus [playerId].deadFlg = true;
				deadNum++;
				charAnimationStart (playerId, Animation.Death, DamageEffect.Normal);
				return false;
			} else {
				charAnimationStart (playerId, Animation.Damage, DamageEffect.Normal);
				return false;
			}

		} else 	if (BattlePlayerStatus [targetId].noDamageTurn == true) {
			setDefenseEffect (targetId , 0 , true);
			return false;
		} else if ( BattlePlayerStatus[targetId].noDamageOnce == true){
			BattlePlayerStatus [targetId].noDamageOnce = false;
			setDefenseEffect (targetId, 0 , false);
			return false;
		} else {
			BattlePlayerStatus [targetId].hp -= damageNum;
			if (BattlePlayerStatus [targetId].hp <= 0) {
				BattlePlayerStatus [targetId].hp = 0;
				BattlePlayerStatus [targetId].deadFlg = true;
				deadNum++;
				charAnimationStart (targetId, Animation.Death, DamageEffect.Normal);
				return true;
			} else {
				charAnimationStart (targetId, Animation.Damage, DamageEffect.Normal);
				return false;
			}
		}
	}

	/// <summary>
	/// Moves HP from target to attacker. Self and dead targets are skipped. The attacker's gain is
	/// capped at max HP but the target loses the full amount; e.g. attacker 90/100 absorbing 20
	/// reaches 100 and the target still loses 20.
	/// </summary>
	private bool absorbTargetHp(int targetId ,int playerId, int damageNum){
		if (targetId == playerId) {						// self
			return false;
		}
		if (BattlePlayerStatus [targetId].deadFlg == true) {		// dead
			return false;
		}

		BattlePlayerStatus [playerId].hp += damageNum;		// absorb
		if (BattlePlayerStatus [playerId].hp > cd.GetBattlePlayerHpMax (playerID)) {
			BattlePlayerStatus [playerId].hp = cd.GetBattlePlayerHpMax (playerID);
		}

		BattlePlayerStatus [targetId].hp -= damageNum;
		if (BattlePlayerStatus [targetId].hp <= 0) {
			BattlePlayerStatus [targetId].hp = 0;
			BattlePlayerStatus [targetId].deadFlg = true;
			deadNum++;
			charAnimationStart (targetId,Animation.Death, DamageEffect.Special);
			return true;
		} else {
			charAnimationStart (targetId, Animation.Damage, DamageEffect.Special);
			return false;
		}
	}

	/// <summary>
	/// Dead participants cannot be healed; e.g. 95 + 10 with max 100 stores 100.
	/// </summary>
	private void recoverTargetHp(int targetId , int recoverNum){
		if (BattlePlayerStatus [targetId].deadFlg == true) {
			return ;
		}
		BattlePlayerStatus [targetId].hp += recoverNum;
		if (BattlePlayerStatus [targetId].hp > cd.GetBattlePlayerHpMax (targetId)) {
			BattlePlayerStatus [targetId].hp = cd.GetBattlePlayerHpMax (targetId);
		}
	}

	/// <summary>
	/// A value above max HP is capped, and a value of 0 or less marks the target dead and counts it
	/// in deadNum.
	/// </summary>
	private void setTargetHp(int targetId , int setNum){
		if (BattlePlayerStatus [targetId].deadFlg == true) {
			return ;
		}
		int maxHp = cd.GetBattlePlayerHpMax (targetId);
		BattlePlayerStatus [targetId].hp = (setNum > maxHp)? maxHp : setNum;
		if (BattlePlayerStatus [targetId].hp <= 0) {
			BattlePlayerStatus [targetId].deadFlg = true;
			deadNum++;
			charAnimationStart (targetId, Animation.Death, DamageEffect.Special);
		} else {
			charAnimationStart (targetId, Animation.Damage, DamageEffect.Special);
		}
	}
	private void zeroTargetHp(int targetId){
		// The deadFlg check keeps an already dead target from being counted in deadNum again.
		if (BattlePlayerStatus [targetId].deadFlg == true) {
			return ;
		}
		BattlePlayerStatus [targetId].hp = 0;
		BattlePlayerStatus [targetId].deadFlg = true;
		deadNum++;
		charAnimationStart (targetId, Animation.Death, DamageEffect.Special);
	}

	/// <summary>
	/// Overwrites any earlier rate and plays the special hit on the target.
	/// </summary>
	private void setMissRate (int targetId,int missRate){
		if (BattlePlayerStatus [targetId].deadFlg == true) {
			return ;
		}
		BattlePlayerStatus [targetId].missRate = missRate;
		charAnimationStart (targetId, Animation.Damage, DamageEffect.Special);

	}

	private void resetMultiply(int targetId){
		BattlePlayerStatus [targetId].multiply = 1;
	}
	private void resetTurnEffect(int targetId){
		BattlePlayerStatus [targetId].noDamageTurn = false;
		BattlePlayerStatus [targetId].reflectTurn = false;
	}
	/// <summary>
	/// Maps numeric target and deck codes to Attribute; unmapped codes give No.
	/// </summary>
	private Attribute setAttribute(int target) {
		Attribute atr = Attribute.No;
		switch (target) {
		case 1:		//自己
			atr = Attribute.Me;
			break;
		case 2:		//全体
			atr = Attribute.All;
			break;
		case 3:		//叡智
			atr = Attribute.Eichi;
			break;
		case 4:		//神秘
			atr = Attribute.Shinpi;
			break;
		case 5:		//友愛
			atr = Attribute.Yuuai;
			break;
		case 6:		//ランダム
			atr = Attribute.Rand;
			break;
		}
		return atr;
	}
		
	/// <summary>
	/// choiceCardPos must already be set, because the attack animation type is chosen from the card
	/// via getActionType; battleFlg then lets Update start timing.
	/// </summary>
	public void AttackStart(int plNum){
		playerID = plNum;
		charAnimationStart (plNum, Animation.Attack, DamageEffect.No);
		battleFlg = true;
	}

	/// <summary>
	/// Resets the first BattlePlayerNum slots to full HP and default state. Deck attributes come
	/// from nm online and from cd offline. Also resets nextPlayerID, deadNum and turnNum for a new
	/// battle.
	/// </summary>
	public void SetBattlePlayer(){				// Initial set

		Status initStatus = new Status ();
		initStatus.deadFlg = false;
		initStatus.cmdSide = 1;
		initStatus.tmpCmdSide = 0;
		initStatus.multiply = 1;
		initStatus.cmdCount = 1;
		initStatus.missRate = 0;
		initStatus.noDamageOnce = false;
		initStatus.noDamageTurn = false;
		initStatus.reflectOnce = false;
		initStatus.reflectTurn = false;

		for (int i = 0; i < BattlePlayerNum; i++) {
			BattlePlayerStatus [i].deadFlg = initStatus.deadFlg;
			BattlePlayerStatus [i].hp = cd.GetBattlePlayerHpMax (i);
			BattlePlayerStatus [i].cmdSide = initStatus.cmdSide;
			BattlePlayerStatus [i].tmpCmdSide = initStatus.tmpCmdSide;
			BattlePlayerStatus [i].multiply = initStatus.multiply;
			BattlePlayerStatus [i].cmdCount = initStatus.cmdCount;
			BattlePlayerStatus [i].missRate = initStatus.missRate;
			BattlePlayerStatus [i].noDamageOnce = initStatus.noDamageOnce;
			BattlePlayerStatus [i].noDamageTurn = initStatus.noDamageTurn;
			BattlePlayerStatus [i].reflectOnce = initStatus.reflectOnce;
			BattlePlayerStatus [i].reflectTurn = initStatus.reflectTurn;
			if (pd.GetOnlineBattleFlag ()) {
				BattlePlayerStatus [i].atr = setAttribute (nm.GetOnlineBattleDeckAtr (i));
			} else {
				BattlePlayerStatus [i].atr = setAttribute (cd.GetBattleDeckAttribute (i));
			}
		}

		nextPlayerID = 0;
		deadNum = 0;
		turnNum = 1;
	}

	/// <summary>
	/// Same side resolution as commandAction, but read-only: tmpCmdSide is not cleared.
	/// </summary>
	public int CommandSideNum(int plNum){

		if (BattlePlayerStatus [plNum].tmpCmdSide != 0) {
			return BattlePlayerStatus [plNum].tmpCmdSide;
		} else {
			return BattlePlayerStatus [plNum].cmdSide;
		}
	}

	/// <summary>
	/// Returns an empty string for attributes other than the three deck ones.
	/// </summary>
	private string dispAtr(int plNum){
		bool isEnglish = pd.IsLanguageEnglish ();
		string dispStr = string.Empty;

		switch (BattlePlayerStatus [plNum].atr) {
		case Attribute.Eichi:
			dispStr = isEnglish ? "Eichi" : "叡智";
			break;
		case Attribute.Shinpi:
			dispStr = isEnglish ? "Shinpi" : "神秘";
			break;
		case Attribute.Yuuai:
			dispStr = isEnglish ? "Yuuai" : "友愛";
			break;
		}
		return dispStr;
	}

	// sprite load
	public void LoadDeckImage(){
		// For each participant and deck slot, resolves the card's position and loads its sprite;
		// Resources.Load returns null when the path has no sprite.
		int deckNum;
		int cardpos;
		for (int i = 0; i < BattlePlayerNum; i++) {
			for (int j = 0; j < CardSetNum; j++) {
				deckNum = cd.GetBattleDeckCardID (i, j);
				cardpos = cd.GetCardPos (deckNum);

				deckSprite [i, j] = Resources.Load<Sprite> ("Image/card/" + cd.GetCardImageID (cardpos));
			}
		}
	}

	/// <summary>
	/// choiceNum is a display position, mapped through shuffleData to a deck slot; LoadDeckImage
	/// and ShuffleDeck must run first. Also sets choiceCardPos, which the next action resolves.
	/// </summary>
	public void DispCardImage(int plNum ,int choiceNum , Image img){
		int shuffleNum = shuffleData [choiceNum];
		img.overrideSprite = deckSprite [plNum, shuffleNum];
		img.enabled = true;

		int deckNum = cd.GetBattleDeckCardID (plNum, shuffleNum);
		choiceCardPos = cd.GetCardPos (deckNum);
	}

	public void LoadCardName(Text txt){
		txt.text = cd.GetCardName (choiceCardPos);
		txt.enabled = true;
	}
	/// <summary>
	/// A cmdNum other than 1 or 2 leaves the text as it was but still enables it.
	/// </summary>
	public void LoadCardCommand(Text txt ,int cmdNum){
		switch (cmdNum) {
		case 1:
			txt.text = cd.GetCardCommand (choiceCardPos, 1);
			break;
		case 2:
			txt.text = cd.GetCardCommand (choiceCardPos, 2);
			break;
		}
		txt.enabled = true;
	}

	/// <summary>
	/// Starts from the identity order and makes ShuffleCnt random swaps; swaps only reorder, so the
	/// result is always a permutation, and picks with random1 == random2 change nothing.
	/// </summary>
	public void ShuffleDeck(){
		for (int i = 0; i < CardSetNum; i++) {
			shuffleData [i] = i;
		}

		for(int i = 0; i < ShuffleCnt;i++){
			int random1 = Random.Range (0, CardSetNum);
			int random2 = Random.Range (0, CardSetNum);
			int temp = shuffleData [random1];
			shuffleData [random1] = shuffleData [random2];
			shuffleData [random2] = temp;
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so a Find for these names in the same frame
	/// still returns the models.
	/// </summary>
	public void DestroyAllModel(){
		for (int i = 0; i < BattlePlayerNum;i++) {
			Destroy (GameObject.Find ("Player" + i));
		}
	}
	/// <summary>
	/// Spawns each participant's model at a position that depends on the participant count and
	/// names it "Player" plus index, which every later lookup uses. Each model gets an HP meter
	/// built from BattlePlayerStatus, so SetBattlePlayer should run first.
	/// </summary>
	public void SetEnemyModel(){

		for (int i = 0; i < BattlePlayerNum; i++) {
			Vector3 pos;
			Quaternion quaternion;
			GameObject modelObject,setObject;
			switch (i) {
			case 0:
				if (BattlePlayerNum == 3) {
					pos = new Vector3 (2.5f, 1.8f, 27.5f);
					quaternion = Quaternion.Euler (0f, 0f, 0f);
				} else {
					pos = new Vector3 (2.5f, 1.8f, 29.25f);
					quaternion = Quaternion.Euler (0f, 0f, 0f);
				}
				modelObject = (GameObject)Instantiate (RuinKnightPrefab, pos, quaternion);
				modelObject.transform.localScale *= 0.8f;
				modelObject.name = "Player" + i;

				setMeterPrefab (modelObject, i);
				setStartEffect (modelObject);
				break;
			case 1:
				if (BattlePlayerNum == 3) {
					pos = new Vector3 (-1.8f, 1.8f, 32f);
					quaternion = Quaternion.Euler (0f, 120f, 0f);
				} else {
					pos = new Vector3 (2.5f, 1.8f, 35);
					quaternion = Quaternion.Euler (0f, 180f, 0f);
				}
				setObject = (GameObject)Resources.Load ("Prefab/" + cd.GetEnemyModelName (0));
				modelObject = (GameObject)Instantiate (setObject, pos, quaternion);
				modelObject.name = "Player" + i;

				setMeterPrefab (modelObject, i);
				setStartEffect (modelObject);
				break;
			case 2:
				setObject = (GameObject)Resources.Load ("Prefab/" + cd.GetEnemyModelName (1));
				pos = new Vector3 (6.8f, 1.8f, 32f);

				modelObject = (GameObject)Instantiate (setObject, pos, Quaternion.Euler (0f, 230f, 0f));
				modelObject.name = "Player" + i;

				setMeterPrefab (modelObject, i);
				setStartEffect (modelObject);
				break;
			}
		}
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("cardAppear");
	}

	/// <summary>
	/// Polled each frame by Update until the acting model's Monster reports the hit point.
	/// </summary>
	private bool checkHitTiming(int plNum){
		return GameObject.Find ("Player" + plNum).GetComponent<Monster> ().IsAnimationAttackHit ();
	}

	/// <summary>
	/// Attack picks the normal or special attack animation from the card command; Damage and Death
	/// add the effect chosen by damage.
	/// </summary>
	private void charAnimationStart (int plNum , Animation anm , DamageEffect damage){
		GameObject modelObject = getCharacterModel (plNum);
		Monster monster = modelObject.GetComponent<Monster> ();
		switch (anm) {
		case Animation.Attack:
			if (getActionType () == 0) {
				monster.AttackStart ();
			} else {
				monster.SpecialStart ();
			}
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("attackPlayer");
			break;
		case Animation.Damage:
			monster.DamageStart ();
			setDamageEffect (modelObject , damage);
			break;
		case Animation.Death:
			monster.DeathStart ();
			setDeadEffect (modelObject , damage);
			break;
		}
	}

	/// <summary>
	/// Returns 0 for damage-type commands and 1 for all others, using the same side resolution as
	/// commandAction for the actor in playerID.
	/// </summary>
	private int getActionType(){
		int commandID,sideNum;
		if (BattlePlayerStatus [playerID].tmpCmdSide != 0) {
			sideNum = BattlePlayerStatus [playerID].tmpCmdSide;
		} else {
			sideNum = BattlePlayerStatus [playerID].cmdSide;
		}
		if (sideNum == 1) {
			commandID = cd.GetCardCommandID (choiceCardPos, 1);
		} else {
			commandID = cd.GetCardCommandID (choiceCardPos, 2);
		}
		switch (commandID) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 5:
		case 6:
		case 7:
			return 0;	// attack
		default:
			return 1;	// tmp command change,command change,combo,multiply
		}
	}

	/// <summary>
	/// defType 0 is a guard and 1 a reflect. turnFlag picks the lasting prefab for turn effects or
	/// the break prefab for once effects, which are consumed here.
	/// </summary>
	private void setDefenseEffect(int plNum , int defType,bool turnFlag){
		GameObject modelObject = getCharacterModel (plNum);
		GameObject effectObject;
		Vector3 setPos = modelObject.transform.position;

		switch (defType) {
		case 0:		//normal
			if (turnFlag) {			
				// turn
				setPos.y += 2f;
				effectObject = (GameObject)Instantiate (GuardEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
				effectObject.transform.parent = modelObject.transform;
			} else {				
				//once
				setPos.y += 2f;
				effectObject = (GameObject)Instantiate (ShieldBreakPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
				effectObject.transform.parent = modelObject.transform;
			}
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("guard");
			break;
		case 1:		//reflect
			if (turnFlag) {			
				// turn
				setPos.y += 2.2f;
				effectObject = (GameObject)Instantiate (BarrierEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
				effectObject.transform.parent = modelObject.transform;
			} else {				
				//once
				setPos.y += 2.2f;
				effectObject = (GameObject)Instantiate (BarrierBreakPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
				effectObject.transform.parent = modelObject.transform;
			}
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("reflect");
			break;
		}
	}
	/// <summary>
	/// Plays the actor's effect for the command; commands with no case show nothing. Some set an
	/// absolute height of 1.7, others offset from the model's position.
	/// </summary>
	private void setAttackEffect (int plNum , int command){
		GameObject modelObject = getCharacterModel (plNum);
		GameObject effectObject;
		Vector3 setPos = modelObject.transform.position;

		switch (command) {
		case 6:			//side chanege +1
		case 7:			//side chanege -1
		case 11:		//side chanege up
		case 12:		//side chanege down
			setPos.y = 1.7f;
			effectObject = (GameObject)Instantiate (SideMoveEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("sideChange");
			break;
		case 2:		//double,zerodamage
		case 8:		//tmpUp
		case 9:		//tmpDown
		case 14:	//combo
		case 15:	//multiply
			setPos.y += 2;
			effectObject = (GameObject)Instantiate (PowerUpEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("powerup");
			break;
		case 5:		//heal
		case 19:	//recover
		case 20:	//recover all
			setPos.y = 1.7f;
			effectObject = (GameObject)Instantiate (HealEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("heal");
			break;
		case 21:	//absorb
			setPos.y += 2f;
			effectObject = (GameObject)Instantiate (AbsorbEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("absorb");
			break;
		case 22:	//no damage once
		case 23:	//no damage 1 turn
			setPos.y += 2f;
			effectObject = (GameObject)Instantiate (GuardEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("guard");
			break;
		case 26:	//reflect once
		case 27:	//reflect 1 turn
			setPos.y += 2.2f;
			effectObject = (GameObject)Instantiate (BarrierEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			effectObject.transform.parent = modelObject.transform;
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("guard");
			break;
		}
	}

	/// <summary>
	/// These effects are not parented, so they stay where the model first appeared.
	/// </summary>
	private void setStartEffect(GameObject model){
		Vector3 setPos = model.transform.position;
		setPos.y = 1.7f;

		Instantiate (StartEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
		Instantiate (HealEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
	}

	private void setDamageEffect(GameObject model, DamageEffect damage){
		Vector3 setPos = model.transform.position;
		setPos.y += 2.2f;
		if (damage == DamageEffect.Normal) {
			Instantiate (DamageEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("damage");
		} else if (damage == DamageEffect.Special) {
			Instantiate (SpecialDamageEffectPrefab, setPos, Quaternion.Euler(0f,0f,0f));
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("damageMiss");
		}
	}

	/// <summary>
	/// The death effect adds the chosen hit effect and the dead sound.
	/// </summary>
	private void setDeadEffect(GameObject model, DamageEffect damage){

		setDamageEffect (model, damage);
		Vector3 setPos = model.transform.position;
		setPos.y = 1.7f;
		Instantiate (DeathEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));

		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("dead");
	}

	private void setMissEffect(int plNum){
		GameObject modelObject = getCharacterModel (plNum);
		Vector3 setPos = modelObject.transform.position;
		setPos.y += 2.2f;
		Instantiate (SpecialDamageEffectPrefab, setPos, Quaternion.Euler (0f, 0f, 0f));
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("damageMiss");
	}

	/// <summary>
	/// Projects the model to screen space, turns it into an offset from the screen centre, then
	/// shifts it by a reference-pixel amount scaled to the real height; e.g. on a 960-pixel-high
	/// screen participant 0 moves up 36/480*960 = 72. The meter is named "HpData" because
	/// dispStatus and changeInfoTextColor find it by that path.
	/// </summary>
	private void setMeterPrefab(GameObject model,int plnum){

		Camera kCamera = GameObject.Find ("KnightCamera").GetComponent<Camera> ();
		Vector3 screenPoint = model.transform.position;
		Vector3 setPoint = RectTransformUtility.WorldToScreenPoint (kCamera, screenPoint);
		screenPoint.x = setPoint.x - (Screen.width/2f);
		screenPoint.y = setPoint.y - (Screen.height/2f);

		switch (plnum) {
		case 0:
			screenPoint.y += 36f / ScreenY * Screen.height;
			break;
		case 1:
		case 2:
		default:
			screenPoint.y -= 50f / ScreenY * Screen.height;
			break;
		}

		GameObject meterObject = (GameObject)Instantiate (MeterPrefab, screenPoint, Quaternion.Euler (0f, 0f, 0f));
		meterObject.transform.parent = model.transform;
		meterObject.name = "HpData";

		string dispText;
		Text hpMeter;

		hpMeter = meterObject.transform.FindChild ("HPCanvas/HPName").GetComponent<Text> ();
		bool isEnglish = pd.IsLanguageEnglish ();
		if (pd.GetOnlineBattleFlag ()) {
			dispText = nm.GetPlayerName (plnum);
			// When the online name equals this string, the 1-based slot number is appended, e.g.
			// slot 1 shows it followed by 2.
			if ( dispText == "JWMaster" ){
				dispText = "JWMaster" + (plnum + 1);
			}
			hpMeter.text = dispText;
		} else {
			switch (plnum) {
			case 0:		//自分
				hpMeter.text = string.Empty + pd.GetPlayerName();
				break;
			case 1:
				hpMeter.text = isEnglish ? "Monster1" : "モンスター1";
				break;
			case 2:
				hpMeter.text = isEnglish ? "Monster2" : "モンスター2";
				break;
			}
		}

		// The start player's name begins highlighted; changeInfoTextColor moves the highlight
		// later.
		hpMeter.color = (plnum == gm.GetStartPlayerNum ()) ? Color.yellow : Color.white;

		hpMeter = meterObject.transform.FindChild ("HPCanvas/HPInfo").GetComponent<Text> ();
		hpMeter.text = string.Empty +  dispAtr (plnum) + " "
				+ BattlePlayerStatus[plnum].hp + "/" + cd.GetBattlePlayerHpMax(plnum) ;

		Image icon = meterObject.transform.FindChild ("HPCanvas/HPIcon").gameObject.GetComponent<Image>();
		int atr;
		if (pd.GetOnlineBattleFlag ()) {
			atr = nm.GetOnlineBattleDeckAtr(plnum);
		} else {
			atr = cd.GetBattleDeckAttribute (plnum);
		}
		// Codes 3 and 4 get their own icons; every other code falls through to the yuuai icon.
		switch (atr) {
		case 3:
			// eichi
			icon.overrideSprite = Resources.Load<Sprite> ("Image/info/eichi_info");
			break;
		case 4:
			// shinpi
			icon.overrideSprite = Resources.Load<Sprite> ("Image/info/shinpi_info");
			break;
		case 5:
		default:
			icon.overrideSprite = Resources.Load<Sprite> ("Image/info/yuuai_info");
			break;
		}

		RectTransform rectTransform = meterObject.transform.FindChild ("HPCanvas/HP").gameObject.GetComponent<RectTransform> ();
		rectTransform.localScale = new Vector3 (1f, 1f, 1f);
	}

	/// <summary>
	/// Rewrites each meter's text and sets the bar's x scale to HP over max HP times
	/// Screen.width/800; e.g. 50/100 HP on a 1600-wide screen gives 0.5 * 2 = 1.0. Models that are
	/// no longer found are skipped.
	/// </summary>
	private void dispStatus(){
		GameObject modelObject;
		Text hpMeter;

		RectTransform rectTransform;
		float hpSize;

		for (int i = 0; i < BattlePlayerNum; i++) {
			modelObject = getCharacterModel (i);
			if (modelObject != null) {

				hpMeter = modelObject.transform.FindChild ("HpData/HPCanvas/HPInfo").GetComponent<Text> ();
				hpMeter.text = string.Empty +  dispAtr (i) + " "
					+ BattlePlayerStatus[i].hp + "/" + cd.GetBattlePlayerHpMax(i) ;

				rectTransform = modelObject.transform.FindChild ("HpData/HPCanvas/HP").GetComponent<RectTransform> ();
				hpSize = ((float)BattlePlayerStatus [i].hp / (float)cd.GetBattlePlayerHpMax (i)) / ScreenX * Screen.width;
				rectTransform.localScale = new Vector3 (hpSize, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Sets plnum's name white and then nextplnum's yellow; if both are the same participant, the
	/// second write wins and it ends yellow.
	/// </summary>
	public void changeInfoTextColor(int plnum,int nextplnum){
		GameObject modelObject;
		Text hpMeter;
		int num;

		for (int i = 0; i < 2; i++) {
			num = (i == 0) ? plnum : nextplnum;
			modelObject = getCharacterModel (num);
			if (modelObject != null) {
				hpMeter = modelObject.transform.FindChild ("HpData/HPCanvas/HPName").GetComponent<Text> ();
				hpMeter.color = (i == 0) ? Color.white : Color.yellow;
			}
		}
	}

	/// <summary>
	/// GameObject.Find returns null when no model has that name; only dispStatus and
	/// changeInfoTextColor check for it.
	/// </summary>
	private GameObject getCharacterModel(int plnum) {
		return GameObject.Find ("Player" + plnum);
	}

}
