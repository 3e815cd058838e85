/*
 * Loads event banner data, either from a server request or from an already parsed dictionary, and
 * builds NGUI widgets that show the banners in the current scene or under named buttons.
 * GetLatestEvent and FetchEventDataFromSpecialCase both fill eventImages. DrawIcon then filters
 * the scene icons and builds each one through CreateWidget, SetAnchor and BindingData, while
 * _DrawIconButton does the same for ButtonNameCustom buttons. Every banner component created is
 * kept in eventItems, so DeleteAllIcon and ActiveKeyword can reach it later. A scene change clears
 * the keyword filter and fetches the data again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FENVELIX.WelleVik.Modules.CacheImage;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EventImageManager : FENVELIX.Singleton<EventImageManager>
{
	/// <summary>
	/// Layer index used both to pick the UI camera in FindCamera and as the fallback layer; Unity's
	/// built-in UI layer is 5.
	/// </summary>
	public const int DEFAULT_LAYER_UI = 5;
	
	/// <summary>
	/// Reads through to the last loaded data, so it requires eventImages to have been set by a
	/// successful request or by FetchEventDataFromSpecialCase.
	/// </summary>
	public EventImageSceneEntity[] EventButton{
		get{
			return eventImages.data;
		}
	}

	/// <summary>
	/// Set by FindCamera; its transform is the parent of every top-level scene icon.
	/// </summary>
	Camera camera;
	/// <summary>
	/// Null until data arrives; GetEventIcons and GetEventIconsButton return empty arrays while it
	/// is null.
	/// </summary>
	EventImageEntity eventImages;

	/// <summary>
	/// Filter applied by OnAfterCreate to banners created later; reset to empty on every scene
	/// change.
	/// </summary>
	private string currentKeyword = string.Empty;

	/// <summary>
	/// Holds every EventBannerComponent made by BindingData, including slider items, so they can be
	/// filtered, found by id or destroyed together.
	/// </summary>
	private List<EventBannerComponent> eventItems = new List<EventBannerComponent>();
	

    /// <summary>
    /// Fetches once for the starting scene; later scenes are covered by the activeSceneChanged
    /// handler registered here.
    /// </summary>
    void Awake()
    {
        GetLatestEvent();
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    private void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    /// <summary>
    /// Does nothing in scenes that SCENE.IsSceneWithoutToken reports and in GamePlay. The loading
    /// indicator is switched off only while the request is issued and is restored straight after
    /// the call, not in the callback.
    /// </summary>
    public void GetLatestEvent()
	{
        if (!SCENE.IsSceneWithoutToken(Application.loadedLevelName) && "GamePlay" != Application.loadedLevelName)
        {
            HttpRequest.isShowLoading = false;
            ModuleHandler.API.Resource.GetEventImage(new DelegateHttpCallback((string error, string message, DataRow data) =>
            {
                // On success the new data replaces the old, the scene icons are redrawn for the
                // scene loaded at callback time, and a button draw is queued for every name of
                // each button entry.
                if (string.IsNullOrEmpty(error) && data != null)
                {
                    eventImages = (EventImageEntity)data;
                    StartCoroutine(DrawIcon(Application.loadedLevelName));
                    foreach (EventImageSceneEntity x in eventImages.data)
                    {
                        if (x.IsButton)
                        {
                            foreach (string s in x.name)
                                DrawIconButton(s);
                        }
                    }
                }
            }));
            HttpRequest.isShowLoading = true;
        } 
    }

    /// <summary>
    /// Builds the same data shape from a dictionary with event_id and an event_data list whose
    /// entries carry type, name, in_scene and icons. Missing keys or malformed numbers make
    /// Convert, float.Parse or ToString throw. Unlike GetLatestEvent it does not redraw scene
    /// icons; it only queues button icons.
    /// </summary>
    public void FetchEventDataFromSpecialCase(IDictionary eventData)
    {
        EventImageEntity obj = new EventImageEntity();
        if (eventData != null)
        {
            obj.event_id = Convert.ToInt32(eventData["event_id"]);

            List<EventImageSceneEntity> eventDatas = new List<EventImageSceneEntity>();
            IList list = (eventData["event_data"] as IList);
            foreach (object elemenent in list)
            {
                IDictionary item = (elemenent as IDictionary);

                EventImageSceneEntity objItem = new EventImageSceneEntity();
                objItem.type = item["type"].ToString();
                // When name is not a list, no names are added for this entry.
                if (item["name"] is IList)
                {
                    IList listName = (IList)item["name"];
                    for (int i = 0; i < listName.Count; i++)
                    {
                        objItem.name.Add(listName[i].ToString());
                    }
                }
                objItem.in_scene = item["in_scene"].ToString();

                List<EventImageItemEntity> itemObj = new List<EventImageItemEntity>();
                IList objIcons = (item["icons"] as IList);
                foreach (object element in objIcons)
                {
                    IDictionary obj1 = (element as IDictionary);
                    EventImageItemEntity imageItem = new EventImageItemEntity();
                    imageItem.id = Convert.ToInt32(obj1["id"]);
                    // Each icon takes its entry's type rather than reading one of its own.
                    imageItem.type = objItem.type;
                    imageItem.event_id = Convert.ToInt32(obj1["event_id"]);
                    imageItem.depth = Convert.ToInt32(obj1["depth"]);
                    imageItem.action = obj1["icon_action"].ToString();
                    imageItem.image_url = obj1["icon_url"].ToString();
                    imageItem.keyword = obj1["keyword"].ToString();

                    IList posArray = obj1["position"] as IList;
                    // position must hold three numbers and size two; for example [10, -20, 0]
                    // gives a local position of (10, -20, 0).
                    imageItem.position = new Vector3(float.Parse(posArray[0].ToString()), float.Parse(posArray[1].ToString()), float.Parse(posArray[2].ToString()));
                    posArray = obj1["size"] as IList;
                    imageItem.size = new Vector2(float.Parse(posArray[0].ToString()), float.Parse(posArray[1].ToString()));

                    posArray = obj1["anchor"] as IList;
                    List<string> anchors = new List<string>();
                    foreach (object t in posArray)
                    {
                        anchors.Add(t.ToString());
                    }
                    imageItem.anchor = anchors.ToArray();

                    itemObj.Add(imageItem);
                }
                objItem.icons = itemObj.ToArray();
                eventDatas.Add(objItem);

                // These draws run at end of frame, so they see eventImages after the assignment at
                // the end of this method.
                if (objItem.IsButton)
                {
                    foreach (string s in objItem.name)
                        DrawIconButton(s);
                }
            }

            obj.data = eventDatas.ToArray();
            eventImages = obj;
        }
    }

    /// <summary>
    /// Collects icons of scene entries whose first name equals sceneName. An icon with event_id
    /// &lt;= 0 is always taken; any other icon only when it matches the top-level event_id. Icons
    /// already collected are skipped.
    /// </summary>
    EventImageItemEntity[] GetEventIcons(string sceneName)
	{
		List<EventImageItemEntity> eventListImage = new List<EventImageItemEntity>();
        if(eventImages != null)
        {
		    foreach (EventImageSceneEntity item in eventImages.data)
		    {
			    if (item.IsScene && item.name[0] == sceneName)
			    {
				    foreach (EventImageItemEntity icon in item.icons)
				    {
					    if (!eventListImage.Contains(icon))
					    {
						    if (icon.event_id <= 0 || icon.event_id == eventImages.event_id)
						    {
							    eventListImage.Add(icon);
						    }
					    }
				    }
			    }
		    }
        }
		return eventListImage.ToArray();
	}

	/// <summary>
	/// Same event_id rule, but only for button entries whose in_scene is the loaded scene and whose
	/// name list contains buttonName. Unlike the scene lookup, duplicates are not removed.
	/// </summary>
	EventImageItemEntity[] GetEventIconsButton(string buttonName)
	{
		List<EventImageItemEntity> eventListImage = new List<EventImageItemEntity>();
        if(eventImages != null)
        {
		    foreach (EventImageSceneEntity item in eventImages.data)
		    {
			    string name = item.name.Find(x => x == buttonName);

			    if (Application.loadedLevelName == item.in_scene 
				    && item.IsButton 
				    && name == buttonName)
			    {
				    foreach (EventImageItemEntity icon in item.icons)
				    {
					    if (icon.event_id <= 0 || icon.event_id == eventImages.event_id)
					    {
						    eventListImage.Add(icon);
					    }
				    }
			    }
		    }
        }
		return eventListImage.ToArray();
	}

	void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
	{
		currentKeyword = string.Empty;
		GetLatestEvent();
	}

	/// <summary>
	/// Clears existing banners and waits until end of frame before rebuilding. If no camera is
	/// found, nothing is drawn. Icons with parent_id &lt;= 0 become top-level widgets; the rest go
	/// to the slider list.
	/// </summary>
	IEnumerator DrawIcon(string sceneName)
	{
		DeleteAllIcon();
		yield return new WaitForEndOfFrame();

		EventImageItemEntity[] arrayIcon = GetEventIcons(sceneName);
		List<EventImageItemEntity> listSliderBanner = new List<EventImageItemEntity>();
		if (arrayIcon.Length > 0)
		{
			FindCamera();
			if (null != camera)
			{
				foreach (EventImageItemEntity item in arrayIcon)
				{
					if (item.parent_id <= 0)
						CreateIcon(item);
					else
						listSliderBanner.Add(item);
				}

				// Started even for an empty list, in which case it only waits.
				StartCoroutine(CreateSliderBannerEvent(listSliderBanner));
			}
		}
	}

	/// <summary>
	/// The half-second wait outlasts the 0.01-second wait in SetAnchor, so parent banners are
	/// already in eventItems when they are looked up. Each parent gets a single
	/// SiderBannerComponent, which is handed the whole list.
	/// </summary>
	IEnumerator CreateSliderBannerEvent(List<EventImageItemEntity> listSliderBanner)
	{
		yield return new WaitForSeconds(0.5f);
		foreach (EventImageItemEntity item in listSliderBanner)
		{
			EventBannerComponent parentOj = Instance.eventItems.Find(p => p.Entity.id == item.parent_id);
			if (null != parentOj)
			{
				if (parentOj.gameObject.GetComponent<SiderBannerComponent>() == null)
				{

					SiderBannerComponent sliderBanner = parentOj.gameObject.AddComponent<SiderBannerComponent>();
					sliderBanner.CreateBanner(parentOj, listSliderBanner.ToArray());
				}
			}
		}
	}

	public void DrawIconButton(string buttonName, ButtonNameCustom btnCustom = null)
	{
		StartCoroutine(_DrawIconButton(buttonName, btnCustom));
	}

	/// <summary>
	/// Waiting until end of frame lets buttons of a newly loaded scene exist. Without a given
	/// button, the first active ButtonNameCustom with a matching name is used. HasDrawIcon stops a
	/// button from being drawn twice. SetEventObject is called even with an empty array.
	/// </summary>
	IEnumerator _DrawIconButton(string buttonName, ButtonNameCustom btnCustom = null)
	{
		yield return new WaitForEndOfFrame();

		bool isButtonHaveDraw = false;
		if (null == btnCustom)
			btnCustom = System.Array.Find(UnityEngine.Object.FindObjectsOfType<ButtonNameCustom>(), p => p.ButtonName == buttonName && null != p.transform && p.gameObject.activeInHierarchy);
		if (null != btnCustom)
			isButtonHaveDraw = btnCustom.HasDrawIcon;

		if (btnCustom != null && !isButtonHaveDraw)
		{
			EventImageItemEntity[] arrayIcon = GetEventIconsButton(buttonName);
			List<Transform> listObject = new List<Transform>();
			if (arrayIcon.Length > 0)
			{
				foreach (EventImageItemEntity item in arrayIcon)
				{
					listObject.Add(CreateButtonIcon(btnCustom, item));
				}
			}
			btnCustom.SetEventObject(listObject.ToArray());
		}
	}

	/// <summary>
	/// Takes the first UICamera on the UI layer whose root has no ScriptLongLoadingManager and that
	/// is not a popup camera, then falls back to NGUITools.FindCameraForLayer.
	/// </summary>
	void FindCamera()
	{
		List<UICamera> subValues = new List<UICamera>();
		foreach (UICamera ui in UnityEngine.Object.FindObjectsOfType<UICamera>())
		{
			if (ui.gameObject.layer == DEFAULT_LAYER_UI)//Layer .2D UI
			{
				GameObject parentObj = NGUITools.GetRoot(ui.gameObject);
				bool isScriptPopup = ui.GetComponent<ScriptCameraPopup>() != null || (ui.transform.parent != null && ui.transform.parent.GetComponent<AbstractPopup>() != null);
				if (parentObj != null && parentObj.GetComponent<ScriptLongLoadingManager>() == null && !isScriptPopup)
				{
					camera = ui.GetComponent<Camera>();
					break;
				}
			}
		}

		if (null == camera)
			camera = NGUITools.FindCameraForLayer(DEFAULT_LAYER_UI);
	}

	Transform CreateIcon(EventImageItemEntity item)
	{
		return CreateWidget(camera.transform, item).transform;
	}

	#region #Event banner
	private Transform CreateButtonIcon(ButtonNameCustom buttonObj, EventImageItemEntity item)
	{
		buttonObj.HasDrawIcon = true;
		return CreateWidget(buttonObj.transform, item).transform;
	}
	#endregion

	/// <summary>
	/// Starts as an empty widget stretched to the parent with zero offsets. SetAnchor later sets
	/// the real offsets and adds the content. When IsPrefab reports true, the widget is not
	/// parented and is destroyed at end of frame.
	/// </summary>
	UIWidget CreateWidget(Transform parentObject, EventImageItemEntity item)
	{
		GameObject widgetOj = new GameObject(string.Format("Widget_Icon_{0}", item.id), new Type[] { typeof(UIWidget) });

		if (!IsPrefab(parentObject))
		{
			widgetOj.transform.parent = parentObject;
			widgetOj.transform.localPosition = Vector3.zero;
			widgetOj.transform.localScale = Vector3.one;
		}
		else
		{
			StartCoroutine(DestroyTemp(widgetOj));
		}
		UIWidget widget = widgetOj.GetComponent<UIWidget>();
		widget.SetAnchor(parentObject.gameObject, 0, 0, 0, 0);

		StartCoroutine(SetAnchor(item, widget, parentObject));

		return widget;
	}

	IEnumerator DestroyTemp(GameObject obj)
	{
		yield return new WaitForEndOfFrame();
		DestroyImmediate(obj);
	}

	/// <summary>
	/// Temp is placed under the same parent, so any object with a parent has a sibling. Moving This
	/// to int.MaxValue then leaves it at index 1 or more, and it is moved back afterwards. Index 0
	/// means the move had no effect. Temp is destroyed in every case.
	/// </summary>
	bool IsPrefab(Transform This)
	{
		GameObject Temp = new GameObject();
		try
		{
			Temp.transform.parent = This.parent;
			int SiblingIndex = This.GetSiblingIndex();
			// Moving an object set as child of something else to position 'int.MaxValue' will always move it to the end of the sibling collection and because 'int.MaxValue' is much more likely to be greater than the children count.
			This.SetSiblingIndex(int.MaxValue);
			if (This.GetSiblingIndex() == 0)
			{
				// We are prefab!
				return true;
			}
			This.SetSiblingIndex(SiblingIndex);
			return false;
		}
		finally
		{
			DestroyImmediate(Temp);
		}
	}

	/// <summary>
	/// Binds the item directly under parentObject and adds UIDragScrollView so that dragging over
	/// it scrolls the enclosing view.
	/// </summary>
	public void CreateSliderItem(Transform parentObject, EventImageItemEntity item)
	{
		GameObject itemOj = BindingData(item, parentObject);
		itemOj.AddComponent<UIDragScrollView>();
	}

	/// <summary>
	/// The short wait lets NGUI size the widget. A size of 2x2 is treated as unsized, and the
	/// parent's BoxCollider size is used when one exists. For example, width 100 with IsAnchorRight
	/// gives a left offset of 100 and a right offset of 0.
	/// </summary>
	IEnumerator SetAnchor(EventImageItemEntity item, UIWidget widget, Transform parentObj)
	{
		yield return new WaitForSeconds(0.01f);

		Vector2 localSize = widget.localSize;
		if(localSize == Vector2.one * 2 && parentObj.GetComponent<BoxCollider>() != null)
		{
            BoxCollider collider = parentObj.GetComponent<BoxCollider>();
            localSize = new Vector2(collider.size.x, collider.size.y);
        }
		int left = item.IsAnchorRight ? (int)localSize.x : 0;
		int right = item.IsAnchorLeft ? -(int)localSize.x : 0;
		int top = item.IsAnchorBottom ? -(int)localSize.y : 0;
		int bottom = item.IsAnchorTop ? (int)localSize.y : 0;

		widget.SetAnchor(parentObj.gameObject, left, bottom, right, top);
		// Anchors are computed once at start instead of every frame.
		widget.updateAnchors = UIRect.AnchorUpdate.OnStart;

		BindingData(item, widget.transform);
	}


	/// <summary>
	/// Creates a UITexture object with an EventBannerComponent and registers it in eventItems. The
	/// image loads asynchronously through the cache, and the texture and size are applied only on
	/// success. An item with an action also gets a collider, a GUIButton, and scaling to 0.92 while
	/// pressed, and any existing UIButton is disabled.
	/// </summary>
	GameObject BindingData(EventImageItemEntity item, Transform parentObj)
	{
		GameObject itemOj = new GameObject("event_icon_" + item.id, new Type[] { typeof(UITexture) });

		EventBannerComponent dataView = itemOj.AddComponent<EventBannerComponent>();
		dataView.SetData(item);
		eventItems.Add(dataView);
		
		itemOj.transform.parent = parentObj;
		itemOj.transform.localPosition = item.position;
		itemOj.transform.localScale = Vector3.one;
		if (!string.IsNullOrEmpty(item.image_url))
		{
			UITexture texture = itemOj.GetComponent<UITexture>();
			texture.depth = item.depth;

			ModuleHandler.CacheImage.Load( (UITexture)null, item.image_url,
				( image, status, message ) =>
				{
					if( status )
					{
						texture.mainTexture = image;
						texture.SetDimensions( (int)item.size.x, (int)item.size.y );
					}
				}, 0f, true );
		}
		
		if (!string.IsNullOrEmpty(item.action))
		{
			// Add Collider
			NGUITools.AddWidgetCollider( itemOj );
			// Add GUIButton
			var button = itemOj.AddComponent<GUIButton>();
			// Add Scale
			var buttonScale = itemOj.AddComponent<UIButtonScale> ();
			// Remove default button script
			var defaultButton = itemOj.GetComponent<UIButton>();
			if (null != defaultButton)
			{
				defaultButton.enabled = false;
			}

			buttonScale.hover = Vector3.one;
			buttonScale.pressed = new Vector3 (0.92f, 0.92f, 0.92f);

			// The click does something only once the tutorial is COMPLETE. The action is read as a
			// URL, which opens the web view or a balloon callback, then as a scene name to jump
			// to, and otherwise as message text whose every button closes the box.
			button.onClick = () =>
			{
				DataManager.gachaIDForBannerParam = string.Empty;

				if( TutorialControl.currentState == TutorialPharse.COMPLETE ){
					DataManager.lastChooseEventImage = item;
					if (Utils.IsUrlValid(item.action))
					{
						// After the web view closes, this banner's component requests its custom
						// API again.
						if (item.IsRecallAPI)
						{
							WebViewManager.Instance.afterClose = () =>
							{
								dataView.RequestCustomAPI();
							};
						}

						// A balloon with a callback takes precedence over opening the web view.
						BalloonCustomComponent objectCustom = parentObj.GetComponentInChildren<BalloonCustomComponent>();
						if (null != objectCustom)
						{
							if (objectCustom.HasCallback())
								objectCustom.DoCallback();
							else
								WebViewManager.Instance.Show(item.action, item.IsUpdateBadgeNumber
									, item.IsUpdateUserStatus, item.IsUpdateEventImage, string.Empty); //mở link webview
						}
						else
							WebViewManager.Instance.Show(item.action, item.IsUpdateBadgeNumber
									, item.IsUpdateUserStatus, item.IsUpdateEventImage, string.Empty); //mở link webview
					}
					else if (SCENE.IsSceneName(item.action))
					{
						// Only a jump to GachaFinal carries scene_param; every other click leaves
						// it empty.
						if (item.action == "GachaFinal")
						{
							DataManager.gachaIDForBannerParam = item.scene_param;
						}
						PopupManager.commandJump(item.action); //jump đến Scene
					}
					else
					{
						MessageBox.Instance.Show(MessageBox.MessageType.YES, item.action,
							() =>
							{
								MessageBox.Instance.Hide();
							},
							() =>
							{
								MessageBox.Instance.Hide();
							},
							() =>
							{
								MessageBox.Instance.Hide();
							}); //Hiện message không link
					}
				}
			};
		}
		OnAfterCreate(item, dataView);
		return itemOj;
	}

	/// <summary>
	/// Applies the current keyword, so banners created after ActiveKeyword still follow the filter.
	/// </summary>
	void OnAfterCreate(EventImageItemEntity entity, EventBannerComponent dataView)
	{
		dataView.gameObject.SetActive(entity.IsActive(currentKeyword));
	}

	/// <summary>
	/// Destroys immediately so that icons rebuilt in the same flow don't overlap the old ones. The
	/// null check skips banners Unity has already destroyed, for example on scene unload.
	/// </summary>
	private void DeleteAllIcon()
	{
		if (eventItems.Count > 0)
		{
			for (int i = eventItems.Count - 1; i >= 0; i--)
			{
				if (eventItems[i] != null)
					DestroyImmediate(eventItems[i].gameObject);
				eventItems.RemoveAt(i);
			}
			eventItems.Clear();
		}
	}

	/// <summary>
	/// Stores the keyword for banners created later and applies it to existing ones, skipping any
	/// that have been destroyed.
	/// </summary>
	public void ActiveKeyword(string keyword)
	{
		currentKeyword = keyword;
		foreach (var item in eventItems)
		{
			if (item != null && item.gameObject != null)
				item.SetActiveBanner(item.Entity.IsActive(keyword));
		}
	}
}
