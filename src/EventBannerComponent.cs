/*
 * Wraps one event image entity as a banner that is shown or hidden by sliding or by plain
 * activation. SetData must run before Start or SetActiveBanner, since both read the entity. Start
 * finds the ButtonNameCustom two levels up and may open a custom balloon from the entity's keyword
 * data. On destroy it clears that button's HasDrawIcon flag.
 */
using System;
using FENVELIX;
using UnityEngine;

public class EventBannerComponent : MonoBehaviour
{
	private const float MOVE_TIME = 0.5f;
	private const string BANNER_BATTLE_NAME = "BattleRace";

	private EventImageItemEntity _entity;
	private ButtonNameCustom _parentNameCustom;
	
	public EventImageItemEntity Entity
	{
		get
		{
			return _entity;
		}
	}
	public void SetData(EventImageItemEntity data)
	{
		_entity = data;
	}

	public void SetActiveBanner(bool active){
		//Set Active Banner to Scenes Type only , BattleType maybe has not to cross effect yet
		if (Entity.IsSceneType && Entity.parent_id <= 0){
			DoEffectMove (!active);
		}
		else if(Entity.parent_id <= 0)
		{
			gameObject.SetActive(active);
		}
	}

	private void DoEffectMove (bool isMoveOut){
		
		gameObject.SetActive (true);

		Vector3 toPosition = Vector3.zero;

		// Sliding out moves off by the distance from the origin plus half the size. Example:
		// RIGHT_TO_LEFT with position.x = -100 and size.x = 200 moves 200 units left.
		if (isMoveOut) {
			toPosition = transform.localPosition;
			if(gameObject.GetComponent<SiderBannerComponent>() == null){
				switch (Entity.Direction) {
				case SLIDER_DIRECTION.RIGHT_TO_LEFT:
					toPosition.x -= Mathf.Abs(Entity.position.x) + Entity.size.x/2f;
					break;
				case SLIDER_DIRECTION.LEFT_TO_RIGHT:
					toPosition.x += Mathf.Abs(Entity.position.x) + Entity.size.x/2f;
					break;
				case SLIDER_DIRECTION.BOTTOM_TO_TOP:
					toPosition.y += Mathf.Abs(Entity.position.y) + Entity.size.y/2f;
					break;
				case SLIDER_DIRECTION.TOP_TO_BOTTOM:
					toPosition.y -= Mathf.Abs(Entity.position.y) + Entity.size.y/2f;
					break;
				}
			}else {
				// Objects carrying SiderBannerComponent always slide downward, whatever the
				// direction.
				toPosition.y -= Mathf.Abs(Entity.position.y) + Entity.size.y/2f;
			}
		} else {
			// Sliding in returns to the entity's stored position.
			toPosition = Entity.position;
		}
		
		TweenPosition tween = TweenPosition.Begin(gameObject, MOVE_TIME, toPosition);
		tween.method = UITweener.Method.EaseOut;
		// TweenPosition.Begin reuses an existing tween, so a stale move-out callback would
		// otherwise hide the banner after a later move-in.
		tween.onFinished.Clear();
		tween.onFinished.Add(new EventDelegate(delegate(){
			if (isMoveOut) {
				gameObject.SetActive(false);
			}
		}));
	}
	
	void Start()
	{	
		if(gameObject != null && gameObject.transform != null 
		   && gameObject.transform.parent != null && gameObject.transform.parent.parent != null)
		{
			Transform parentTransform = gameObject.transform.parent.parent;
			_parentNameCustom = parentTransform.GetComponent<ButtonNameCustom>();
		}
		RequestCustomAPI ();
	}
	public void RequestCustomAPI(){
		// Takes up to three startup values. A balloon is shown only when "ballon_type" data
		// exists, using its first entry and a depth one above the banner.
		string[] strTmp = _entity.GetDataFromKeyword (TextDefine.EventKeywordNaming.StartupAPI);
		if(strTmp != null) {

			string[] typeOfBalloon = _entity.GetDataFromKeyword("ballon_type");

			string value1 = strTmp.Length > 0 ? strTmp[0] : null;
			string value2 = strTmp.Length > 1 ? strTmp[1] : null;
			string value3 = strTmp.Length > 2 ? strTmp[2] : null;

			if(typeOfBalloon!=null)
			    BalloonCustomComponent.ShowCustomBalloon(value1,value2,value3,typeOfBalloon==null?null:typeOfBalloon[0],transform ,_entity.depth+1);
		}
	}	
	void OnDestroy(){
		if(_parentNameCustom!=null)
		{
			_parentNameCustom.HasDrawIcon = false;
		}
	}
}
