/*
 * Fetches a named story script from the "event" controller and turns its lines into NaviEntity
 * objects on an EventEntity. Each line's "c" value becomes the case name, and its "p" value is
 * stored in one of three fields depending on whether it is an object, a list or anything else.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENVELIX.WelleVik.API
{
	public sealed class NaviSerifAPI : AbstractAPI
	{
		public NaviSerifAPI ()
		{

		}

		public void GetNaviSerif(string naviName, DelegateHttpCallback callback)
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add("controller", "event");
			post.Add("function", "story");
			post.Add("param1", "get_by_name");
				post.Add("param2", naviName);

			Request(post, OnGetNaviSerif, callback);
		}
		
        #region private methods

		/// <summary>
		/// The lines sit two levels down, at data["data"]["lines"], while the outer "data" object
		/// itself maps onto EventEntity.
		/// </summary>
		void OnGetNaviSerif(IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			if (data != null)
			{
				EventEntity eventNavi = Utils.GetObject<EventEntity>(data);
                IDictionary dataReal = (IDictionary)data["data"];
                IList gameSerif = (IList)dataReal["lines"];
                foreach (IDictionary item in gameSerif)
                {
				    NaviEntity naviEntity = new NaviEntity( );
                    naviEntity.caseName = item["c"].ToString();
                    // Only one of parameters, list_parameters or parameter is set per line, chosen
                    // by the runtime type of "p". A number, for instance, is kept in parameter as
                    // its string form.
                    if (item["p"] is IDictionary)
                    {
                        naviEntity.parameters = (IDictionary)item["p"];
                    }
                    else if (item["p"] is IList)
                    {
                        naviEntity.list_parameters = (IList)item["p"];
                    }
                    else
                    {
                        naviEntity.parameter = item["p"].ToString();
                    }
                     eventNavi.naviEntities.Add(naviEntity);
                }

                
                if (callback != null)
					callback (null, null, eventNavi);
			}

		}

        #endregion
    }
}
