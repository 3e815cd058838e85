/*
 * Requests one page of news and hands the caller a list of NewsEntity. Each entry of the reply's
 * inner "data" array maps directly onto a NewsEntity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	public sealed class NewsAPI : AbstractAPI
	{
        public NewsAPI()
		{
		}

        /// <summary>
        /// The argument order is (page, limit), but limit is posted as param1 and page as param2.
        /// For example, GetNewsList(2, 10) sends param1 = 10 and param2 = 2.
        /// </summary>
        public void GetNewsList(int page, int limit, DelegateHttpCallback<NewsEntity> callback)
        {
            Dictionary<string, object> post = new Dictionary<string, object>();

            post.Add("controller", "news");

            post.Add("function", "news_list");
            post.Add("param1", limit);
            post.Add("param2", page);

            Request<NewsEntity>(post, OnReceiveNewsList, callback);
        }

        #region private methods
        void OnReceiveNewsList(IDictionary json, DelegateHttpCallback<NewsEntity> callback)
        {
            IDictionary data = GetDictData<NewsEntity>(json, callback);
            if (data != null)
            {
                IList newsList = (IList)data["data"];
                List<NewsEntity> news = new List<NewsEntity>();
                // Unlike the partner list in HorseDetailAPI, a null or empty array still calls
                // back with an empty list rather than null.
                if (newsList != null && newsList.Count > 0)
                {
                    foreach (IDictionary item in newsList)
                    {
                        NewsEntity newsData = Utils.GetObject<NewsEntity>(item);
                        news.Add(newsData);
                    }
                }

                if (callback != null)
                    callback(null, null, news);
            }
        }
        #endregion
    }
}
