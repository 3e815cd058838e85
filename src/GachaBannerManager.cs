/*
 * Rotates through a list of banner objects every 7 seconds. Update counts timeCount down and, when
 * it runs out, starts OnMoveGacha. That coroutine tweens the current banner out to x -1000 and the
 * next one in to the local origin with iTween, then parks the outgoing banner at x 720 for its
 * next turn. currentIndex starts at -1, so the first run, on the first frame, only brings in
 * banner 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaBannerManager : MonoBehaviour
{
    /// <summary>バナー切替用時間</summary>
    private float timeCount;

    [SerializeField]
    private List<GameObject> gachas = new List<GameObject>();
    private int currentIndex = -1;
    // Use this for initialization
    void Start()
    {
        timeCount = 0;
        currentIndex = -1;
    }

    // Update is called once per frame
    void Update()
    {
        timeCount -= Time.deltaTime;
        //管理カウントがタイムアウトしたら
        if (timeCount <= 0 && gameObject.activeSelf == true)
        {
            //バナー切替用時間をリセット.
            timeCount = 7;

            StartCoroutine(OnMoveGacha(currentIndex));
        }
    }

    private IEnumerator OnMoveGacha(int index)
    {
        // Wraps at the end of the list: with three banners, index 2 leads to 0.
        int nextIndex = index == gachas.Count - 1 ? 0 : index + 1;
        if (index >= 0)
        {
            iTween.MoveTo(gachas[index], iTween.Hash("position", new Vector3(-1000, 0, 0), "time", 1.0f, "islocal", true));
        }
        iTween.MoveTo(gachas[nextIndex], iTween.Hash("position", Vector3.zero, "time", 1.0f, "islocal", true));
        currentIndex = nextIndex;
        // Waits slightly past the 1 second tween so the jump to x 720 happens after the slide-out
        // has finished.
        yield return new WaitForSeconds(1.1f);
        if (index >= 0)
        {
            gachas[index].transform.localPosition = new Vector3(720, 0, 0);
        }
    }
}
