/*
 * Turns swipes and long presses into camera and speed controls. Swipes are handled only while the
 * component is enabled. Left and right swipes act only while GamePlay is in the Playing state,
 * zoom swipes act at any time, and each swipe shows a notification. Holding the mouse button or a
 * touch for more than 0.25 s runs the game at 2.5x speed until it is released.
 */
using UnityEngine;

public class InteractiveManager : MonoBehaviour
{
    private const string TEXT_SWIPE_LEFT = "{0}番手の馬をフォーカスします";
    private const string TEXT_SWIPE_RIGHT = "カメラをデフォルトに戻しました";
    private const string TEXT_SWIPE_UP = "カメラのズームをデフォルトに戻しました";
    private const string TEXT_SWIPE_DOWN = "カメラをズームアウトしました({0}%)";
    private float timePress;

    // Use this for initialization
    void Start()
    {
    }


    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled component is not left
        // subscribed.
        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
    }

    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (direction == FingerGestures.SwipeDirection.Left)
        {
            if (GamePlay.Instance.CurrentState == GameState.Playing)
            {
                CameraControl.Instance.MoveNextFocus();
                NotifyInteractive.Instance.ShowText(string.Format(TEXT_SWIPE_LEFT, CameraControl.Instance.GetCurHorseFocusing()));
            }            
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            if (GamePlay.Instance.CurrentState == GameState.Playing)
            {
                CameraControl.Instance.ResetSwipeToMove();
                NotifyInteractive.Instance.ShowText(TEXT_SWIPE_RIGHT);
            }
        }
        else if (direction == FingerGestures.SwipeDirection.Down)
        {
            if (CameraControl.Instance.RateZoom < 4)
            {
                CameraControl.Instance.RateZoom++;
            }

            // Each down swipe raises RateZoom by one, up to 4, and the text shows 20 × (5 −
            // RateZoom): a RateZoom of 1 shows 80% and 4 shows 20%.
            NotifyInteractive.Instance.ShowText(string.Format(TEXT_SWIPE_DOWN, 20 * (5 - CameraControl.Instance.RateZoom)));
        }
        else if (direction == FingerGestures.SwipeDirection.Up)
        {
            CameraControl.Instance.RateZoom = 0;
            NotifyInteractive.Instance.ShowText(TEXT_SWIPE_UP);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The press frame makes timePress nonzero so the block below keeps adding time each
            // frame; a release after 0.25 s restores normal speed, and a shorter release only
            // resets the timer.
            timePress += Time.deltaTime;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (timePress > 0.25f)
            {
                Time.timeScale = 1f;
            }
            timePress = 0;
        }

        if (timePress > 0)
        {
            timePress += Time.deltaTime;
            if (timePress > 0.25f && Time.timeScale != 2.5f)
            {
                Time.timeScale = 2.5f;
            }
        }

    }
}
