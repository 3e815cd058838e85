/*
 * Animates a retiring horse and an accompanying staff model through a timed sequence. StartWalk
 * sets the walk state. Update then moves the object along its negative right axis each frame and
 * advances walk, release, start_run and run as countdowns expire. The horse Animation comes from
 * the base class model and the staff Animation from a ModelLoader read in Awake, and clips are
 * looked up by the state names. In the release step the staff's transform is detached, so it stays
 * behind while the horse speeds up.
 */
using UnityEngine;

public class HorseRetire : HorseJockey
{
    public enum HorseRetireState
    {
        none,
        idle,
        walk,
        release,
        start_run,
        run
    }

    [SerializeField]
    private ModelLoader playerModelLoader;

    /// <summary>
    /// Starts as none, so Update does nothing until StartWalk sets a state.
    /// </summary>
    private HorseRetireState retireState;

    /// <summary>
    /// timeAnimation counts down the seconds left in the current state; speed is the movement in
    /// world units per second.
    /// </summary>
    float timeAnimation;
    float speed;

    ModelHorse modelPlayer;


    Animation aniHorse
    {
        get
        {
            return modelHorse.HorseAnimation;
        }
    }

    Animation staff
    {
        get
        {
            return modelPlayer.HorseAnimation;
        }
    }

    Renderer canvas_cottong
    {
        get
        {
            return modelHorse.GetMask(0).Mesh;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (playerModelLoader != null)
        {
            modelPlayer = playerModelLoader.Get<ModelHorse>();
        }
    }

    public override void OnStart()
    {
        base.OnStart();

        if (DataManager.selectedHorse != null)
            UpdateSkin(DataManager.selectedHorse);

        // Halves the walk playback rate for both models; StartWalk later overwrites it with its
        // own speed.
        aniHorse[HorseRetireState.walk.ToString()].speed = 0.5f;
        staff[HorseRetireState.walk.ToString()].speed = 0.5f;
    }

    void Update()
    {
        if (retireState == HorseRetireState.none)
            return;

        //モデルを進める。
        transform.Translate(-transform.right * Time.deltaTime * speed, Space.World);

        //ステートに合わせて個別で処理を行う。
        timeAnimation -= Time.deltaTime;
        // Timeline: walk lasts 0.533 × frequency seconds and then stops movement, release runs 0.4
        // s, start_run runs 0.917 s and then sets speed to 4.5, and run keeps looping with no
        // exit. For example, with frequency 3 the horse walks for 1.599 s before release begins.
        switch (retireState)
        {
            case HorseRetireState.walk:
                {
                    //時間が経過したら、リリースに移行させる。
                    if (timeAnimation <= 0)
                    {
                        timeAnimation = 0.4f;
                        speed = 0;
                        retireState = HorseRetireState.release;
                    }
                    break;
                }
            case HorseRetireState.release:
                {
                    // Starts the release clip once and plays it at 0.7 speed; the later checks
                    // only restart it if it has stopped.
                    if (!aniHorse.IsPlaying(retireState.ToString()))
                    {
                        aniHorse.Play(retireState.ToString());
                        aniHorse[retireState.ToString()].speed = 0.7f;
                    }
                    if (timeAnimation <= 0)
                    {
                        timeAnimation = 0.917f;
                        retireState = HorseRetireState.start_run;
                        //スタッフを離す。
                        staff.transform.parent = null;

                    }
                    break;
                }
            case HorseRetireState.start_run:
                {
                    if (!aniHorse.IsPlaying(retireState.ToString()))
                        aniHorse.Play(retireState.ToString());

                    if (!staff.IsPlaying(retireState.ToString()))
                        staff.Play(retireState.ToString());

                    if (timeAnimation <= 0)
                    {
                        speed = 4.5f;
                        timeAnimation = 5f;
                        retireState = HorseRetireState.run;
                    }
                    break;
                }
            case HorseRetireState.run:
                {
                    if (!aniHorse.IsPlaying(retireState.ToString()))
                        aniHorse.Play(retireState.ToString());
                    break;
                }
        }
    }

    /// <summary>
    /// モデルをスタート位置から歩行させる。
    /// </summary>
    public void StartWalk(int frequency, float _speed)
    {
        retireState = HorseRetireState.walk;
        // One walk cycle is treated as 0.533 s, so frequency 2 gives 1.066 s of walking. _speed
        // serves both as the clip playback rate and as the movement speed.
        timeAnimation = 0.533f * frequency;
        if (aniHorse != null && aniHorse[retireState.ToString()] != null)
        {
            aniHorse.Play(retireState.ToString());
            aniHorse[retireState.ToString()].speed = _speed;
        }

        if (staff != null && staff[retireState.ToString()] != null)
        {
            staff.Play(retireState.ToString());
            staff[retireState.ToString()].speed = _speed;
        }
        speed = _speed;
    }

    public void ChangeAnimation(HorseRetireState stt)
    {
        if (aniHorse != null && aniHorse[stt.ToString()] != null)
            aniHorse.Play(stt.ToString());
        if (staff != null && staff[stt.ToString()] != null)
            staff.Play(stt.ToString());
    }

    public void DesTroyStaff()
    {
        if (staff != null)
            DestroyImmediate(staff.gameObject);
    }

    public bool IsMoving
    {
        // False during release and start_run, because speed is set to 0 there and is only raised
        // again on entering run.
        get { return speed > 0; }
    }

    ///中央にいるかの判断。
    public bool isCenterScreen()
    {
        // Projects the screen centre into the world at the horse's distance from the camera. It
        // then compares only the x and z coordinates, and counts as centred within 0.5 units.
        Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2,
            Vector3.Distance(Camera.main.transform.position, transform.position)));
        Vector2 centerVector2 = new Vector2(center.x, center.z);
        Vector2 horse = new Vector2(transform.position.x, transform.position.z);
        return (Vector2.Distance(centerVector2, horse) < 0.5f);

    }

    /// <summary>
    /// Show/Hide　模型隱藏
    /// </summary>
    public void ShowCanvas(bool show)
    {
        // Toggles the game object of the renderer on mask 0 of the horse model.
        if (canvas_cottong != null)
            canvas_cottong.gameObject.SetActive(show);
    }
}
