/*
 * Fills one horse row on the race detail screen: a striped background, name, sex, handicap, rank,
 * predictions and a single tactic icon. The player's own horse and boss entries get a tinted
 * background and an icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceDetailHorseManager : MonoBehaviour
{
    [SerializeField]
    private UISprite backgroundWhite;//背景白
    [SerializeField]
    private UILabel labelHorseName;//馬名
    [SerializeField]
    private UILabel labelHorseGender;//性別
    [SerializeField]
    private UILabel labelHorseLoaf;//斤量
    [SerializeField]
    private UILabel labelRank;//順位

    [SerializeField]
    private List<UILabel> expectObj;  //予想

    [SerializeField]
    private List<GameObject> tacticsObj;  //作戦
    [SerializeField]
    private Transform[] iconObj;//アイコン

    //レース詳細ページのData
    public void SetHorseData( HorseEntity horseData , int indexCnt)
    {
        //背景色変更
        if( indexCnt%2 == 0 ){
            backgroundWhite.color = new Color(255f/255f, 255f/255f ,255f/255f , 255f/255f);
        }else{
            backgroundWhite.color = new Color(0.933f, 0.933f ,0.933f , 1f);
        }
        labelHorseName.text = horseData.horse_name;                                                             //馬の名前
        labelHorseGender.text = horseData.PrintHorseSex;                                                        //性別
        labelHorseLoaf.text = horseData.handicap + "";                                                          //斤量
        labelRank.text =  horseData.rank;                                                                       //順位
        //予想
        for (int i = 0; i < horseData.yosou.Count; i++)
        {
            expectObj[i].text = horseData.yosou[i].ToString();
        }
        SetActiveWithSprite(horseData.horseCOMTactic);
        if(horseData.horse_id == DataManager.selectedHorse.horse_id)//今のユーザー(自分)だったら色を変える
        {
            backgroundWhite.color = new Color(0.808f, 0.875f ,0.992f , 1f);
            iconObj[0].gameObject.SetActive(true);
        }
        // Checked after the own-horse branch, so a boss that is also the selected horse ends up
        // pink, with icons 0 and 2 both shown.
        if(horseData.boss == 1)//ボス戦だったら、ボス板を表示する
        {
            backgroundWhite.color = new Color(0.945f, 0.765f ,0.765f , 1f);
            iconObj[2].gameObject.SetActive(true);
        }
    }

    // 作戦を代入
    private void SetActiveWithSprite(int i)
    {
        tacticsObj[i].gameObject.SetActive(true);
        for(int j= 0; j < 4; j++)
        {
            if(j != i)
            {
                tacticsObj[j].gameObject.SetActive(false);
            }
        }
    }
}
