/*
 * Drives an orthographic camera between two modes. The home view centres on the map and zooms out
 * until every map corner is on screen. The farm view restores the position and zoom saved in
 * PlayerPrefs. Each mode switch stops the other coroutine and any running iTween before starting
 * its own, and Move and ZoomCamera(delta) do nothing until a transition finishes and sets
 * isActive. In farm mode, Update saves position and zoom every few seconds, and movement stays
 * within a Manhattan radius of the position recorded when farm mode began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeCamera : MonoBehaviour
{
	private const string PREFEF_CAMERA_POSITON  = "FARM_CAMERA_POS";
	private const string PREFEF_CAMERA_FOV      = "FARM_CAMERA_FOV";
    private const float DEFAULT_Y = 14f;
	private const float MAX_CAMERA_FOV = 15;
	private const float MIN_CAMERA_FOV = 1.8f;
	public static HomeCamera Instance;

	[SerializeField] private float defaultMoveSpeed = 0.005f;
	[SerializeField] private float moveSpeedMax = 0.2f;
	private float moveSpeed;

    private Vector2 limitedH = new Vector2(-15, -20);
    private Vector2 limitedV = new Vector2(-10, -30);
	/// <summary>
	/// Lower and upper bounds for the orthographic size, used by ZoomCamera and Move; the upper
	/// bound starts at 100 and drops to MAX_CAMERA_FOV after the home transition.
	/// </summary>
	private Vector2 limitedOth = new Vector2(1.5f, 100);

	private float updateTime = 5.0f;
	private float countTime;

	private Vector3 lastPos;
	private float lastFOV;

	private bool isActive;

	private float defaultInitTime = 2.5f;
	private float defaultBackTime = 1.5f;
	private float moveCameraTime  = 0.2f;
	private float zoomHomeSpeed   = -0.6f;
	private float defaultFOV      = 6f;

	private Vector3 startPosition;

	private IEnumerator methodChangeToHome;
	private IEnumerator methodChangeToFarm;
	public Action<float, float> onMoveCamera;

	void Awake()
	{
		Instance = this;
	}

	public void ChangeToHome()
	{
		if (methodChangeToFarm != null)
		{
			StopCoroutine(methodChangeToFarm);
		}

		// Both enumerators are created again because a stopped or finished iterator cannot be
		// restarted; keeping the started one lets the opposite switch stop it.
		methodChangeToHome = OnChangeToHome();
		methodChangeToFarm = OnChangeToFarm();

		StopZoomCamera();
		StartCoroutine(methodChangeToHome);
	}

	IEnumerator OnChangeToHome()
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		RaycastHit hit;

		// Casts from the screen centre against the ground layer only, up to 100 units, and shifts
		// the camera horizontally by the gap between the hit and the map centre; gaps of 0.5 or
		// less are snapped instead of tweened.
		if (Physics.Raycast(ray, out hit, 100, 1 << Define.GROUND_LAYER))
		{
			Vector3 distance = HomeManager.Instance.MapCenter - hit.point;
			distance.y = 0;
			Vector3 cameraPos = transform.position + distance;
			if (distance.magnitude > 0.5f)
			{
				iTween.MoveTo(gameObject, cameraPos, defaultInitTime);
			}
			else
			{
				gameObject.transform.position = cameraPos;
			}
		}

		bool isFullMapView = CheckMapCornersInView();
		while (!isFullMapView)
		{
			// -zoomHomeSpeed is +0.6, so each step widens the view by about 0.6 over 0.1 s. The
			// loop also ends at MAX_CAMERA_FOV, which the clamp in ZoomCamera lets the size reach
			// exactly.
			ZoomCamera(-zoomHomeSpeed, 0.1f);
			yield return new WaitForEndOfFrame();
			isFullMapView = CheckMapCornersInView();
			if (Camera.main.orthographicSize == MAX_CAMERA_FOV)
			{
				break;
			}
		}

		limitedOth.y = MAX_CAMERA_FOV;

		yield return new WaitForSeconds(defaultInitTime);
		isActive = true;
	}

    private bool CheckMapCornersInView()
    {
        foreach (var point in HomeManager.Instance.MapCorners)
        {
            var screenPoint = Camera.main.WorldToScreenPoint(point);
            if (screenPoint.x < 0 || screenPoint.y < 0 || 
                screenPoint.x > Screen.width || screenPoint.y > Screen.height)
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckPositionInView(Vector3 position)
    {
        var screenPoint = Camera.main.WorldToScreenPoint(position);
        if (screenPoint.x < 0 || screenPoint.y < 0 ||
            screenPoint.x > Screen.width || screenPoint.y > Screen.height)
        {
            return false;
        }
        return true;
    }

    public void ChangeToFarm()
	{
		if (methodChangeToHome != null)
		{
			StopCoroutine(methodChangeToHome);
		}

		methodChangeToHome = OnChangeToHome();
		methodChangeToFarm = OnChangeToFarm();

		StopZoomCamera();
		StartCoroutine(methodChangeToFarm);
    }

    IEnumerator OnChangeToFarm()
	{
		// Anchor for the movement radius checked in Move and Update.
		startPosition = gameObject.transform.position;
		if (PlayerPrefs.HasKey(PREFEF_CAMERA_POSITON))
		{
			string pos = PlayerPrefs.GetString(PREFEF_CAMERA_POSITON);
			lastPos    = Utils.ToVector3(pos);
            // Height is forced to DEFAULT_Y, the same height Move keeps.
            lastPos.y  = DEFAULT_Y;
			iTween.MoveTo(gameObject, lastPos, defaultBackTime);
		}
		else
		{
			lastPos = gameObject.transform.position;
		}

        if (PlayerPrefs.HasKey(PREFEF_CAMERA_FOV))
		{
			lastFOV = PlayerPrefs.GetFloat(PREFEF_CAMERA_FOV);
		}
		else
		{
			lastFOV = defaultFOV;
		}

		ZoomCameraTo(lastFOV, defaultBackTime);

		yield return new WaitForSeconds(defaultBackTime);
		HomeGUIManager.Instance.SetShowInformation(0);
		isActive = true;
	}

	void Update()
	{
		if (isActive == false)
		{
			return;
        }
		if (HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Home)
		{
			return;
		}

		countTime += Time.deltaTime;
		if (countTime >= updateTime)
		{
			countTime = 0;
			if (lastPos != transform.position)
			{
				lastPos = transform.position;

				float dx = Mathf.Abs(startPosition.x - lastPos.x);
                float dz = Mathf.Abs(startPosition.z - lastPos.z);
                // Only positions whose Manhattan offset from startPosition is under the radius are
                // saved, so a restored position is always one Move would accept.
                if (dx + dz < LitmitRadiusCamera)
                {
                    PlayerPrefs.SetString(PREFEF_CAMERA_POSITON, lastPos.ToString());
                }
			}

			if (lastFOV != Camera.main.orthographicSize)
			{
				lastFOV = Camera.main.orthographicSize;

				PlayerPrefs.SetFloat(PREFEF_CAMERA_FOV, lastFOV);
			}
		}
	}

	public void ZoomCameraTo(float zoomTo, float time)
	{
		// Example: going from size 10 to 6 gives delta -4, which ZoomCamera spreads over the given
		// time.
		float delta = zoomTo - Camera.main.orthographicSize;
		ZoomCamera(delta, time);
	}

	public void ZoomCamera(float delta)
	{
		if (!isActive)
		{
			return;
		}
		ZoomCamera(delta, moveCameraTime);
	}

	public void ZoomCamera(float delta, float time)
	{
		// The tween from 4 to 1 only serves as a timer and its value is unused. Each update adds
		// speed times the frame time, so the total change approximates delta. Example: delta 0.6
		// over 0.1 s is 6 per second, about 0.1 per frame at 60 fps.
		float speed = delta / time;

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 4,
			"to", 1,
			"time", time,
			"onUpdate", (Action)(() =>
			{
				float fov = Camera.main.orthographicSize;
				fov += speed * Time.deltaTime;
				// Inside limitedOth the size is still clamped to MIN/MAX; below limitedOth.x it
				// snaps to MIN_CAMERA_FOV, and above limitedOth.y it snaps to MAX_CAMERA_FOV.
				if (fov >= limitedOth.x && fov <= limitedOth.y)
				{
					Camera.main.orthographicSize = Mathf.Clamp(fov, MIN_CAMERA_FOV, MAX_CAMERA_FOV);
				}
				else if (fov < limitedOth.x)
				{
					Camera.main.orthographicSize = MIN_CAMERA_FOV;
				}
				else if (fov > limitedOth.y)
				{
					Camera.main.orthographicSize = MAX_CAMERA_FOV;
				}
			})
		));
	}

	/// <summary>
	/// With the keys removed, the next farm switch keeps the current position and uses defaultFOV.
	/// </summary>
	public static void ResetCameraPosition()
	{
		PlayerPrefs.DeleteKey(PREFEF_CAMERA_POSITON);
		PlayerPrefs.DeleteKey(PREFEF_CAMERA_FOV);
	}

	public void StopZoomCamera()
	{
		iTween.Stop(gameObject);
	}

	private float LitmitRadiusCamera
    {
        get
        {
            // Example: a 20 by 30 map gives min(20, 30) - 1 = 19.
            return Mathf.Min(HomeManager.Instance.UserMap.max_width, HomeManager.Instance.UserMap.max_height) - 1f;
        }
    }

	public void Move(Vector2 delta)
	{
		if (!isActive)
			return;

		// Speed grows with zoom: at size 6 with an upper bound of 15 it is 0.005 * 6 / 15 = 0.002
		// per unit of drag, capped at moveSpeedMax.
		moveSpeed = defaultMoveSpeed * Camera.main.orthographicSize / limitedOth.y;
		if (moveSpeed > moveSpeedMax)
		{
			moveSpeed = moveSpeedMax;
		}

		// Negated so the view moves opposite to the drag; the forward part has its y zeroed so a
		// tilted camera does not gain or lose height.
		Vector3 moveDirH = -gameObject.transform.right * delta.x * moveSpeed;
		Vector3 moveDirV = -gameObject.transform.forward * delta.y * moveSpeed;
		moveDirV.y = 0;

		Vector3 desPosition = gameObject.transform.position + moveDirH + moveDirV;

		float dx = Mathf.Abs(startPosition.x - desPosition.x);
		float dz = Mathf.Abs(startPosition.z - desPosition.z);

		// A step that would leave the radius around startPosition is dropped entirely rather than
		// clamped to the boundary.
		if (dx + dz > LitmitRadiusCamera)
		{
			return;
		}

		// Listeners receive the offsets from startPosition before the new position is applied.
		if (onMoveCamera != null)
		{
			onMoveCamera(dx, dz);
		}

        desPosition.y = DEFAULT_Y;
		gameObject.transform.position = desPosition;
	}
}
