/*
 * Wraps server endpoints for resource versioning, recommendation and event images, ticker
 * messages, server configuration and the user menu layout. Each public request method fills a
 * dictionary of controller, function and numbered param entries and hands it to the inherited
 * Request. Some calls also pass post values or a private response handler from the region below,
 * which turns the returned JSON into entity objects for the caller's callback. The three recommend
 * loaders go through LoadJsonData instead: it prefers a cached JSON file under Utils.CachePath,
 * otherwise downloads one from a versioned URL, then feeds the dictionary to a loader that stores
 * results in DataManager. UpdateUserMenu stores the parsed layout in DataManager before raising
 * onUserMenuChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using FENVELIX.WelleVik.Modules;

using MiniJSON;


using UnityEngine;

namespace FENVELIX.WelleVik.API
{
	public sealed class ResourceAPI : AbstractAPI
    {
		/// <summary>
		/// Raised only by OnGetMenuLayout, after DataManager.menuLayout has been replaced and the
		/// caller's callback has run, so subscribers can read the new layout from DataManager.
		/// </summary>
		public event System.Action onUserMenuChange;

        /// <summary>
        /// Sends the locally known ROM id and version to the server; OnCheckResource parses the
        /// reply into a ResourceEntity.
        /// </summary>
        public void CheckResource (DelegateHttpCallback callback, string prev_rom_id, string prev_rom_version)
		{
			Dictionary<string, object> _url = new Dictionary<string, object> ();
			_url.Add ("controller", "resource_version");
			_url.Add ("function", "check");

			Dictionary<string, object> postValues = new Dictionary<string, object> ();
			postValues.Add ("prev_rom_id", prev_rom_id);
			postValues.Add ("prev_rom_verion", prev_rom_version);

			// When either previous value is null or empty, the stored resource version is reset
			// and the app version is added to the post values alongside the empty ROM fields.
			if (string.IsNullOrEmpty (prev_rom_id) || string.IsNullOrEmpty (prev_rom_version)) {
				ResourcesManager.Version.ResetVersion ();
				postValues.Add (TextDefine.HTTP.APP_VERSION, Define.GetAppVersion ());
			}

			Request (_url, OnCheckResource, callback, postValues);
		}

		/// <summary>
		/// OnGetRecommendImage turns the returned JSON array into a string array of image URLs.
		/// </summary>
		public void GetRecommendImage (DelegateHttpCallback callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object> ();
			_url.Add ("controller", "recommend");
			_url.Add ("function", "image_list");
			Request (_url, OnGetRecommendImage, callback);
		}

		public void GetEventImage (DelegateHttpCallback callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object> ();
			_url.Add ("controller", "event/icon");
			_url.Add ("function", "get_event_icon");
			// The scene name comes from Application.loadedLevelName here, whereas
			// GetEventTickerMessage takes it from its caller.
			_url.Add ("param1", Application.loadedLevelName);
			Request (_url, OnGetEventImage, callback);
		}

		/// <summary>
		/// Uses the generic Request overload, so OnGetEvenTickerMessage can deliver a
		/// List&lt;TickerMessageEntity&gt; to the callback.
		/// </summary>
		public void GetEventTickerMessage (string sceneName, DelegateHttpCallback<TickerMessageEntity> callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object> ();
			_url.Add ("controller", "event");
			_url.Add ("function", "show_ticker");
			_url.Add ("param1", sceneName);

			Request<TickerMessageEntity> (_url, OnGetEvenTickerMessage, callback);
		}

		/// <summary>
		/// Sends only a controller entry, with no function or params, and no response handler, so
		/// the callback receives the response as an IDictionary rather than a parsed entity.
		/// </summary>
		public void RequestCustomAPI (string customAPI,DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string,object> url = new Dictionary<string, object>();
			url.Add("controller",customAPI);

			Request(url,callback);
		}

        /// <summary>
        /// The URL template comes from Define.RESOURCE_TEXT_URL, with version formatted into it
        /// when the file has to be downloaded; LoadRecommendText consumes the result.
        /// </summary>
        public void GetRecommendText ( int version, string fileName, System.Action callback )
        {
			LoadJsonData( Define.RESOURCE_TEXT_URL, version, fileName, ( IDictionary dict ) =>
			{
				LoadRecommendText( dict, callback );
			} );
        }

		/// <summary>
		/// Tips data: LoadTipGame stores the parsed list in DataManager.listTips.
		/// </summary>
		public void GetTipLoadingRecommend (int version, string fileName, System.Action callback)
		{
			LoadJsonData( Define.RESOURCE_TIP_LOADING_URL, version, fileName, ( IDictionary dict ) =>
			{
				LoadTipGame(dict, callback);
			} );
		}

		/// <summary>
		/// Loading-screen card data: LoadTipHorse stores it in DataManager.LoadingAnimationList and
		/// starts caching each entry's image.
		/// </summary>
		public void GetLoadingRecommend (int version, string fileName, System.Action callback)
		{
			LoadJsonData( Define.RESOURCE_CARD_LOADING_URL, version, fileName, ( IDictionary dict ) =>
			{
				LoadTipHorse( dict, callback );
			} );
		}

		/// <summary>
		/// Replaces DataManager.LoadingAnimationList when dict["data"] is a JSON array, then asks
		/// the image cache to load every non-empty img_url_s, passing null as the first argument.
		/// The callback runs whether or not the dictionary was null or held an array, so callers
		/// continue either way.
		/// </summary>
		private void LoadTipHorse (IDictionary dict, System.Action callback)
		{
			if(dict != null)
			{
				if(dict["data"] is IList)
				{
					IList data = dict["data"] as IList;
					if(data != null)
					{
						List<LoadingScreenEntity> listByte = Utils.GetList<LoadingScreenEntity>(data);
						DataManager.LoadingAnimationList = listByte;
					}

					foreach (var loading in DataManager.LoadingAnimationList)
					{
						if (!string.IsNullOrEmpty(loading.img_url_s))
						{
							ModuleHandler.CacheImage.Load(null, loading.img_url_s);
						}
					}
				}
			}

			if (callback != null)
				callback ();
		}
		/// <summary>
		/// Same pattern without image caching: a JSON array under data replaces
		/// DataManager.listTips, anything else leaves it unchanged, and the callback still runs.
		/// </summary>
		private void LoadTipGame(IDictionary dict, System.Action callback)
		{
			if (dict != null)
			{
				if (dict["data"] is IList)
				{
					IList data = dict["data"] as IList;
					if (data != null)
					{
						DataManager.listTips = Utils.GetList<TipsBeforRace>(data);
					}
				}
			}

			if (callback != null)
				callback();
		}

        /// <summary>
        /// Expects data to be an object; when its AGREEMENT_MESSAGE entry is also an object, it
        /// becomes the agreement text. The callback runs whether or not any parsing took place.
        /// </summary>
        private void LoadRecommendText ( IDictionary dict, System.Action callback )
        {
            if (dict != null && dict [ "data" ] is IDictionary)
            {
                IDictionary data = ( IDictionary )dict [ "data" ];
                TextDefine define = Utils.GetObject<TextDefine>( data );
                if (data [ "AGREEMENT_MESSAGE" ] is IDictionary)
                {
                    LoadDataAgreement( ( IDictionary )data [ "AGREEMENT_MESSAGE" ] );
                }
            }

            if (callback != null)
                callback ();
        }

        /// <summary>
        /// Builds the agreement as a header item, then one item per entry of the data array, then a
        /// footer item, and stores it in DataManager.agreement only when data is non-null. The
        /// header text goes in the second constructor argument and the footer text in the first,
        /// each paired with an empty string. Example: header "H", two data entries and footer "F"
        /// give four items: ("", H), item1, item2, (F, ""). The header and footer keys must be
        /// present whenever data is, since ToString is called on them directly.
        /// </summary>
        private void LoadDataAgreement ( IDictionary agreement )
        {
            AgreementEntity define = new AgreementEntity ();
            if (agreement [ "data" ] != null)
            {
                ItemTextAgreement itemAgreementHead = new ItemTextAgreement ( string.Empty, agreement [ "header" ].ToString () );
                ItemTextAgreement itemAgreementFooter = new ItemTextAgreement ( agreement [ "footer" ].ToString (), string.Empty );
                define.item.Add( itemAgreementHead );

                IList data = ( IList )agreement [ "data" ];
                foreach (IDictionary item in data)
                {
                    define.item.Add( Utils.GetObject<ItemTextAgreement>( item ) );
                }

                define.item.Add( itemAgreementFooter );

                DataManager.agreement = define;
            }
        }

		/// <summary>
		/// Cache-first loader keyed by fileName inside Utils.CachePath. A cached file is read
		/// asynchronously. A readable result is delivered through Loom.QueueOnMainThread. A null
		/// result deletes the file and calls this method again, which then finds no file and takes
		/// the download branch.
		/// </summary>
		private void LoadJsonData ( string url, int version, string fileName, System.Action<IDictionary> callback )
		{
			string filePath = Path.Combine( Utils.CachePath, fileName);
			if (File.Exists( filePath ))
			{
				Utils.ReadFileIntoDictAsync( filePath, delegate( IDictionary dict ) {
					if (dict != null)
					{
						// Queues the result onto the main thread through Loom instead of calling
						// back from inside the asynchronous read.
						Loom.QueueOnMainThread( ()=>
						{
							callback( dict );
						});
					}
					else
					{
						File.Delete( filePath );

						LoadJsonData( url, version, fileName, callback );
					}
				});
			}
			else
			{
				// version only shapes the download URL through string.Format; the cache lookup
				// above uses fileName alone.
				ModuleHandler.Http.Request(string.Format(url, version), 
                                           null, 
                                           delegate(bool status, string error, string jsonData) {

                    IDictionary dict = null;

                    // The downloaded text is deserialised with MiniJSON, cast to IDictionary and
                    // written to the cache path. Any exception in these steps is swallowed, and
                    // callback runs with whatever dict holds, possibly null, which the loaders
                    // treat as no data.
                    try {
                        dict = ( IDictionary) Json.Deserialize(jsonData);
                        Utils.WriteTextToFileAsync(filePath, jsonData);
                    } catch {

                    }
                
                    callback(dict);
                });
			}
		}
	
		/// <summary>
		/// Posts the same prev_rom_id and prev_rom_verion keys as CheckResource, but to
		/// startup/check_rom_ver and without resetting the version; OnCheckServerUrl handles the
		/// reply.
		/// </summary>
		public void CheckServerUrl(DelegateHttpCallback callback, string prev_rom_id, string prev_rom_version)
		{
			Dictionary<string, object> _url = new Dictionary<string, object>();
			_url.Add("controller", "startup");
			_url.Add("function", "check_rom_ver");

			Dictionary<string, object> postValues = new Dictionary<string, object>();
			postValues.Add("prev_rom_id", prev_rom_id);
			postValues.Add("prev_rom_verion", prev_rom_version);

			Request(_url, OnCheckServerUrl, callback, postValues);
		}

		/// <summary>
		/// No response handler, so the callback receives the response dictionary directly.
		/// </summary>
		public void CheckTimeCallBackToServer(DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object>();
			_url.Add("controller", "startup");
			_url.Add("function", "check_time_open");

			Request(_url, callback);
		}

		/// <summary>
		/// Creates a cache entry for the lunch_gacha_animation key, with true and 7200 as the
		/// second and third path parameters.
		/// </summary>
		public void OpenLunchGachaAnimConfirmCallBackToServer (DelegateHttpCallbackDictionary callback)
		{
			Dictionary<string, object> _url = new Dictionary<string, object>();
			_url.Add("controller", "cache");
			_url.Add("function", "create");
			_url.Add("param1", "lunch_gacha_animation");
			_url.Add("param2", true);
			_url.Add("param3", 7200);
			Request(_url, callback);
		}

		/// <summary>
		/// The callback is optional; OnGetMenuLayout still updates DataManager.menuLayout and
		/// raises onUserMenuChange when none is given.
		/// </summary>
		public void UpdateUserMenu (DelegateHttpCallback callback = null)
		{
			Dictionary<string, object> _url = new Dictionary<string, object>();
			_url.Add("controller", "startup");
			_url.Add("function", "menu_layout");
			Request(_url, OnGetMenuLayout, callback);
		}

		#region -- handler response

		/// <summary>
		/// GetDictData extracts the data object; when it returns null, this handler makes no
		/// callback. Otherwise Utils.GetObject fills the entity first, and then several fields are
		/// set explicitly from the JSON, overwriting what GetObject put there. The keys status,
		/// cache_expire_duration (parsed as an int), intro_video, asset_url, rom and
		/// current_version with version and rom_version_id must all be present.
		/// </summary>
		private void OnCheckResource(IDictionary json, DelegateHttpCallback callback)
		{			
			IDictionary data = GetDictData(json, callback);
			
			if (data != null)
			{
				ResourceEntity resourceData = new ResourceEntity();
				if (data != null)
				{
					resourceData = Utils.GetObject<ResourceEntity>(data);
					resourceData.status = data["status"].ToString();
					resourceData.cache_expire_duration = int.Parse(data["cache_expire_duration"].ToString());
					resourceData.intro_video = data["intro_video"].ToString();
					resourceData.asset_url = data["asset_url"].ToString();
					resourceData.rom_version = data["rom"].ToString();

					IDictionary curent_version = (IDictionary)data["current_version"];
					resourceData.current_version = curent_version["version"].ToString();
					resourceData.rom_id = curent_version["rom_version_id"].ToString();
					
					// Only an OUT_OF_DATE status reads the update list, and only its first entry
					// supplies the target version and the optional changes list; updates
					// [{version:"1.3"}, {version:"1.2"}] set version to "1.3".
					if (resourceData.status == "OUT_OF_DATE")
					{
						Debug.Log("AAAAAAAA");
						IList updates = (IList)data["update"];
						if (updates.Count > 0)
						{
							IDictionary update = (IDictionary)updates[0];
							
							resourceData.version = update["version"].ToString();
							if (update["changes"] != null)
							{
								resourceData.changes = (IList)update["changes"];
							}							
						}
					}
				}
				
				if (callback != null)
				{
					callback(null, null, resourceData);
				}
			}
		}
		/// <summary>
		/// Each array element is converted with ToString. An empty array still calls back, with an
		/// empty imagesUrl.
		/// </summary>
		private void OnGetRecommendImage(IDictionary json, DelegateHttpCallback callback)
		{
			IList data = GetListData(json, callback);

			if (data != null)
			{
				RecommendImageEntity imageData = new RecommendImageEntity();
				List<string> imagesUrl = new List<string>();
				for (int i = 0; i < data.Count; i++)
				{
					imagesUrl.Add(data[i].ToString());
				}
				
				imageData.imagesUrl = imagesUrl.ToArray();
				if (callback != null)
				{
					callback(null, null, imageData);
				}
			}
		}
		/// <summary>
		/// The status field is not checked here; the presence of a data object decides the path.
		/// When data exists but ticker_list is not an array, no callback is made. Each ticker needs
		/// id, slide_direction, screen, interval, a three-element position, and anchor and message
		/// arrays.
		/// </summary>
		private void OnGetEvenTickerMessage(IDictionary json, DelegateHttpCallback<TickerMessageEntity> callback)
		{
			List<TickerMessageEntity> _result = new List<TickerMessageEntity> ();
			IDictionary data = json["data"] as IDictionary;

			if (data != null) 
			{
				IList tikerList = data["ticker_list"] as IList;

				if (tikerList != null)
				{
					foreach( var item in tikerList)
					{
						TickerMessageEntity tick = new TickerMessageEntity();
						IDictionary tempTicker = item as IDictionary;
						tick.id = Convert.ToInt32(tempTicker["id"]);
						tick.slide_direction = Convert.ToInt32(tempTicker["slide_direction"]);
						tick.screen = tempTicker["screen"].ToString();
						tick.interval = float.Parse (tempTicker[ "interval" ].ToString());

						IList tempPosition = tempTicker["position"] as IList;
						tick.position = new Vector3(float.Parse(tempPosition[0].ToString()), float.Parse(tempPosition[1].ToString()), float.Parse(tempPosition[2].ToString()));

						// tempPosition is reused to hold the anchor array, whose strings fill
						// tick.anchor.
						tempPosition = tempTicker["anchor"] as IList;
						IList tempMessage = tempTicker["message"] as IList;
						List<string> message = new List<string>();
						List<string> anchor = new List<string>();
						foreach(object str in tempMessage)
						{
							message.Add(str.ToString());
						}
						foreach(object str in tempPosition)
						{
							anchor.Add(str.ToString());
						}
						tick.anchor = anchor.ToArray();
						tick.arrMessage = message.ToArray();
						_result.Add(tick);
					}
					if (callback != null)
					{
						callback(null, null, _result);
					}
				}
			} 
			else {
				if (callback != null)
				{
					// Error path: the response's error and status strings become the first two
					// callback arguments.
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}	
			}
		}
		/// <summary>
		/// Success is decided by the status field. A success without a data object still calls
		/// back, with an EventImageEntity whose event_id and data are left unset.
		/// </summary>
		private void OnGetEventImage(IDictionary json, DelegateHttpCallback callback)
		{
			if (json[TextDefine.HTTP.STATUS].ToString() == TextDefine.HTTP.SUCCESS) 
			{
				EventImageEntity res = new EventImageEntity();
				IDictionary data = json["data"] as IDictionary;
				if (data != null)
				{
					res.event_id = Convert.ToInt32(data["event_id"]);
					List<EventImageSceneEntity> listScene = new List<EventImageSceneEntity>();
					IList eventData = data["event_data"] as IList;
					foreach (var scene in eventData)
					{
						IDictionary itemScene = scene as IDictionary;
						EventImageSceneEntity sceneItem = new EventImageSceneEntity();
						sceneItem.type = itemScene["type"].ToString();
						// When name is missing or not an array, sceneItem.name keeps its initial
						// contents.
						if(itemScene["name"] is IList)
						{
							IList name = (IList)itemScene["name"];
							
							for(int i = 0; i < name.Count; i++)
							{
								sceneItem.name.Add(name[i].ToString());
							}
						}
						sceneItem.in_scene = itemScene["in_scene"].ToString();
						List<EventImageItemEntity> listItem = new List<EventImageItemEntity>();
						IList itemList = itemScene["icons"] as IList;
						foreach(var item in itemList)
						{
							IDictionary itemIcon = item as IDictionary;
							EventImageItemEntity itemIt = new EventImageItemEntity();
							itemIt.id = Convert.ToInt32(itemIcon["id"]);
							// Each icon takes its scene's type rather than a type from the icon
							// JSON.
							itemIt.type = sceneItem.type;
							itemIt.event_id = Convert.ToInt32(itemIcon["event_id"]);
							itemIt.depth = Convert.ToInt32(itemIcon["depth"]);
							itemIt.action = itemIcon["icon_action"].ToString();
							itemIt.image_url = itemIcon["icon_url"].ToString();
							itemIt.keyword = itemIcon["keyword"].ToString();
							itemIt.parent_id = Convert.ToInt32(itemIcon["parent_id"]);
							itemIt.slide_direction = Convert.ToInt32(itemIcon["slide_direction"]);
							itemIt.interval = float.Parse(itemIcon["interval"].ToString());
							// scene_param is optional and is left unset when the key is missing or
							// null.
							if(itemIcon.Contains("scene_param") && itemIcon["scene_param"] != null)
							{
								itemIt.scene_param = itemIcon["scene_param"].ToString();
							}

							// position is read as x, y, z and size as width, height, each element
							// via ToString then float.Parse, so [10, 20.5, 0] gives Vector3(10,
							// 20.5, 0).
							IList tempPosition = itemIcon["position"] as IList;
							itemIt.position = new Vector3(float.Parse(tempPosition[0].ToString()), float.Parse(tempPosition[1].ToString()), float.Parse(tempPosition[2].ToString()));
							
							tempPosition = itemIcon["size"] as IList;
							itemIt.size = new Vector2(float.Parse(tempPosition[0].ToString()), float.Parse(tempPosition[1].ToString()));
							tempPosition = itemIcon["anchor"] as IList;

							List<string> anchor = new List<string>();
							foreach(object str in tempPosition)
							{
								anchor.Add(str.ToString());
							}
							itemIt.anchor = anchor.ToArray();
							listItem.Add(itemIt);
						}
						sceneItem.icons = listItem.ToArray();
						listScene.Add(sceneItem);
					}
					res.data = listScene.ToArray();
				}
				if (callback != null)
				{
					callback(null, null, res);
				}	
			} else {
				if (callback != null)
				{
					callback(json[TextDefine.HTTP.ERROR].ToString(), json[TextDefine.HTTP.STATUS].ToString(), null);
				}	
			}
		}

		/// <summary>
		/// Parsing is left entirely to the inherited DispatchToDataRow, with ServerConfigEntity as
		/// the row type.
		/// </summary>
		private void OnCheckServerUrl (IDictionary json, DelegateHttpCallback callback)
		{
			DispatchToDataRow<ServerConfigEntity>(json, callback);
		}

		/// <summary>
		/// A missing or non-array layout gives an empty item list rather than null. Listeners see
		/// this order: DataManager is updated first, then the caller's callback runs, then
		/// onUserMenuChange fires.
		/// </summary>
		private void OnGetMenuLayout (IDictionary json, DelegateHttpCallback callback)
		{
			IDictionary data = GetDictData(json, callback);
			
			if (data != null)
			{
				MenuLayoutEntity entity = new MenuLayoutEntity();

				entity.items = new List<MenuItemEntity>();
				if (data.Contains("layout") && data["layout"] is IList)
					entity.items = Utils.GetList<MenuItemEntity>((IList) data["layout"]);

				DataManager.menuLayout = entity;

				if (callback != null)
					callback (null,null, entity);

				if (onUserMenuChange != null)
					onUserMenuChange ();
			}
		}

		#endregion
	}
}
