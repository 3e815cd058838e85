// Replaces FingerGestures: the static gesture events the game subscribes to; no gesture happens unless the start or a test raises one.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right = 1,
        Left = 2,
        Up = 4,
        Down = 8,
        RIGHT = Right,
        LEFT = Left,
        UP = Up,
        DOWN = Down
    }

    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);
    public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerSwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);

    public static event TapEventHandler OnTap;
    public static event TapEventHandler OnDoubleTap;
    public static event DragBeginEventHandler OnDragBegin;
    public static event DragMoveEventHandler OnDragMove;
    public static event DragEndEventHandler OnDragEnd;
    public static event SwipeEventHandler OnSwipe;
    public static event PinchMoveEventHandler OnPinchMove;
    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragEndEventHandler OnFingerDragEnd;
    public static event FingerSwipeEventHandler OnFingerSwipe;

    // Gestures stop while a FingerGestures object exists and is disabled (see BlockFingerGestures).
    private static bool Blocked
    {
        get
        {
            FingerGestures fg = FindObjectOfType<FingerGestures>();
            return fg != null && !fg.enabled;
        }
    }

    public static void RaiseTap(Vector2 pos, bool doubleTap = false)
    {
        if (Blocked)
        {
            return;
        }
        if (OnFingerDown != null)
        {
            OnFingerDown(0, pos);
        }
        TapEventHandler handler = doubleTap ? OnDoubleTap : OnTap;
        if (handler != null)
        {
            handler(pos);
        }
    }

    public static void RaiseDrag(Vector2 start, Vector2 end)
    {
        if (Blocked)
        {
            return;
        }
        if (OnFingerDragBegin != null)
        {
            OnFingerDragBegin(0, start, start);
        }
        if (OnDragBegin != null)
        {
            OnDragBegin(start, start);
        }
        if (OnDragMove != null)
        {
            // A single OnDragMove carries the whole drag as its delta (end - start), with no steps
            // in between, and the finger index is always 0. FingerGestures raises a move each
            // frame as a real finger travels.
            OnDragMove(end, end - start);
        }
        if (OnDragEnd != null)
        {
            OnDragEnd(end);
        }
        if (OnFingerDragEnd != null)
        {
            OnFingerDragEnd(0, end);
        }
    }

    public static void RaiseSwipe(Vector2 start, SwipeDirection direction, float velocity)
    {
        if (Blocked)
        {
            return;
        }
        if (OnFingerSwipe != null)
        {
            OnFingerSwipe(0, start, direction, velocity);
        }
        if (OnSwipe != null)
        {
            OnSwipe(start, direction, velocity);
        }
    }

    public static void RaisePinch(Vector2 pos1, Vector2 pos2, float delta)
    {
        if (!Blocked && OnPinchMove != null)
        {
            OnPinchMove(pos1, pos2, delta);
        }
    }
}
