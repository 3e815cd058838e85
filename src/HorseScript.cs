/*
 * Moves a horse model from grid corner to grid corner over the home map, choosing each next corner
 * at random among in-bounds, unblocked neighbours and avoiding the one it just left. Update drives
 * this each frame: on arrival it snaps to the corner, asks GetNextTarget for the next one, and
 * rolls whether to pause in Idle or keep walking. SetStartCorner seeds the corners, and UpdateData
 * supplies the entity that the name and owner properties read.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseScript : HorseObjectBase
{

    public void SetStartCorner(Vector2 corner)
    {
        targetCorner = currentCorner = corner;
    }
    public bool ModelLoaded
    {
        get
        {
            return modelLoader.Model != null;
        }
    }


    public void UpdateData(HorseEntity pData)
    {
        data = pData;
        UpdateSkin(data);
    }


    [SerializeField]
    private Animation horseAnimation;
    [SerializeField]
    private float speed = 0.1f;
    private Vector3 direction;
    private Vector2 targetCorner;

    private Vector2 currentCorner;
    private HorseEntity data;
    private List<Vector2> alreadyReach = new List<Vector2>();
    private HorseInfoBar horseInfoBar;
    private bool isShowInfo = true;
    [SerializeField]
    private float idleTime = 3;

    private float timer;

    private bool isMove = true;

    /// <summary>
    /// Body is the second material and Leg the first; each is null when the horse renderer is
    /// missing or has too few materials.
    /// </summary>
    protected override Material Body
    {
        get
        {
            if (horse == null || horse.materials.Length <= 1)
            {
                return null;
            }
            return horse.materials[1];
        }
    }

    protected override Material Leg
    {
        get
        {
            if (horse == null || horse.materials.Length <= 0)
            {
                return null;
            }
            return horse.materials[0];
        }
    }


    void Update()
    {
        // Nothing happens until a model child exists, and the Animation is then looked up lazily.
        if (transform.childCount == 0)
            return;
        if (horseAnimation == null)
            horseAnimation = transform.GetChild(0).GetComponentInChildren<Animation>();
        // Arrival tolerance grows with frame time, e.g. 0.1 + 2 × 0.02 = 0.14 at 50 fps.
        if (Vector3.Distance(Position, TargetPosition) < 0.1f + Time.deltaTime * 2)
        {
            Position = TargetPosition;
            currentCorner = targetCorner;
            // The reached corner is added before GetNextTarget, so during selection the list holds
            // the previous and current corners and the previous one is excluded; trimming
            // afterwards leaves only the current corner.
            alreadyReach.Add(currentCorner);
            targetCorner = GetNextTarget(currentCorner);
            if (alreadyReach.Count > 1)
            {
                alreadyReach.RemoveAt(0);
            }

            // Range(0, 2) yields 0 or 1, so each arrival pauses with even odds for idleTime
            // seconds of real time, unaffected by Time.timeScale.
            int r = UnityEngine.Random.Range(0, 2);
            if (r == 0)
            {

                isMove = false;
                timer = Time.realtimeSinceStartup + idleTime;
            }
            else
            {
                isMove = true;
            }
            if (targetCorner != Define.INVALID_CORNER)
            {

                direction = Vector3.Normalize(TargetPosition - Position);
                gameObject.transform.forward = direction;
            }
        }
        // Idle plays only while paused and before the deadline; otherwise the horse walks speed
        // units per second along direction.
        if (!isMove && timer > Time.realtimeSinceStartup)
        {
            if (!horseAnimation.IsPlaying("Idle"))
            {
                horseAnimation.Play("Idle");
            }

        }
        else
        {
            if (!horseAnimation.IsPlaying("Walk"))
            {
                horseAnimation.Play("Walk");
            }
            gameObject.transform.position += direction * speed * Time.deltaTime;
        }

    }

    /// <summary>
    /// Pick a neighbouring corner inside the map that is not blocked and not just visited
    /// </summary>
    private Vector2 GetNextTarget(Vector2 startCorner)
    {
        // Candidates are the four axis neighbours; one is dropped when it lies outside the map
        // rectangle, whose far edges still count as inside, or when HomeManager reports the edge
        // midpoint as inside, e.g. from (2, 3) the step to (3, 3) tests (2.5, 3).
        MapStatus map = HomeManager.Instance.UserMap;
        List<Vector2> candidates = new List<Vector2>();
        candidates.Add(startCorner + new Vector2(1, 0));
        candidates.Add(startCorner + new Vector2(0, 1));
        candidates.Add(startCorner + new Vector2(-1, 0));
        candidates.Add(startCorner + new Vector2(0, -1));

        for (int i = candidates.Count - 1; i >= 0; i--)
        {
            Vector2 corner = candidates[i];
            bool outsideMap = corner.x < map.topleft_x || corner.y < map.topleft_y
                || corner.x > map.topleft_x + map.width || corner.y > map.topleft_y + map.height;
            if (corner == startCorner || outsideMap || HomeManager.Instance.IsInside((corner + startCorner) / 2))
            {
                candidates.RemoveAt(i);
            }
        }

        for (int i = candidates.Count - 1; i >= 0; i--)
        {
            if (alreadyReach.Contains(candidates[i]))
            {
                candidates.RemoveAt(i);
            }
        }

        // When every neighbour is ruled out, a random entry of alreadyReach is reused, so at a
        // dead end the horse may turn back or stay on its corner.
        if (candidates.Count > 0)
        {
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
        if (alreadyReach.Count > 0)
        {
            return alreadyReach[UnityEngine.Random.Range(0, alreadyReach.Count)];
        }
        return Define.INVALID_CORNER;
    }

    private Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    private Vector3 TargetPosition
    {
        get { return HomeManager.GetCornerPosition(targetCorner.x, targetCorner.y); }
    }

    /// <summary>
    /// Show info bar of horse
    /// </summary>
    public void ShowHUD()
    {
        // While isShowInfo is false this does nothing; HideHUD clears it, so the bar only returns
        // once IsShowInfo is set true again.
        if (isShowInfo)
        {
            if (horseInfoBar == null)
            {
                horseInfoBar = FENVELIX.FactoryPrefab<HorseInfoBar>.GetInstance();
            }
            horseInfoBar.Show(this);
        }
    }

    public void HideHUD()
    {
        isShowInfo = false;
        if (horseInfoBar != null)
            horseInfoBar.Hide();
        // The reference is dropped so the next ShowHUD fetches a fresh bar from the factory.
        horseInfoBar = null;
    }

    public bool IsShowInfo
    {
        get { return isShowInfo; }
        set { isShowInfo = value; }
    }

    /// <summary>
    /// Get horse's name
    /// </summary>
    public string HorseName
    {
        get
        {
            // These properties read data, so UpdateData must have run first.
            return data.name;
        }
    }

    /// <summary>
    /// Get horse's owner
    /// </summary>
    public string OwnerName
    {
        get
        {
            return data.user_nickname;
        }
    }

    public string User_NickName
    {
        get
        {
            return data.user_nickname;
        }
    }
    public string Farm_Name
    {
        get
        {
            return data.farm_name;
        }
    }
    public int OwnerID
    {
        get
        {
            return data.owner_id;
        }
    }


    public bool isMyHorse
    {
        get
        {
            return data.owner;
        }
    }


}
