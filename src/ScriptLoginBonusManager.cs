/*
 * Shows the login bonus panel. LoadBonusData reads a dictionary with "today", "news_count" and
 * "all", builds one grid item per bonus and stores the callback. ShowBonusSequense then runs a
 * timed coroutine that tweens the grid to today's cell and reveals its details. Home drag and tap
 * stay blocked from Start until OnClickNext, which runs the stored callback, refreshes the badge
 * and fades out and destroys the panel. If the list is empty or today is past its end, the
 * callback runs at once and the panel is never shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FENVELIX;

[Resource ("Prefabs/LoginBonusPanel")]
public class ScriptLoginBonusManager : Singleton<ScriptLoginBonusManager> {
  public delegate void CallbackAction ();
  CallbackAction NextScene;

  [SerializeField] Transform BonusItemPrefab;
  [SerializeField] ScriptTrainingPanelManager trainingPanel;

  [SerializeField] UIGrid gridItem;
  [SerializeField] UIScrollView scrollView;
  [SerializeField] int targetIndex;
  [SerializeField] float moveDuration;
  [SerializeField] UISprite titleSprite;
  [SerializeField] UIButton nextButton;
  [SerializeField] UISprite ItemDescriptionSprite;
  [SerializeField] UILabel itemName;
  [SerializeField] UILabel amount;
  [SerializeField] Transform talkyCharacter;
  LoginBonusEntity targetEntity;
  List<LoginBonusEntity> listItem;

  int newsCount;
  int currentTargetIndex;
  int offsetTarget;

  void Start () {
    HomeManager.isBlockDrag = true;
    HomeManager.isBlockTap = true;

    scrollView.onDragging = OnDragItemList;
  }

  void Update () {
  }

  #region Public function
  public void LoadBonusData (System.Collections.IDictionary data, CallbackAction callback) {
    if (data == null) {
      return;
    }

    // "today" is one-based and is clamped to zero. For example, today 3 gives _today 2,
    // offsetTarget 2.5 cell widths and moveDuration √3 ≈ 1.73 s. If the key is missing, _today
    // stays 0 but offsetTarget and moveDuration keep their previous values.
    long _today = 0;
    if (data.Contains ("today")) {
      _today = (long)data ["today"] - 1;
      if (_today < 0) {
        _today = 0;
      }

      // This is the centre of today's cell, which OnDragItemList adds to the clip offset to find
      // the item under the view.
      offsetTarget = (int)((_today + .5f) * gridItem.cellWidth);
      moveDuration = Mathf.Sqrt (_today + 1);
    } else {
      Debug.Log ("No today index");
    }

    if (data.Contains ("news_count")) {
      int.TryParse (data ["news_count"].ToString (), out newsCount);
    }

    // When there are news items, opening the news web view with the user's token is appended to
    // the callback, so it runs after the caller's action.
    if (newsCount > 0) {
      callback += () => {
        WebViewManager.Instance.Show (Define.NEWS_URL + DataManager.loginUserInfo.token, true, false, false);
      };
    }

    if (data.Contains ("all")) {
      if (data ["all"] != null) {
        listItem = Utils.GetList<LoginBonusEntity> (data ["all"] as IList);
        if (listItem.Count > 0) {
          // This path returns before NextScene is assigned, so only the immediate call of the
          // callback takes place.
          if (_today >= listItem.Count) {
            if (callback != null) {
              callback ();
            }
            return;
          }

          titleSprite.gameObject.SetActive (true);
        } else {
          if (callback != null) {
            callback ();
          }
          return;
        }
        targetEntity = listItem [(int)_today];

        for (int i = 0; i < listItem.Count; i++) {
          Transform bonusTransform = Instantiate (BonusItemPrefab) as Transform;
          bonusTransform.SetParent (gridItem.transform, false);
          bonusTransform.GetComponent<ScriptBonusLoginItem> ().LoadEntity (listItem [i]);

          if (i < _today) {
            bonusTransform.GetComponent<ScriptBonusLoginItem> ().SetReceived ();
          }
          if (i > _today) {
            bonusTransform.GetComponent<ScriptBonusLoginItem> ().SetNew ();
          }
          // Today's item starts as new and is switched to received by ShowItemDetail once the
          // tween time has passed.
          if (i == _today) {
            bonusTransform.GetComponent<ScriptBonusLoginItem> ().SetNew ();
          }
          targetIndex = (int)_today;
        }

        ShowBonusSequense ();
      } else {
        if (callback != null) {
          callback ();
          callback = null;
        }
      }
    } else {
      Debug.Log ("No list item index");

      if (callback != null) {
        callback ();
        callback = null;
      }
    }
    NextScene = callback;
  }

  void OnDragItemList () {
    // Truncating integer division: with clipOffset.x 0 and offsetTarget 2.5 cell widths, the index
    // is 2.
    int _index =
      (int)((scrollView.panel.clipOffset.x + offsetTarget) / gridItem.cellWidth);
    // The label changes only when the index changes and a child exists at that position.
    if (_index >= 0 && _index != currentTargetIndex && gridItem.transform.childCount > _index) {
      LoginBonusEntity _data = listItem [_index];
      itemName.text = _data.DisplayFormat;
      currentTargetIndex = _index;
    }
  }

  public void ShowBonusSequense () {
    // ForceMute stays on until the fade started in Hide finishes.
    PopupManager.ForceMute = true;
    gameObject.SetActive (true);
    AdjustWrapper.SendToken (AdjustToken.token.LOGIN_BONUS);
    GAWrapper.SendToken (GAToken.token.LOGIN_BONUS);
    MovingSequence ();
  }

  public void MoveListItem (int index, float duration) {
    // The grid's collider is off while the tween runs and is turned back on by the onFinished
    // handler.
    gridItem.GetComponent<BoxCollider> ().enabled = false;
    TweenPosition _tween = gridItem.GetComponent<TweenPosition> ();
    // The grid runs from six cells right to minus index cells. With index 2 and width 100, it
    // tweens from 600 to -200.
    _tween.from.x = gridItem.cellWidth * 6;
    _tween.to.x = _tween.from.x - (index + 6) * gridItem.cellWidth;
    _tween.duration = duration;
    _tween.ResetToBeginning ();
    _tween.enabled = true;

    _tween.onFinished.Add (new EventDelegate (() => {
      gridItem.GetComponent<BoxCollider> ().enabled = true;
    }));
  }

  void LightDown () {
  }

  #endregion
  void MovingSequence () {
    StartCoroutine (StartMoving ());
  }

  /// <summary>
  /// The sequence waits 1 s, then plays the sound, snaps the grid to its tween start and shows the
  /// training panel. After another 1.2 s, the grid move and the detail timer start together and
  /// share moveDuration.
  /// </summary>
  IEnumerator StartMoving () {
    trainingPanel.GetComponent<UIPanel> ().alpha = 0;
    yield return new WaitForSeconds (1);
    SoundList.playSe (SoundList.Se.BONUS_LOGIN_START);
    gridItem.transform.localPosition = gridItem.GetComponent<TweenPosition> ().from;
    titleSprite.GetComponent<TweenPosition> ().enabled = true;
    trainingPanel.GetComponent<UIPanel> ().alpha = 1;
    trainingPanel.Open ();

    yield return new WaitForSeconds (1.2f);

    MoveListItem (targetIndex, moveDuration);
    StartCoroutine (ShowItemDetail (targetEntity, moveDuration));
  }

  IEnumerator ShowItemDetail (LoginBonusEntity entity, float duration) {
    yield return new WaitForSeconds (duration);
    gridItem.GetChild (targetIndex).GetComponent<ScriptBonusLoginItem> ().SetReceived ();
    ItemDescriptionSprite.gameObject.SetActive (true);
    itemName.text = entity.DisplayFormat;
    nextButton.gameObject.SetActive (true);
    talkyCharacter.gameObject.SetActive (true);
    // The back button now does the same as pressing next.
    ScriptBackButtonManager.AddBackFunction ("LoginBonus", OnClickNext);
  }

  public void OnClickNext () {
    HomeManager.isBlockDrag = false;
    HomeManager.isBlockTap = false;
    if (NextScene != null) {
      ScriptBackButtonManager.Remove ("LoginBonus");
      NextScene ();
    }
    MainMenuManager.Instance.UpdateBadgeNumber ();
    Hide ();
  }

  public void Hide () {
    // The panel fades over half a second, then is deactivated and destroyed, and only after that
    // is ForceMute released.
    TweenAlpha _alpha = GetComponent<TweenAlpha> ();
    _alpha.from = 1;
    _alpha.to = 0;
    _alpha.duration = .5f;
    _alpha.enabled = true;
    _alpha.AddOnFinished ((() => {
      gameObject.SetActive (false);
      Destroy (gameObject);
      PopupManager.ForceMute = false;
    }));
  }
}
