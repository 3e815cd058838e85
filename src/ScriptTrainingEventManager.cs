/*
 * Drives a training event screen. It shows the partner horse's picture, name, catch copy and
 * rarity art, fills the stats bar and skill panel, and steps an Animator through triggers and
 * bools that choose which result sequence plays. A cutin movie can be loaded and played. A
 * coroutine watches playback, calls Play again whenever the seek position stalls, and runs the end
 * callback once 90 percent has played or after 15 stalls. A click on the message box picks the
 * skill or stats branch from isSkillLearn and from the flag set by SetSkillLevelUp, so both must
 * be set before the click.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX.WelleVik.Modules;

public class ScriptTrainingEventManager : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private TweenAlpha tweenMesageBox;

    [SerializeField]
    private UIPanel horseStatsPanel;

    [SerializeField]
    private ScriptSkillEventEffectManager horseSkillPanel;

    [SerializeField]
    private StatsBarController statsBar;

    [SerializeField]
    private UITexture horseImage;

    [SerializeField]
    private UITexture horseImageEffect;

    [SerializeField]
    private UILabel horseName;

    [SerializeField]
    private UILabel catchCopy;

    [SerializeField]
    private UILabel scenarioName;

    [SerializeField]
    private MessageBoxSimple messageBox;

    [SerializeField]
    private MediaPlayerCtrl cutinVideo;

    [SerializeField]
    private Camera cutinCamera;

    [SerializeField]
    private UISprite horseRarity;

    [SerializeField]
    private UITexture horseRarityBackground;

    [SerializeField]
    private Transform catchCopyBackground;

    [SerializeField]
    private Texture[] rarityTextures;

    #region Properties
    private PlayMovieWithoutSound playMovie;
    /// <summary>
    /// Chooses the branch in OnClickMessageBox: false leads to the parameter or skill level-up
    /// animation, and true leads to the get-skill or skill level-up one.
    /// </summary>
    public bool isSkillLearn = false;
    /// <summary>
    /// Runs on the next message box click only and is then cleared, so it must be assigned again
    /// for every click that needs it.
    /// </summary>
    public Action AfterClickMessageBox;
    #endregion // Properties

    #region Animation
    public void AnimationStart()
    {
        animator.SetTrigger("start");
    }

    public void ShowRarePicture()
    {
        animator.SetTrigger("showRare");
    }

    public void ShowEndAnimation()
    {
        animator.SetTrigger("event_end");
    }
    #endregion // Animation

    #region Event Info
    public void SetHorseImage(string url)
    {
        // Loads through the image cache. The callback applies the texture only on success, so
        // after a failed load the previous picture stays on both textures.
        ModuleHandler.CacheImage.Load(null, url, OnGetHorseImageCallback, 0f, true);
    }

    void OnGetHorseImageCallback(Texture2D texture, bool isSuccess, string message)
    {
        if (isSuccess)
        {
            horseImage.mainTexture = texture;
            horseImageEffect.mainTexture = texture;
        }
    }

    public void ShowStatsIncrease(StatsEntity[] before, StatsEntity[] after, float duration)
    {
        statsBar.duration = duration;
        // Pairs entries by index and stops at the shorter array, so extra entries in either are
        // ignored; for example, 5 before and 4 after sets bars 0 to 3 only.
        for (int i = 0; i < before.Length && i < after.Length; i++)
        {
            statsBar.SetValue(i, after[i], before[i]);
        }
    }

    /// <summary>
    /// Set by LoadCutinMovie; when true, PlayCutinMovie skips playback and goes straight to its end
    /// callback.
    /// </summary>
    bool isNoVideo;
    string videoURL;

    /// <summary>
    /// Loads the cutin movie.
    /// </summary>
    /// <returns><c>true</c>, if cutin movie was loaded, <c>false</c> otherwise.</returns>
    /// <param name="url">URL.</param>
    public bool LoadCutinMovie(string url)
    {
        // A null or empty url marks the event as having no video and returns false, and the player
        // object's active state is left unchanged.
        if (!string.IsNullOrEmpty(url))
        {
            cutinVideo.gameObject.SetActive(true);
            cutinVideo.Load(url);
            isNoVideo = false;
        }
        else
        {
            isNoVideo = true;
        }

        return !isNoVideo;
    }

    /// <summary>
    /// Last load percent read by checkNotLoad. It is a field, so its value carries over from one
    /// run to the next.
    /// </summary>
    private float checkLoadValue = 0f;

    void checkLoading(Action actionIfNotLoad)
    {
        StartCoroutine(checkNotLoad(actionIfNotLoad));
    }

    /// <summary>
    /// Polls every 0.2 s, scaled by Time.timeScale, until 80 percent is loaded. Each poll whose
    /// percent equals the stored reading counts as a stall, and the counter is never reset, so
    /// stalls need not be consecutive. After 10 stalls the loop ends and the callback runs.
    /// </summary>
    IEnumerator checkNotLoad(Action callbackNotLoading)
    {
        bool isplaying = cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
        bool loaded80Percent = (cutinVideo.GetCurrentSeekPercent() >= 0.8f);

        int counter = 0;
        const int maximumWait = 10;

        while (!loaded80Percent && counter<maximumWait)
        {
            if (checkLoadValue == cutinVideo.GetCurrentSeekPercent())
            {
                counter += 1;
            }
            else
            {
                checkLoadValue = cutinVideo.GetCurrentSeekPercent();
            }
            yield return new WaitForSeconds(0.2f * Time.timeScale); //0.2 per wait checkload
            loaded80Percent = (cutinVideo.GetCurrentSeekPercent() >= 0.8f);
        }

        if (counter >= maximumWait && callbackNotLoading != null)
        {
            callbackNotLoading();
        }
    }

    public bool isVideoReady
    {
        get {
            return cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY;
        }
    }

    /// <summary>
    /// In the editor, with no video, or with the player in the error state, OnEnd runs at once and
    /// nothing plays.
    /// </summary>
    public void PlayCutinMovie(MediaPlayerCtrl.VideoEnd OnEnd)
    {
        if (isNoVideo || Application.isEditor || cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            OnEnd();
            return;
        }

        // Sorting order 2 puts the movie above the stats panel, which ShowStatsPanel sets to 1.
        cutinVideo.GetComponent<MeshRenderer>().sortingOrder = 2;
        cutinVideo.gameObject.SetActive(true);
        // Kept in playMovie so that StopPlayMovie and KillCutinMovie can stop it later.
        playMovie = new PlayMovieWithoutSound(cutinVideo, OnEnd);

        CheckPause(() => {
            OnEnd();
        });
    }

    void CheckPause(Action afterTried)
    {
        StartCoroutine(checkpause(afterTried));
    }

    /// <summary>
    /// Once per second (scaled), if the seek position has not moved since the last check, the
    /// player is told to Play again and a stall is counted. The loop ends at 90 percent of the
    /// duration or after 15 stalls, and then afterTried runs; for example, a duration of 10000 ends
    /// at position 9000.
    /// </summary>
    IEnumerator checkpause(Action afterTried)
    {
        bool isplaying = cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
        bool played90percent = cutinVideo.GetSeekPosition() >= (cutinVideo.GetDuration() * 0.9f);
        int counter = 0;

        while (!played90percent && counter < 15 && this.gameObject != null)
        {
            if (checkPauseValue == cutinVideo.GetSeekPosition())
            {
                cutinVideo.Play();
                counter += 1;
            }
            checkPauseValue = cutinVideo.GetSeekPosition();
            yield return new WaitForSeconds(1 * Time.timeScale);
            played90percent = cutinVideo.GetSeekPosition() >= (cutinVideo.GetDuration() * 0.9f);
        }


        if (counter>= 15 || played90percent)
        {
            if (afterTried != null)
            {
                afterTried();
                afterTried = null;
            }
        }
    }

    public MediaPlayerCtrl video {
        get {
            return cutinVideo;
        }
    }

    /// <summary>
    /// Last seek position read by checkpause. It starts at 0, so a player still at position 0 on
    /// the first check counts as stalled and is told to Play.
    /// </summary>
    private int checkPauseValue = 0;

    /// <summary>
    /// Stops to play the movie.
    /// </summary>
    public void StopPlayMovie()
    {
        if (playMovie != null)
        {
            playMovie.StopMovie();
        }
        cutinVideo.UnLoad();
    }

    /// <summary>
    /// Kills the cutin movie.
    /// </summary>
    public void KillCutinMovie()
    {
        if (playMovie != null)
        {
            playMovie.StopMovie();
        }
        // Unlike StopPlayMovie, this also clears the player's OnEnd callback and deactivates the
        // player object.
        RemoveVideoCallback();
        cutinVideo.UnLoad();
        cutinVideo.gameObject.SetActive(false);
    }

    public void RemoveVideoCallback()
    {
        cutinVideo.OnEnd = null;
    }

    /// <summary>
    /// Determines whether this instance is video error.
    /// </summary>
    /// <returns><c>true</c> if this instance is video error; otherwise, <c>false</c>.</returns>
    public bool IsVideoError()
    {
        return cutinVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR;
    }

    public void SetScenarioScript(string content)
    {
        messageBox.SetTextContent(content);
        messageBox.HideCharacter();
    }

    public void SetScenarioName(string content)
    {
        scenarioName.text = content;
    }

    public void SetHorseInfo(HorseEntity entity)
    {
        if (entity == null)
        {
            return;
        }
        horseName.text = entity.partner_name;
        catchCopy.text = entity.catchcopy;
        // The background behind the catch copy is hidden when the text is null or empty.
        if (string.IsNullOrEmpty(entity.catchcopy))
        {
            catchCopyBackground.gameObject.SetActive(false);
        }
        else
        {
            catchCopyBackground.gameObject.SetActive(true);
        }

        SetHorseImage(entity.img_url);
        horseRarity.spriteName = entity.RankSprite;
        horseRarity.MakePixelPerfect();

        Texture back_ground = null;
        // Maps the rank sprite name to rarityTextures index 0 to 4. Any other name leaves the
        // previous background texture in place.
        switch (entity.RankSprite)
        {
            case("N"):
                back_ground = rarityTextures[0];
                break;
            case("R"):
                back_ground = rarityTextures[1];
                break;
            case("SR"):
                back_ground = rarityTextures[2];
                break;
            case("UR"):
                back_ground = rarityTextures[3];
                break;
            case("SCR"):
                back_ground = rarityTextures[4];
                break;
        }
        if (back_ground != null)
        {
            horseRarityBackground.mainTexture = back_ground;
        }

        // The UR animation flag follows the numeric rarity (4 or more), not the RankSprite string.
        if (entity.rarity >= 4)
        {
            animator.SetBool("isUR", true);
        }
        else
        {
            animator.SetBool("isUR", false);
        }
    }

    public void ShowStatsPanel()
    {
        horseStatsPanel.sortingOrder = 1;
        horseStatsPanel.Refresh();
    }

    public void SetOldSkills(List<int> list)
    {
        for (int i=0; i<list.Count; i++)
        {
            horseSkillPanel.ShowSkillOld(list[i]);
        }
    }

    public void SetAllSkill(List<HorseSkillEnity> list)
    {
        horseSkillPanel.SetSkillList(list);
    }

    bool isSkillLevelUp;

    public void SetSkillLevelUp(List<int> list)
    {
        horseSkillPanel.SetSkillLevelUp(list);
        // An empty list clears the flag, so the next click plays the parameter-up or get-skill
        // animation instead.
        isSkillLevelUp = list.Count > 0;
    }

    public void OnClickMessageBox()
    {
        if (!isSkillLearn)
        {
            animator.SetBool(isSkillLevelUp ? "isSkillLevelUp" : "isParamatorUp", true);
            // The stats panel appears when the message box tween finishes. The skill branch
            // instead clears the tween's finish handlers, so none of them run.
            tweenMesageBox.AddOnFinished(ShowStatsPanel);
        }
        else
        {
            animator.SetBool(isSkillLevelUp ? "isSkillLevelUp" : "isGetSkill", true);
            tweenMesageBox.onFinished.Clear();
        }

        if (AfterClickMessageBox != null)
        {
            AfterClickMessageBox();
            AfterClickMessageBox = null;
        }
    }

    public void ShowNewSkill()
    {
        horseSkillPanel.ShowSkillNew();
    }
    #endregion // Event Info


    #region Enum
    public enum EffectType {
        SR,
        UR
    }
    #endregion
}
