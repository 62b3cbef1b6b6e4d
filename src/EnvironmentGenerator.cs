/*
 * Drives a side-scrolling run: it chains level pieces end to end, moves them left at GameSpeed,
 * counts the distance covered, and spawns obstacles, coins, atmospheric obstacles, bosses, bonus
 * rides, gems and record stars as that distance grows. Awake loads the mission settings. Start and
 * Reset both call StartPlay, which places the first piece and calls Generate. Update then calls
 * Move on every unpaused frame. Most spawning uses counters that grow by GameSpeed *
 * Time.deltaTime and fire once they pass a randomized gap. A boss turns ground obstacles off until
 * SetActiveCreate turns them back on, and Reset destroys everything spawned and starts a fresh
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentGenerator : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance, so other scripts can reach the generator without a
	/// reference.
	/// </summary>
	public static EnvironmentGenerator Instance;

	public getItem ItemGet;

	[Header("Settings")]

	public GameObject HelpPanel;

	/// <summary>
	/// Where record stars appear; they are parented to ParentsObject, so Reset clears them.
	/// </summary>
	public GameObject StarLocation;

	public GameObject ObstaclesLocation;

	public GameObject ComponentsLocation1;
	public GameObject ComponentsLocation2;
	public GameObject BonusRideLocation;

	public GameObject ParentsObject;
	public GameObject DustStrom;

	public float startGap = 20;

	/// <summary>
	/// Distance in metres after which gp.Instance.CheckToUseRideInPlay is called, once per run.
	/// </summary>
	public float DistanceToUseRide = 10;
	/// <summary>
	/// Metres covered between two calls to SpeedUp(AmountSpeedUp).
	/// </summary>
	public float DistanceToSpeedUp = 125;
	public float AmountSpeedUp = 0.2f;
	public float GameSpeed = 30f;
	public float BetweenCreateObs = 40;//between obs(Components)
	public float BetweenCreateComponent = 20;//Between Component
	public float BetweenCreateAtmospheric = 40;//Batween Atm

	public float FactorChanceToCoinCreate = 50f;
	public float FactorChanceToComponentCreate = 50f;
	public float HeightAccordingPlayer = 4f;
	public bool GenerateObs = true;

	private bool useRide;

	//UI
	public Text ShowMeter;

	public Text ShowRecordMeter;
	public Text LeftShowMeter;
	public Text RightShowMeter;
	public Text txtSpeed;
	/// <summary>
	/// Pending distance markers, kept sorted ascending; Move shows the first one once Meters
	/// reaches it and then removes it.
	/// </summary>
	public List<int> MeterToShow;

	/// <summary>
	/// When true, Move keeps one marker queued at the next multiple of BetweenMeter.
	/// </summary>
	public bool RepeatBetween;
	public int BetweenMeter;
	private int repeatIndex;

	[Header("Environment")]
	public GameObject EndScenePoint;

	public List<WorldType> Worlds;
	/// <summary>
	/// Index into Worlds; Generate moves it forward and wraps it to 0 after the last world.
	/// </summary>
	public int CurrentWorldIndex;

	/// <summary>
	/// Speed brackets, read in ascending Speed order by SpeedUp(float).
	/// </summary>
	public CreateObAccordingSpeed[] ObsPerSpeed;

	public DayNightControl DayNight;
	public float MeterToDayNight;
	public MinMax VariationDayNight;
	/// <summary>
	/// Metres left until the next day/night change: MeterToDayNight plus a random variation, drawn
	/// again after each change.
	/// </summary>
	private float MTDN;

	/// <summary>
	/// Distance gone since the last day/night change, compared with MTDN.
	/// </summary>
	private float dtDayNigh;
	/// <summary>
	/// Distance gone since the last speed-up, compared with DistanceToSpeedUp.
	/// </summary>
	private float dts;

	#region Property
	/// <summary>
	/// Random offset stored under the distance, so meter never holds the bare distance; 0 means no
	/// offset has been drawn yet.
	/// </summary>
	private float baseMeters;

	private float meter;

	/// <summary>
	/// Exposes the distance without the hidden offset, so Meters += x reads and stores plain
	/// distance. For example, with baseMeters 4000 and meter 4120, Meters is 120, and setting it to
	/// 130 stores 4130.
	/// </summary>
	public float Meters {
		get {
			return meter - baseMeters;
		}
		set {
			// A new offset between 1000 and 10000 is drawn only while baseMeters is 0, which is
			// why Reset zeroes it before setting Meters to 0.
			if (baseMeters == 0) {
				baseMeters = Random.Range (1000.0f, 10000.0f);
			}
			meter = baseMeters + value;
		}
	}
	#endregion Property

	#region Local TimeCreator
	/// <summary>
	/// GameSpeed as loaded in Awake, restored by Reset.
	/// </summary>
	private float startGameSpeed;

	/// <summary>
	/// Distance since the last ground spawn, compared with bco.
	/// </summary>
	private float lastObs;
	private float lastAtom;
	/// <summary>
	/// Distance counters for bonus rides and gems; they are saved and loaded under the
	/// "createBonus" and "createGem" keys.
	/// </summary>
	private SealedFloat lastBonusRide;
	private SealedFloat lastBonusGem;
	private float lastForghon;
	/// <summary>
	/// Length of the last ground obstacle, taken from ObstaclesControl.Lenght; it widens later gaps
	/// and offsets so spawns fall past its end.
	/// </summary>
	private float lastObsLenght;
	private GameObject lastObsGO;
	#endregion Local TimeCreator

	//Pause
	public bool Pause;
	//Variation
	public MinMax VariationCreateObs;
	public MinMax VariationCreateCompoenent;
	public MinMax VariationCreateAtmosphericObstacles;
	public MinMax VariationCreateAtmosphericObstaclesHeight;

	//record
	private int record;

	/// <summary>
	/// True once the record star for this run has been created; until then, spawn gaps are kept off
	/// the star's spot.
	/// </summary>
	public bool createRecord;

	/// <summary>
	/// The first level piece placed by StartPlay.
	/// </summary>
	public GameObject FirstObject;

	/// <summary>
	/// Gap in metres before the next ground spawn: BetweenCreateObs plus a random variation plus
	/// the last obstacle length.
	/// </summary>
	private float bco;
	private float component;
	private float component2;
	/// <summary>
	/// Gap before the next atmospheric obstacle. It starts at 0, so the first check after startGap
	/// passes at once.
	/// </summary>
	private float atom;
	/// <summary>
	/// Random gaps before the next bonus ride and the next gem, drawn from VariationBonus and
	/// VariationGem.
	/// </summary>
	private float rideBonus;
	private float gemBonus;

	// Use this for initialization
	public void Awake () {
		// Every setting here comes from initGame.Mission, so it must be ready before this Awake
		// runs.
		Worlds = initGame.Mission.Worlds;
		Bosses = initGame.Mission.Bosses;
		MeterToDayNight = initGame.Mission.InitMeterToDayNight;

		DayNight.Set (initGame.Mission.DayTime);

		GameSpeed = initGame.Mission.GameSpeed;
		FactorChanceToCoinCreate = initGame.Mission.CoinChance;

		lastBonusGem = 0;
		lastBonusGem.Load ("createGem");

		Instance = this;
		// Kept so Reset can go back to the starting speed after SpeedUp has raised it.
		startGameSpeed = GameSpeed;
		CurrentWorldIndex = 0;

		// Applies the first world's fog and storm before any piece exists.
		ChangeWorld (CurrentWorldIndex);
	}

	/// <summary>
	/// Starts a run by placing the first piece at the origin and filling the view with pieces.
	/// </summary>
	private void StartPlay () {
		// Bosses are copied because Move removes each boss from the copy as it spawns; the mission
		// list stays whole for the next run.
		BossesCopy = new List <BossGenerate> ();
		BossesCopy.Clear ();
		foreach (BossGenerate item in Bosses) {
			BossesCopy.Add (item);
		}

		GenerateObs = true;

		// Number of pieces this world will have before moving on, drawn from its Range.
		Worlds [CurrentWorldIndex].currentRange = UnityEngine.Random.Range (Worlds [CurrentWorldIndex].Range.From, Worlds [CurrentWorldIndex].Range.To);

		Worlds [CurrentWorldIndex].createpart++;
		// createpart is 0 after Awake or Reset, so a fresh run always begins with the world's
		// StartPrefab.
		if (Worlds [CurrentWorldIndex].createpart == 1) {
			lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].StartPrefab, new Vector3 (0.0f, 0, 0.0f), Worlds [CurrentWorldIndex].StartPrefab.transform.rotation);
		} else
		if (Worlds [CurrentWorldIndex].createpart >= Worlds [CurrentWorldIndex].currentRange) {
			lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].EndPrefab, new Vector3 (0.0f, 0.0f, 0.0f), Worlds [CurrentWorldIndex].EndPrefab.transform.rotation);
		} else {
			int index = UnityEngine.Random.Range (0, Worlds [CurrentWorldIndex].GeneratePrefabs.Length);
			lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].GeneratePrefabs [index], new Vector3 (0.0f, 0.0f, 0.0f), Worlds [CurrentWorldIndex].GeneratePrefabs [index].transform.rotation);
		}

		FirstObject = lastCreateObject;
		lastCreateObject.transform.parent = this.gameObject.transform;
		// The EndPoint's Point marks where the next piece joins; Move and Generate compare it with
		// EndScenePoint.
		lastObjectPoint = lastCreateObject.GetComponent <EndPoint> ().Point;

		rideBonus = Random.Range (VariationBonus.Minimum, VariationBonus.Maximum);
		gemBonus = Random.Range (VariationGem.Minimum, VariationGem.Maximum);

		// Adds pieces after the first until the chain reaches past EndScenePoint.
		Generate ();
	}

	void Start () {
		StartPlay ();
		// GetRecord must run before the gap check below, which uses record.
		GetRecord ();

		bco = BetweenCreateObs +
		Random.Range (VariationCreateObs.Minimum, VariationCreateObs.Maximum);
		// Keeps the first ground spawn off the record star's spot at record - 30. For example,
		// with record 100 the window is 68 to 72, so a bco of 70 becomes 73.
		if (bco >= record - 30 - 2 && bco <= record - 30 + 2) {
			bco = record - 30 + 3;
		}

		MTDN = MeterToDayNight +
		Random.Range (VariationDayNight.Minimum, VariationDayNight.Maximum);

		// Defaults to 1, so help shows until HideHelp stores 0.
		showHelp = PlayerPrefs.GetInt ("showHelp", 1);
	}

	public void GetRecord () {
		switch (gp.Instance.GT) {
		case GameType.Distance:
			record = (int)gp.Instance.Distance;
			break;
		case GameType.GetCoin:
			break;
		case GameType.GetItem:
			break;
		case GameType.Endless:
			History cur = new History ();
			cur.Reload ();
			record = cur.BestMeter;
			createRecord = false;
			break;
		}
	}

	/// <summary>
	/// Stores the gem counter so the next run can carry it on; Move only zeroes it.
	/// </summary>
	public void SaveLastBonusGem () {
		lastBonusGem.Save ("createGem");
	}

	/// <summary>
	/// Puts the generator back in its starting state and begins a new run without reloading the
	/// scene.
	/// </summary>
	public void Reset () {
		// Drops any storm toggle still scheduled by ChangeWorld from the previous run.
		CancelInvoke ("SetStorm");
		CancelInvoke ("DisStorm");
		gp.Instance.FailAnimation.GetComponent <AAAnimation> ().SetNewState (1);
		gp.Instance.SuccessAnimation.GetComponent <AAAnimation> ().SetNewState (1);

		if (ItemGet != null) {
			Destroy (ItemGet.gameObject);
			ItemGet = null;
		}

		MeterToDayNight = initGame.Mission.InitMeterToDayNight;

		DayNight.Set (initGame.Mission.DayTime);
		// Zeroed so that Meters = 0 below draws a fresh offset.
		baseMeters = 0;

		bco = BetweenCreateObs +
		Random.Range (VariationCreateObs.Minimum, VariationCreateObs.Maximum);

		MTDN = MeterToDayNight +
		Random.Range (VariationDayNight.Minimum, VariationDayNight.Maximum);
		GameSpeed = startGameSpeed;
		Meters = 0;
		lastObs = 0;
		lastAtom = 0;
		lastBonusRide = 0;
		lastBonusGem = 0;
		lastBonusGem.Load ("createGem");
		// Bonus counters pick up their saved values rather than starting from 0.
		lastBonusRide.Load ("createBonus");
		dts = 0;
		dtDayNigh = 0;
		useRide = false;
		// The distance marker queued by the last run goes, so the markers count again from 0.
		MeterToShow.Remove (repeatIndex * BetweenMeter);
		repeatIndex = 0;
		CurrentWorldIndex = 0;

		if (DustStrom != null) {
			DustStrom.SetActive (false);
		}

		ChangeWorld (CurrentWorldIndex);

		// Makes the following StartPlay see createpart 1 and place the world's StartPrefab. Other
		// worlds get their createpart reset in Generate when they are entered.
		Worlds [CurrentWorldIndex].createpart = 0;

		int childs = transform.childCount;
		// Children are destroyed from the last index down, removing level pieces, bosses,
		// obstacles, coins, stars, rides and gems.
		for (int index = childs - 1; index >= 0; index--) {
			GameObject.Destroy (transform.GetChild (index).gameObject);
		}

		childs = ObstaclesLocation.transform.childCount;
		for (int index = childs - 1; index >= 0; index--) {
			GameObject.Destroy (ObstaclesLocation.transform.GetChild (index).gameObject);
		}

		childs = ParentsObject.transform.childCount;
		for (int index = childs - 1; index >= 0; index--) {
			GameObject.Destroy (ParentsObject.transform.GetChild (index).gameObject);
		}

		// Run after clearing, so the new first piece is not destroyed with the old ones.
		StartPlay ();
	}

	public void SpeedUp () {
		GameSpeed++;
		txtSpeed.text = GameSpeed.ToString ("G7");
	}

	/// <summary>
	/// Raises the speed and takes coin distance and obstacle gap from the bracket x where
	/// ObsPerSpeed[x].Speed &lt;= GameSpeed &lt; ObsPerSpeed[x + 1].Speed. With speeds 30, 40 and
	/// 50, a GameSpeed of 42 picks entry 1. At or above the last Speed no bracket matches, and the
	/// values stay as they were.
	/// </summary>
	public void SpeedUp (float Amount) {
		GameSpeed += Amount;
		txtSpeed.text = GameSpeed.ToString ("G7");

		for (int x = 0; x < ObsPerSpeed.Length - 1; x++) {
			if (GameSpeed >= ObsPerSpeed [x].Speed && GameSpeed < ObsPerSpeed [x + 1].Speed) {
				DistanceCoinCreate = ObsPerSpeed [x].DistanceCoin;
				BetweenCreateObs = ObsPerSpeed [x].Distance;
				break;
			}
		}
	}

	private int showHelp = 1;

	/// <summary>
	/// Stores 0 under "showHelp" so help is not shown again, then resumes the game paused in
	/// Update.
	/// </summary>
	public void HideHelp () {
		PlayerPrefs.SetInt ("showHelp", 0);
		PlayerPrefs.Save ();
		showHelp = 0;
		HelpPanel.SetActive (false);
		MovementControl.Instance.Continue ();
		Pause = false;
	}

	// Update is called once per frame
	void Update () {
		if (Pause) {
			return;
		}

		// Move runs even after success or fail, so the scene keeps scrolling, but it stops
		// counting distance.
		Move ();

		if ((int)gp.Instance.Success == 100 || (int)gp.Instance.Fail == 100) {
			return;
		}

		// Help appears once, between 4 and 5 metres, and pauses both this generator and
		// MovementControl until HideHelp.
		if (showHelp == 1 && Meters >= 4 && Meters <= 5) {
			Pause = true;
			MovementControl.Instance.Pause ();
			HelpPanel.SetActive (true);
		}

		dts += GameSpeed * Time.deltaTime;
		if (dts >= DistanceToSpeedUp) {
			// Subtracting keeps the overshoot: with 125 per step, a dts of 126 leaves 1 towards
			// the next speed-up.
			dts -= DistanceToSpeedUp;
			SpeedUp (AmountSpeedUp);
		}

		dtDayNigh += GameSpeed * Time.deltaTime;
		if (dtDayNigh >= MTDN) {
			// The remainder is dropped here, unlike dts.
			dtDayNigh = 0;
			// Outside Endless mode, the first change switches the base distance from
			// InitMeterToDayNight to the mission's MeterToDayNight.
			if (gp.Instance.GT != GameType.Endless) {
				MeterToDayNight = initGame.Mission.MeterToDayNight;
			}
			MTDN = MeterToDayNight +
			Random.Range (VariationDayNight.Minimum, VariationDayNight.Maximum);
			DayNight.Change ();
		}
	}

	/// <summary>
	/// Each frame, Move extends and scrolls the level, advances all distance counters, then runs
	/// each spawn rule in turn.
	/// </summary>
	private void Move () {
		//If the last child is visible
		//the Generate new child
		if (lastObjectPoint.transform.position.x <= EndScenePoint.transform.position.x) {
			// Checked before moving, so the chain is topped up as soon as its end point has
			// scrolled to EndScenePoint.
			Generate ();
		}

		// Every child scrolls left at GameSpeed, including level pieces and the boss, which is
		// also a child.
		for (int i = 0; i < this.gameObject.transform.childCount; i++) {
			//move the visible child
			this.gameObject.transform.GetChild (i).Translate (Vector3.right * -1.0f * GameSpeed * Time.deltaTime);
		}

		if ((int)gp.Instance.Success == 100 || (int)gp.Instance.Fail == 100) {
			return;
		}

		Meters += GameSpeed * Time.deltaTime;
		lastObs += GameSpeed * Time.deltaTime;
		lastForghon += GameSpeed * Time.deltaTime;
		// When the world has no atmospheric chance, the counter stays at 0 so it builds no
		// backlog.
		if (Worlds [CurrentWorldIndex].ChanceAtmosphericObstacle > 0) {
			lastAtom += GameSpeed * Time.deltaTime;
		} else {
			lastAtom = 0;
		}
		lastBonusRide += GameSpeed * Time.deltaTime;
		lastBonusGem += GameSpeed * Time.deltaTime;

		if (!useRide && DistanceToUseRide <= Meters) {
			useRide = true;
			gp.Instance.CheckToUseRideInPlay ();
		}

		// repeatIndex starts at 0, so the first frame already queues BetweenMeter. With 500,
		// marker 500 is queued at once, 1000 at 500 m, and so on.
		if (RepeatBetween && Meters >= (repeatIndex * (BetweenMeter))) {
			repeatIndex++;
			MeterToShow.Add (repeatIndex * (BetweenMeter));
			MeterToShow.Sort ();
		}

		// At most one marker is shown per frame.
		if (MeterToShow.Count > 0 && MeterToShow [0] <= Meters) {
			ShowMeterUI (MeterToShow [0]);
			MeterToShow.RemoveAt (0);
		}

		if (ShowMeter != null) {
			ShowMeter.text = Meters.ToString ("###,##0");
		}

		if (gp.Instance.GT == GameType.Endless || gp.Instance.GT == GameType.Distance) {
			if (Meters <= record) {
				// Shows the metres left to the record. When the rounded difference reaches 0 (for
				// example Meters 99.6 against 100), it shows "-" instead, and Distance mode counts
				// as success.
				ShowRecordMeter.text = (record - (int)System.Math.Round (Meters, 0)).ToString ("###,##0");
				if (Meters >= record || record - (int)System.Math.Round (Meters, 0) == 0) {
					ShowRecordMeter.text = "-";
					if (gp.Instance.GT != GameType.Endless) {
						gp.Instance.Success = 100;
					}
				}
			}

			// Same countdown for gp.Instance.NextMeter; at zero, the next-record indicator is
			// hidden.
			if (Meters <= gp.Instance.NextMeter) {
				txtNextRecord.text = (gp.Instance.NextMeter - (int)System.Math.Round (Meters, 0)).ToString ("###,##0");
				if (Meters >= gp.Instance.NextMeter || gp.Instance.NextMeter - (int)System.Math.Round (Meters, 0) == 0) {
					txtNextRecord.text = "-";
					NextRecord.SetActive (false);
				}
			}
		}

		// Sorted each frame so index 0 is always the nearest boss by Meter.
		BossesCopy.Sort (
			delegate (BossGenerate x, BossGenerate y) {
			return x.Meter.CompareTo (y.Meter);
		}
		);

		// A boss spawns once Meters passes its Meter. Its keys become random metre offsets from
		// the boss start, and ground obstacles stop until SetActiveCreate.
		if (BossesCopy.Count > 0 && BossesCopy [0].Meter <= Meters) {
			Boss = Instantiate (BossesCopy [0].Boss, BossLocation.transform.position, BossesCopy [0].Boss.transform.rotation);
			BossShooter = Boss.GetComponent <BossShooterDozd> ();
			BossShooter.Item = initGame.Mission.ItemPrefab;

			foreach (keyGen item in BossesCopy [0].Keys) {
				BossShooter.Keys.Add (UnityEngine.Random.Range (item.FromMeter, item.ToMeter));
			}

			Boss.gameObject.transform.parent = this.gameObject.transform;
			startBoss = Meters;
			meterToDieBoss = BossesCopy [0].MeterToDie;
			BossesCopy.RemoveAt (0);
			GenerateObs = false;
		}

		if (Boss != null) {
			// After MeterToDie metres from its start, the boss gets Action 1 on its Animator.
			// Otherwise its keys fire in list order, with only the first checked each frame.
			if (startBoss + meterToDieBoss <= Meters) {
				Boss.GetComponent <Animator> ().SetInteger ("Action", 1);
				BossShooter = null;
			} else if (BossShooter.Keys.Count > 0 && Meters >= startBoss + BossShooter.Keys [0]) {
				BossShooter.Keys.RemoveAt (0);
				BossShooter.createKey = true;
			}
		}

		switch (gp.Instance.GT) {
		case GameType.Distance:
			// The star is created on the frame that reaches or passes that metre, however far a
			// frame goes; the gap adjustments below keep obstacles away from it.
			if (!createRecord && (int)System.Math.Round (Meters, 0) >= record - 30 && (int)System.Math.Round (Meters - GameSpeed * Time.deltaTime, 0) <= record - 30) {
				GameObject Star = Instantiate (StarForDistance, StarLocation.transform.position, new Quaternion ());
				Star.transform.parent = ParentsObject.transform;
				createRecord = true;
			}
			break;
		case GameType.Endless:
			if (!createRecord && (int)System.Math.Round (Meters, 0) >= record - 30 && (int)System.Math.Round (Meters - GameSpeed * Time.deltaTime, 0) <= record - 30) {
				GameObject RecordStar = Instantiate (StarForRecord, StarLocation.transform.position, new Quaternion ());
				RecordStar.transform.parent = ParentsObject.transform;
				createRecord = true;
			}
			break;
		}

		//Create In Ground
		if (lastObs >= bco && Meters >= startGap && GenerateObs) {
			lastObs = lastObs - bco;
			bco = BetweenCreateObs +
			Random.Range (VariationCreateObs.Minimum, VariationCreateObs.Maximum);
			// Pushes the next spawn off the star spot. With record 500, Meters 430 and a bco of
			// 40, the spawn would land at 470, inside 468 to 472, so bco becomes 43.
			if (!createRecord && bco + Meters >= record - 30 - 2 && bco + Meters <= record - 30 + 2) {
				bco = record - 30 + 3 - Meters;
			}

			//Create Obstacles
			if (Worlds [CurrentWorldIndex].Obstacles.Length > 0) {
				lastObsGO = Instantiate (
					Worlds [CurrentWorldIndex].Obstacles [UnityEngine.Random.Range (0, Worlds [CurrentWorldIndex].Obstacles.Length)],
					ObstaclesLocation.transform.position, new Quaternion ()
				);
				lastObsGO.transform.parent = ObstaclesLocation.transform;
				ObstaclesControl obc = lastObsGO.GetComponent <ObstaclesControl> ();
				if (obc != null) {
					lastObsLenght = obc.Lenght;
				} else {
					lastObsLenght = 0;
				}
				// The test places the obstacle's end 30 m ahead. If that end lands in the star
				// window, the obstacle shifts right by its length plus 3 and the gap grows to
				// match.
				if (!createRecord && 30f + Meters + lastObsLenght >= record - 30 - 2 && 30f + Meters + lastObsLenght <= record - 30 + 2) {
					Debug.Log ("With Lengh");
					lastObsGO.transform.Translate (lastObsGO.transform.right * (lastObsLenght + 3));
					bco += (lastObsLenght + 3);
				}
			}
			// The next gap is measured from the obstacle's end. When the world has no obstacles,
			// the previous length is still added.
			bco += lastObsLenght;

			if (FactorChanceToCoinCreate > 0) {
				// The int overload gives 1 to 99, so a factor of 50 passes on 50 of 99 values.
				float chance = UnityEngine.Random.Range (1, 100);
				if (chance <= FactorChanceToCoinCreate) {
					// Coins are placed past the obstacle's length. Their height is at most
					// HeightAccordingPlayer on foot, or the current ride's entry in
					// HeightAccordingRide.
					distanceCoin = Random.Range (DistanceCoinCreate.Minimum, DistanceCoinCreate.Maximum) + lastObsLenght;
					//Create
					int coinIndex = Random.Range (0, Coins.Length);
					float point = 0;
					if (MovementControl.Instance.rideIndex == -1) {
						point = Random.Range (0, HeightAccordingPlayer);
					} else {
						point = Random.Range (0, HeightAccordingRide [MovementControl.Instance.rideIndex]);
					}
					GameObject newcoin = Instantiate (
						Coins [coinIndex],
						new Vector3 (ObstaclesLocation.transform.position.x + distanceCoin, Coins [coinIndex].transform.position.y + point, Coins [coinIndex].transform.position.z),
						new Quaternion ()
					);
					newcoin.transform.parent = ParentsObject.transform;
				}
			}
		}

		//Create Atmospheric Obstacles
		if (GenerateObs == true && lastAtom >= atom && Worlds [CurrentWorldIndex].ChanceAtmosphericObstacle > 0 && Meters >= startGap) {
			lastAtom = lastAtom - atom;
			// The next gap also includes the last obstacle length.
			atom = BetweenCreateAtmospheric +
			Random.Range (VariationCreateAtmosphericObstacles.Minimum, VariationCreateAtmosphericObstacles.Maximum) +
			lastObsLenght;

			float chance = UnityEngine.Random.Range (1, 100);
			if (chance <= Worlds [CurrentWorldIndex].ChanceAtmosphericObstacle) {
				//create atmospheric obstacles
				float atmObstacleHeight = UnityEngine.Random.Range (
					                          VariationCreateAtmosphericObstaclesHeight.Minimum,
					                          VariationCreateAtmosphericObstaclesHeight.Maximum);

				// Placed 30 m ahead of ObstaclesLocation at a random height from
				// VariationCreateAtmosphericObstaclesHeight.
				GameObject atmosphericObstacle = Instantiate (Worlds [CurrentWorldIndex].AtmosphericObstacle,
					                  new Vector3 (ObstaclesLocation.transform.position.x + 30, atmObstacleHeight, Worlds [CurrentWorldIndex].AtmosphericObstacle.transform.position.z),
					                  Worlds [CurrentWorldIndex].AtmosphericObstacle.transform.rotation);

				atmosphericObstacle.transform.parent = ParentsObject.transform;
				GameObject alarm = Instantiate (AtomAlarm, new Vector3 (AtomAlarm.transform.position.x, AtomAlarm.transform.position.y, AtomAlarm.transform.position.z), AtomAlarm.transform.rotation);
				Image alarmImage = alarm.GetComponentInChildren <Image> ();
				// Moves the alarm image to the obstacle's height on screen so the warning lines up
				// with it.
				Vector3 obstacleOnScreen = cam.WorldToScreenPoint (atmosphericObstacle.transform.position);
				alarmImage.GetComponent<RectTransform> ().position = new Vector3 (alarmImage.GetComponent<RectTransform> ().position.x, obstacleOnScreen.y, alarmImage.transform.localPosition.z);
			}
		}

		//Create Obs
		if (GenerateObs == false && lastObs >= bco) {
			lastObs = lastObs - bco;
			bco = BetweenCreateObs +
			Random.Range (VariationCreateObs.Minimum, VariationCreateObs.Maximum);
			// In boss mode the gap is pushed off the same window around record - 30 as above.
			if (!createRecord && bco + Meters >= record - 30 - 2 && bco + Meters <= record - 30 + 2) {
				bco = record - 30 + 3 - Meters;
			}
			//Create coin :)
			if (FactorChanceToCoinCreate > 0) {
				float chance = UnityEngine.Random.Range (1, 100);
				if (chance <= FactorChanceToCoinCreate) {
					distanceCoin = Random.Range (DistanceCoinCreate.Minimum, DistanceCoinCreate.Maximum);
					//Create
					int coinIndex = Random.Range (0, Coins.Length);
					float point = 0;
					if (MovementControl.Instance.rideIndex == -1) {
						point = Random.Range (0, HeightAccordingPlayer);
					} else {
						point = Random.Range (0, HeightAccordingRide [MovementControl.Instance.rideIndex]);
					}
					GameObject newcoin = Instantiate (
						Coins [coinIndex],
						new Vector3 (ObstaclesLocation.transform.position.x + distanceCoin, Coins [coinIndex].transform.position.y + point, Coins [coinIndex].transform.position.z),
						new Quaternion ()
					);
					newcoin.transform.parent = ParentsObject.transform;
				}
			}
		}

		//Create BonusRide
		if (GenerateBonusRide && ChanceToBonus > 0 && lastBonusRide >= rideBonus) {
			// The zeroed counter is saved at once under "createBonus".
			lastBonusRide = 0;
			lastBonusRide.Save ("createBonus");
			rideBonus = UnityEngine.Random.Range (VariationBonus.Minimum, VariationBonus.Maximum);

			float chance = UnityEngine.Random.Range (1, 100);
			if (chance <= ChanceToBonus) {
				int index = Random.Range (0, IndexOfRides.Length);
				float height = 0;

				// When BonusRideLocation lies within the last obstacle's span (plus 1 m each
				// side), the ride shifts right by the obstacle length plus 2.
				if (lastObsGO != null) {
					if (BonusRideLocation.transform.position.x > lastObsGO.transform.position.x - 1) {
						if (BonusRideLocation.transform.position.x < lastObsGO.transform.position.x + lastObsLenght + 1) {
							height = lastObsLenght + 2;
						}
					}
				}

				GameObject ride = Instantiate (
					BonusRide,
					BonusRideLocation.transform.position + new Vector3 (height, UnityEngine.Random.Range (1, 3) + 0.5f, 0), BonusRide.transform.rotation
				);
				ride.GetComponent<setRide> ().IndexOfRide = IndexOfRides [index];
				ride.transform.parent = ParentsObject.transform;
			}
		}

		//Create BonusGems
		if (GenerateGem && ChanceToGem > 0 && lastBonusGem >= gemBonus) {
			// Zeroed but not saved here; SaveLastBonusGem writes it.
			lastBonusGem = 0;
			gemBonus = UnityEngine.Random.Range (VariationGem.Minimum, VariationGem.Maximum);
			float chance = UnityEngine.Random.Range (1, 100);
			if (chance <= ChanceToGem) {
				float height = 0;

				if (MovementControl.Instance.rideIndex == -1) {
					// Float overload, so the gem height lies between 1 and the player's or ride's
					// height limit.
					height = UnityEngine.Random.Range (1, HeightAccordingPlayer);
				} else {
					height = UnityEngine.Random.Range (1, HeightAccordingRide [MovementControl.Instance.rideIndex]);
				}

				float heightObs = 0;
				// Shifted right past the last obstacle, using the same span test as bonus rides.
				if (lastObsGO != null) {
					if (BonusRideLocation.transform.position.x > lastObsGO.transform.position.x - 1) {
						if (BonusRideLocation.transform.position.x < lastObsGO.transform.position.x + lastObsLenght + 1) {
							heightObs = lastObsLenght + 2;
						}
					}
				}

				GameObject gem = Instantiate (
					BonusGem,
					BonusRideLocation.transform.position + new Vector3 (heightObs, height + 0.5f, 0),
					BonusGem.transform.rotation
				);
				gem.transform.parent = ParentsObject.transform;
			}
		}
	}
	public float MeterToEnableForghon = 200f;

	/// <summary>
	/// Turns bonus rides on and restores the saved counter so spacing carries over between runs.
	/// </summary>
	public void SetGenerateBonusRide () {
		GenerateBonusRide = true;
		lastBonusRide.Load ("createBonus");
	}

	/// <summary>
	/// Called after a boss to resume ground spawns. The counters start from 0, so the next spawn
	/// comes a full gap later.
	/// </summary>
	public void SetActiveCreate () {
		lastObs = 0;
		lastAtom = 0;
		GenerateObs = true;
		// In GetItem mode, ending the last boss with none left and the item not taken sets Fail to
		// 100 and calls Success on the movement control.
		if (BossesCopy.Count <= 0 && gp.Instance.GT == GameType.GetItem && gp.Instance.Success != 100) {
			gp.Instance.Fail = 100f;
			MovementControl.Instance.Success ();
		}
	}

	/// <summary>
	/// Destroys only the ground obstacles under ObstaclesLocation.
	/// </summary>
	public void ClearObs () {
		foreach (Transform item in ObstaclesLocation.transform) {
			Destroy (item.gameObject);
		}
	}

	[Header ("Bonus")]
	public bool GenerateBonusRide;
	public int [] IndexOfRides;
	public GameObject BonusRide;
	public MinMax VariationBonus;
	public float ChanceToBonus = 50;
	private float meterForghon;

	[Header ("Gem")]
	public bool GenerateGem;
	public GameObject BonusGem;
	public MinMax VariationGem;

	public GameObject [] Coins;

	public MinMax DistanceCoinCreate;

	public MinMax DistanceComponentsCreate;

	public float [] HeightAccordingRide;

	public float distanceCoin;
	public float ChanceToGem = 50;

	public Camera cam;
	public GameObject AtomAlarm;

	private GameObject lastCreateObject;
	private GameObject lastObjectPoint;

	// Generate new child before that
	public void Generate () {
		do {
			//Ended
			if (Worlds [CurrentWorldIndex].createpart >= Worlds [CurrentWorldIndex].currentRange) {
				// Wraps to 0 after the last world, so worlds cycle forever.
				CurrentWorldIndex++;
				if (CurrentWorldIndex >= Worlds.Count) {
					CurrentWorldIndex = 0;
				}
				ChangeWorld (CurrentWorldIndex);
				Worlds [CurrentWorldIndex].currentRange = UnityEngine.Random.Range (Worlds [CurrentWorldIndex].Range.From, Worlds [CurrentWorldIndex].Range.To);
				Worlds [CurrentWorldIndex].createpart = 0;
			}

			Worlds [CurrentWorldIndex].createpart++;

			//Create Start Environment
			if (Worlds [CurrentWorldIndex].createpart == 1) {
				lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].StartPrefab, new Vector3 (lastObjectPoint.transform.position.x, 0, 0.0f), Worlds [CurrentWorldIndex].StartPrefab.transform.rotation);
			} else

			//Create End Environment
			if (Worlds [CurrentWorldIndex].createpart >= Worlds [CurrentWorldIndex].currentRange) {
				if (Worlds [CurrentWorldIndex].EndPrefab != null) {
					lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].EndPrefab, new Vector3 (lastObjectPoint.transform.position.x, 0.0f, 0.0f), Worlds [CurrentWorldIndex].EndPrefab.transform.rotation);
				} else {
					// With no EndPrefab, continue goes straight to the loop test with the old end
					// point. While that point is still behind the scene end, the next pass
					// switches world.
					continue;
				}
				//Create Environment
			} else
			if (Worlds [CurrentWorldIndex].GeneratePrefabs.Length > 0) {
				int index = Random.Range (0, Worlds [CurrentWorldIndex].GeneratePrefabs.Length);
				// A middle piece is picked at random from the world's GeneratePrefabs.
				lastCreateObject = Instantiate (Worlds [CurrentWorldIndex].GeneratePrefabs [index], new Vector3 (lastObjectPoint.transform.position.x, 0.0f, 0.0f), Worlds [CurrentWorldIndex].GeneratePrefabs [index].transform.rotation);
			}
			lastCreateObject.transform.parent = this.gameObject.transform;
			// Every placed prefab needs an EndPoint component; its Point becomes the joint for the
			// next piece and for the loop test.
			lastObjectPoint = lastCreateObject.GetComponent <EndPoint> ().Point;
		} while (lastObjectPoint.transform.position.x <= EndScenePoint.transform.position.x);
	}

	#region UIMethod

	/// <summary>
	/// Writes the same value to both markers and sets their Animators' "show" flag.
	/// </summary>
	public void ShowMeterUI (int Meter) {
		LeftShowMeter.text = Meter.ToString ();
		RightShowMeter.text = Meter.ToString ();
		LeftShowMeter.GetComponent <Animator> ().SetBool ("show", true);
		RightShowMeter.GetComponent <Animator> ().SetBool ("show", true);
	}

	#endregion UIMethod

	#region Boss
	[Header ("Boss")]
	private GameObject Boss;
	private BossShooterDozd BossShooter;
	public GameObject BossLocation;
	public List<BossGenerate> Bosses;

	/// <summary>
	/// The run's own list of bosses still to come, filled by StartPlay and consumed by Move.
	/// </summary>
	private List<BossGenerate> BossesCopy;

	/// <summary>
	/// Meters when the current boss spawned; its keys and MeterToDie count from here.
	/// </summary>
	private float startBoss;
	private float meterToDieBoss;
	#endregion Boss
	#region RecordSetting
	[Header ("Record Settings")]
	public GameObject StarForDistance;
	public GameObject StarForRecord;
	public GameObject NextRecord;
	public Text txtNextRecord;
	#endregion RecordSetting

	#region ChangeWorldFunction
	/// <summary>
	/// Applies the world's fog, then schedules the storm to turn on or off after delayStartStorm.
	/// Reset cancels these pending calls.
	/// </summary>
	public void ChangeWorld (int current) {
		DayNight.SetFog (
			Worlds [current].DayFog, Worlds [current].NightFog, Worlds [current].StartFog, Worlds [current].EndFog, 10
		);
		if (Worlds [current].Storm) {
			Invoke ("SetStorm", Worlds [current].delayStartStorm);
			if (DustStrom != null) {
				// Any earlier storm object is destroyed before the new world's storm is made.
				Destroy (DustStrom);
			}
			DustStrom = Instantiate (Worlds [current].DustStorm, Worlds [current].DustStorm.transform.position, Worlds [current].DustStorm.transform.rotation);
		} else {
			Invoke ("DisStorm", Worlds [current].delayStartStorm);
		}
	}

	/// <summary>
	/// Invoked by ChangeWorld; both storm toggles do nothing when DustStrom is unset.
	/// </summary>
	public void SetStorm () {
		if (DustStrom != null) {
			DustStrom.SetActive (true);
		}
	}

	public void DisStorm () {
		if (DustStrom != null) {
			DustStrom.SetActive (false);
		}
	}
	#endregion ChangeWorldFunction
}
