/*
 * Layout and behaviour data for one event image item. The anchor flags test whether a word is in
 * the anchor array. slide_direction is cast to SLIDER_DIRECTION to tell horizontal sliders from
 * vertical ones. The comma-separated keyword string drives the activity check, the update flags
 * and the key:value lookups in GetDataFromKeyword.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Values 0 to 3 in declaration order, which are the ints stored in slide_direction.
/// </summary>
public enum SLIDER_DIRECTION
{
	LEFT_TO_RIGHT,
	RIGHT_TO_LEFT,
	TOP_TO_BOTTOM,
	BOTTOM_TO_TOP
}

public class EventImageItemEntity : DataRow
{
	public int id;
	public int event_id;
	public int depth;
	public string[] anchor;
	public Vector3 position;
	public Vector2 size;
	public string action;
	public string image_url;
	public string keyword;
	public int parent_id;
	public int slide_direction;
	public float interval;
	public string scene_param;
	public string type;

	/// <summary>
	/// The anchor checks need anchor to be non-null, because Array.IndexOf throws on a null array.
	/// </summary>
	public bool IsAnchorRight { get { return Array.IndexOf(this.anchor, "right") >= 0;} }
	public bool IsAnchorTop { get { return Array.IndexOf(this.anchor, "top") >= 0;} }
	public bool IsAnchorLeft { get { return Array.IndexOf(this.anchor, "left") >= 0;} } 
	public bool IsAnchorBottom { get { return Array.IndexOf(this.anchor, "bottom") >= 0;} }
	
	public bool IsSliderHorizontal { get { return this.Direction == SLIDER_DIRECTION.LEFT_TO_RIGHT || this.Direction == SLIDER_DIRECTION.RIGHT_TO_LEFT; } }

	public bool IsSliderVertical { get { return this.Direction == SLIDER_DIRECTION.TOP_TO_BOTTOM || this.Direction == SLIDER_DIRECTION.BOTTOM_TO_TOP; } }

	/// <summary>
	/// The cast does not validate: slide_direction 7 gives an undefined value, and then both
	/// IsSliderHorizontal and IsSliderVertical are false.
	/// </summary>
	public SLIDER_DIRECTION Direction { get { return (SLIDER_DIRECTION)this.slide_direction; } }
	
	public bool IsActive(string key) {
		// Active when no key is given, when the item has no keywords, or when the keyword string
		// contains key as a substring, so key ab also matches keyword cab.
		return string.IsNullOrEmpty(key) || string.IsNullOrEmpty(this.keyword) || this.keyword.Contains(key);
	}
	
	public bool IsSliderBaner { get {return parent_id > 0;} } 

	public string[] Keywords { 
		get {
			// Empty pieces are dropped, so "a,,b" gives [a, b]; the pieces are not trimmed here.
			return string.IsNullOrEmpty(keyword) ? null : keyword.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		}
	}

	/// <summary>
	/// type must be non-null; any type that starts with scene counts.
	/// </summary>
	public bool IsSceneType { get { return this.type.StartsWith("scene");} }
	
	public bool IsUpdateUserStatus {
		get {
			// This and the three flags below are substring tests on the whole keyword string, so a
			// keyword name also matches inside a longer token.
			return !string.IsNullOrEmpty(this.keyword) 
				&& this.keyword.Contains(TextDefine.EventKeywordNaming.UpdateUserStatus);
		}
	}
	
	public bool IsUpdateBadgeNumber {
		get {
			return !string.IsNullOrEmpty(this.keyword) 
				&& this.keyword.Contains(TextDefine.EventKeywordNaming.UpdateBadgeNumber);
		}
	}
	
	public bool IsUpdateEventImage {
		get {
			return !string.IsNullOrEmpty(this.keyword) 
				&& this.keyword.Contains(TextDefine.EventKeywordNaming.UpdateEventImage);
		}
	}
	
	public bool IsRecallAPI {
		get {
			return !string.IsNullOrEmpty(this.keyword) 
				&& this.keyword.Contains(TextDefine.EventKeywordNaming.RecallAPIOnClose);
		}
	}
	
	public string[] GetDataFromKeyword(string key) {
		
		if(Keywords == null) return null;
		
		// Takes the first keyword whose trimmed text starts with key: with keyword "a:1:2,b:3" and
		// key a, it finds "a:1:2".
		string result = Array.Find(this.Keywords, (s) => {
			return s.Trim().StartsWith(key);
		});
		
		if (result != null) {
			// Splitting on colons and removing the first element equal to key leaves the values,
			// here [1, 2]. A keyword of just a leaves nothing, so null is returned. If the prefix
			// matched a longer name, such as "ab:1" for key a, nothing is removed.
			List<string> tmp = new List<string>(result.Trim().Split(":".ToCharArray(),StringSplitOptions.RemoveEmptyEntries));
			tmp.Remove(key);
			return tmp.Count == 0 ? null : tmp.ToArray();
		}
		
		return null;
	}
}
