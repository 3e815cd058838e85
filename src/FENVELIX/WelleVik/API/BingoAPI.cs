/*
 * Fetches the bingo sheet for a mode and passes it to the caller as a BingoSheetEntity whose
 * layout and flip-cell lists are filled in. GetBingoInfo sends a confirm-key request and names
 * OnGetBingoInfo as its handler, along with the caller's callback. OnGetBingoInfo then receives
 * that same callback with the JSON reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API
{
    public sealed class BingoAPI : AbstractAPI
    {
        public BingoAPI() : base()
        {
        }

        public void GetBingoInfo(int mode, DelegateHttpCallback callback)
        {
            Dictionary<string, object> paramRequestBingo = new Dictionary<string, object>();

            paramRequestBingo.Add("controller", "event/bingo");
            paramRequestBingo.Add("function", "get_bingo_info");
            paramRequestBingo.Add("param1", mode);
       
            RequestWithConfirmkey(paramRequestBingo, OnGetBingoInfo, callback);
        }

        private void OnGetBingoInfo(IDictionary json, DelegateHttpCallback callback)
        {
            IDictionary dataRow = GetDictData(json, callback);

            // When GetDictData returns null, no entity is built and this handler never invokes the
            // callback.
            if (dataRow != null)
            {
                BingoSheetEntity ret = Utils.GetObject<BingoSheetEntity>(dataRow);

                // Each list is mapped only when its key exists and is non-null; otherwise the
                // field keeps whatever GetObject set.
                if (dataRow.Contains("layout") && dataRow["layout"] != null)
                {
                    ret.layoutList = Utils.GetList<BingoCellEntity>(dataRow["layout"] as IList);
                }
                if (dataRow.Contains("flip_cell") && dataRow["flip_cell"] != null)
                {
                    ret.bingoCellFlipList = Utils.GetList<BingoCellFlipEntity>(dataRow["flip_cell"] as IList);
                }

                if (callback != null)
                {
                    callback(null, null, ret);
                }
            }
        }
    }
}
