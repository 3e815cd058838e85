/*
 * Shows a rank change with sprites whose names are rank levels. SetData puts the new rank on the
 * first sprite and the old rank on the third; the second and third sprites are exposed so other
 * code can adjust them.
 */
using UnityEngine;

public class ClassChangeControl : MonoBehaviour
{
    [SerializeField]
    private UISprite currentClassLevel;
    [SerializeField]
    private UISprite currentClassLevelTow;
    [SerializeField]
    private UISprite currentClassLevelThree;

    void Start()
    {
        
    }

    void Update()
    {

    }
    /// <summary>
    /// Sprite names are the rank number as text, so rank 3 selects sprite "3". The second sprite is
    /// not touched here.
    /// </summary>
    public void SetData(StatsEntity valueBefore, StatsEntity valueAfter)
    {
        currentClassLevel.spriteName = valueAfter.rankLevel.ToString();    
        Utils.MakePixelPerfect(currentClassLevel, 36);

        currentClassLevelThree.spriteName = valueBefore.rankLevel.ToString();
        Utils.MakePixelPerfect(currentClassLevelThree, 28);

    }
    public UISprite GetCurrentClassLevelTow
    {
        get {
            return currentClassLevelTow;
        }
    }   
    public UISprite GetCurrentClassLevelThree
    {
        get {
            return currentClassLevelThree;
        }
    }   
 }   
