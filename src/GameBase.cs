/*
 * Runs the shared part of a horse race scene. Awake publishes the component as the static
 * Instance, then Init takes the GameModel singleton, and Setup sets the lane distance and clears
 * the finish results. The GenHorses coroutine builds one HorseBase per entry in
 * gameModel.listHorse and must finish before SetHorseIntoGate and CalculateHorseSpeeds, which work
 * on the horses list it fills. During the race, the lookup methods find horses by rank, number, id
 * or lane, OnGoal records finishers, and Pause and Continue stop and resume horses, sound and
 * weather together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SoundSystem;
using UnityEngine;

public class GameBase : MonoBehaviour {

	public static GameBase Instance;
	protected List<HorseBase> horses = new List<HorseBase>();
    List<int> results = new List<int>();
	private float volume;
  
    /// <summary>
    /// Starts true; OnGoal sets it when the first horse finishes.
    /// </summary>
    bool needReplay = true;

    public List<int> Results
    {
        get { return results; }
    }

	public List<HorseBase> Horses
	{
		get{ return horses; }
	}

	protected GameModel gameModel;

	public static Action<bool> onGamePause = null;
	
	
	/// ゲームの初期化処理
	private void Awake()
    {
        Instance = this;
		
		// Init runs before Setup, and only the base Init sets gameModel, so an override that skips
		// base.Init leaves it null.
		Init();
		
		Setup();
	}

	/// 初期化
	protected virtual void Init()
    {
		
		gameModel = GameModel.Instance;
		
	}
	
	/// <summary>
	/// ウマの生成
	/// </summary>
	/// <returns></returns>
	protected IEnumerator GenHorses()
	{
		// Waits for the end of the frame before creating horses and waits another 0.1 s after the
		// loop, so a caller yielding on this coroutine resumes only after both delays.
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < gameModel.listHorse.Count; i++) {
            HorseBase horse = new HorseBase(this, gameModel.listHorse[i]);
            GameObject obj = Instantiate(ResourcesManager.Load(horse.RandomPrefab())) as GameObject;
            horse.SetObject(obj.GetComponent<HorseObject>());
            // The starting frame comes from the horse's gate number and the field size through
            // Utils.GetFrameNo.
            horse.SetFrame(Utils.GetFrameNo(gameModel.listHorse[i].gate_no, gameModel.listHorse.Count));
            horses.Add(horse);
		}

		yield return new WaitForSeconds(0.1f);	//生成後の初期化に必要な時間
	}

	/// <summary>
	/// レース開始前に馬を配置する
	/// </summary>
	protected void SetHorseIntoGate () {
		for (int i = 0; i < horses.Count; i++) {
		    horses[i].InitPosStart();
		    horses[i].ChangeAnimation(HorseAnimationState.idle);
		}
	}
	
	protected void CalculateHorseSpeeds()
	{
		int horseCount = gameModel.listHorse.Count;
		for (int i = 0; i < horseCount; i++) {
						
			// Matches each listHorse entry to its horse by gate number and uses listRaceData at
			// the same index i, so both model lists must share one order. Entries without a
			// spawned horse are skipped.
			HorseBase horse = horses.Find(obj=>obj.horseNumber == gameModel.listHorse[i].gate_no);
			if(horse!=null){
				horse.CalculateSpeeds(gameModel.listRaceData[i]);
			}
		}
	}

    public void ShowHorseHeadPoint(bool show)
    {
        foreach (HorseBase horse in horses)
        {
            // When hiding, every horse gets false regardless of owner.
            if (show == false)
            {
                horse.ShowHeadPoint(false, Color.white);
                continue;
            }

            // For other players' horses, boss horses show in red and friends in teal, while named
            // non-friends and all others stay hidden. The player's own horse shows in blue only
            // when its user_id is positive. Colours are given on a 0–255 scale and divided by 255;
            // for example, (70, 70, 255, 255) becomes about (0.27, 0.27, 1, 1).
            if (horse.horseData.user_id != gameModel.horsePlayer.user_id)
            {
                if (horse.horseData.boss == 1)
                {
                    horse.ShowHeadPoint(true, Color.red);
                }
                else if (!string.IsNullOrEmpty(horse.horseData.user_name) && !horse.horseData.is_friend)
                {
                    horse.ShowHeadPoint(false, new Color(66, 37, 15, 255) / 255);
                }
                else if (horse.horseData.is_friend)
                {
                    horse.ShowHeadPoint(true, new Color(7, 123, 124, 255) / 255); 
                }
                else
                {
                    horse.ShowHeadPoint(false, Color.white);
                }
            }
            else if (horse.horseData.user_id > 0)
            {
                horse.ShowHeadPoint(true, new Color(70, 70, 255, 255) / 255);
            }
        }
    }
	
	private void SetHorsePause(bool pause)
	{
		foreach (HorseBase horse in horses) {
			horse.Pause(pause);
		}
	}
	
	public void Pause()
	{
		// Continue restores the volume stored by the latest Pause.
		volume = SoundManager.Instance.getMasterVolume();
		SoundManager.Instance.setMasterVolume(0);
		GameManager.isPausing = true;
		SetHorsePause(true);
		WeatherManager.Instance.Enable(false);
        if (onGamePause != null)
        {
            // Listeners receive the new pause state: true here and false in Continue.
            onGamePause(GameManager.isPausing);
        }
	}
	
	public void Continue()
	{
		SoundManager.Instance.setMasterVolume(volume);
		GameManager.isPausing = false;
		SetHorsePause(false);
		WeatherManager.Instance.Enable(true);
        if (onGamePause != null)
        {
            onGamePause(GameManager.isPausing);
        }
	}

	public HorseBase GetHorseByGoalRank(int rank){
		return horses.Find(obj=>obj.horseData.goal_rank == rank);
	}
	
	public HorseBase GetHorseByRank(int rank){
		return horses.Find(obj => obj.currentRanking == rank);
	}

		
	public HorseBase GetCenterHorse(){
		// Uses list order, not race rank: 5 horses give index 2 and 4 give index 1. With no
		// horses, (0 - 1) / 2 truncates to 0, which fails the upper-bound check and returns null.
		int centerIdx = (horses.Count - 1) / 2;
		if (centerIdx < 0 || centerIdx >= horses.Count) {
			return null;
		}
		return horses[centerIdx];
	}
	
	public HorseBase GetFirseHorse(){
		if(horses.Count == 0){
			return null;
		}
		return horses.Find(obj => obj.currentRanking == 1);
	}
	
	public HorseBase GetLastHorse(){
		if(horses.Count == 0){
			return null;
		}
		// The last horse is the one whose currentRanking equals the field size; the result is null
		// if no horse has that rank.
		return horses.Find(obj => obj.currentRanking == horses.Count);
	}
	
	public List<HorseBase> GetHorsesByLine(float horseLine)
	{
		return horses.FindAll (obj => Mathf.Abs(obj.horseLine - horseLine) < 0.5f);
	}

    public List<HorseBase> GetHorsesByTargetLine(float horseLine)
    {
        // Returns only horses at horseLine or up to half a lane below it; for 3, that is lines in
        // (2.5, 3].
        return horses.FindAll(obj => horseLine - obj.horseLine < 0.5f && horseLine - obj.horseLine >= 0);
    }

    public List<HorseBase> GetHorsesByLeftLine(float horseLine)
    {
        // The target range widened by a quarter lane above; for 3, that is lines in (2.5, 3.25).
        return horses.FindAll(obj => (horseLine - obj.horseLine < 0.5f && horseLine - obj.horseLine >= 0) || Mathf.Abs(obj.horseLine - horseLine) < 0.25f);
    }

    public List<HorseBase> GetHorsesByRightLine(float horseLine)
    {
        // Returns only horses just above horseLine; for 3, that is lines in (3, 3.25].
        return horses.FindAll(obj =>  obj.horseLine - horseLine <= 0.25f && obj.horseLine - horseLine > 0);
    }

	public List<HorseBase> HasHorsesMovingOverLine(float horseLine)
	{
		// Returns only horses flagged as moving to the right line, within half a lane inclusive.
		return horses.FindAll(obj => obj.isMoveToRightLine && Mathf.Abs(obj.horseLine - horseLine) <= 0.5f);

	}
	
	public HorseBase GetHorseByNumber(int number)
	{
		return horses.Find(obj=>obj.horseNumber == number);
	}

	public HorseBase GetHorseById(int number)
	{
		return horses.Find(obj=>obj.horseId == number);
	}

	public float TimeDigest
	{
		// Scales GameManager.totalTime by the share of raceDistance before the final 400 units;
		// for example, 1800 gives 1400 / 1800 ≈ 0.78 of the total.
		get { return (DataManager.raceDistance-400f) / (float)DataManager.raceDistance * GameManager.totalTime ;}
	}

    public bool NeedReplay
    {
        get { return needReplay; }
    }

    public void OnGoal(HorseBase horse)
    {
        // Finish order is kept as horse numbers in arrival order.
        results.Add(horse.horseNumber);
        if (results.Count == 1)
        {
            // Decided only for the first finisher. A lead of more than 2 units in
            // horseMovingDistance over the horse ranked second turns the replay off (for example,
            // 1800.0 against 1797.5); otherwise the replay stays on.
            HorseBase secondHorse = GetHorseByRank(2);
            if (horse.horseMovingDistance - secondHorse.horseMovingDistance > 2)
            {
                needReplay = false;
            }
            else
            {
                needReplay = true;
            }
        }
    }

    private void Start()
    {

	}
	
	private void Update()
    {
	
	}
	
	/// Race common setting
	private void Setup()
    {
        GameManager.LineDistance = Define.HORSE_DISTANCE;
        // Replaces the list, so a list obtained from Results before Setup is no longer the one
        // OnGoal fills.
        results = new List<int>();
		
	}
}
