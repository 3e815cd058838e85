using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------ 
//<システム名> 競馬クラシック 
//<ファイル名> RetireModel.cs
//<概  要> 引退年のモードル
//-------------------------------------------------------------------
/// <summary>
/// 引退年のモードル
/// </summary>
public class RetireModel : GameModel
{
    /// <summary>
    /// Created lazily and shared by every caller, so any data assigned to it lasts until it is
    /// cleared.
    /// </summary>
    private static RetireModel instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="RetireModel"/> class.
    /// </summary>
    public RetireModel() { }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static RetireModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RetireModel();
            }
            return instance;
        }
    }
    /// <summary>
    /// データ
    /// </summary>
    /// <param name="rst">データ．</param>
    /// <returns>The race data.</returns>
    protected override IDictionary GetRaceData(IDictionary rst)
    {
        return rst;
    }

    /// <summary>
    /// Receives the data.
    /// </summary>
    /// <param name="rst">RST.</param>
    public override void ReceiveData(IDictionary rst)
    {
        Debug.Log("recive data " + rst);
        IDictionary raceData = GetRaceData(rst);

        GetRaceInfo(raceData);
        GetHorse(raceData);
        if (callBack != null)
        {
            callBack("success");
        }
    }
}
