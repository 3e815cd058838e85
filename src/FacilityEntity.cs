/*
 * Holds one facility's state as returned by the server, joined with its master data, and derives
 * display and production values from it. DataToModel builds an entity from a dictionary, recursing
 * into nested facility lists and stamping cooking items with the owner's id. The state predicates
 * read reserve_flg, unfinished_flg and facility_level, and Prefab uses them, with ModelLevel and a
 * position-based variant, to choose a resource path. CanGenProduct combines ProductByTime and
 * AdditionalProduct against max_storage. ChangeEffectInfo merges values from another entity into
 * this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacilityEntity : DataRow
{
	public const string HAVEST_COOKING_ITEM = "COMBINE_ITEM";
	public const string HAVEST_PROCESS_TIME = "PROCESS_TIME";
	public const string HAVEST_PRODUCTED_MONEY = "PRODUCTED_MONEY";
	public const string HAVEST_NONE = "NONE";
	public const string MONEY = "MONEY";
	public const string ITEM = "ITEM";
	
	//from api
	public int id = 1; //index of user_facility
	public int facility_kind = 1;
	public int facility_type = 1;
	public string facility_name = "House";
	public string facility_comment = "Description";
	public int facility_x; //position X
	public int facility_y; //position Y
	public int facility_rotate; //rotation;
	public int facility_level; // level
	public int unfinished_flg; //under construction when is one, flg: 0 or 1
	public int removing_flg; //facility is removed when is one, flg: 0 or 1
	public int reserve_flg; // 0 = normal. 1 = storage, 2 = restoring
	public int newarrival_flg; // 0, 1
	public int level_max; //max level of this facility can be updated
	public int count_max; //max quantity of this facility
	public float buildingTime = 10;// time (secs) to build
	public float upgradeTime = 50;
	public float remain_time_to_remove = -1; //time (secs) remaining to remove : -1 = can removable now
	public int horse_count;
	
	public int value_data; //additional value, ex: in Horse Stable is price of horse
	
	public string update_date;
	public string create_date;
	public string hash;
	
	//for T_USER_FACILITY -------------
	public int date;
	public int buy_ok;
	public bool actived;
	public float time_remain;
	
	//for T_MST_FACILITY -------------
	public int facility_size; //MST_FACILITY_P&S
	public int shape_type; //example: MST_FACILITY_SIZE
	
	/// <summary>
	/// Compared by value against the HAVEST_ constants; only HAVEST_NONE and HAVEST_PROCESS_TIME
	/// change behaviour in this class.
	/// </summary>
	public string havest_type = FacilityEntity.HAVEST_NONE;// NONE, PROCESS_TIME, COMBINE_ITEM, PRODUCTED_MONEY
	
	public int min_storage = 1;
	public int max_storage = 1;	
	public bool reservable;
	public bool upgradable = true;
	public bool removable = true;	
	public string money;
	public float required_time;
	
	//for T_MST_FACILITY_COUNT -----
	public int charge_point = 0;
	
	//for T_MST_FACILITY_PRODUCT ----
	public int count_built;
	public float frequency = 0; //Second
	public float process_time = 0;
	public int producted_money = 0;	
	public int producted_item = 0;
	public string item_type;//MONEY, ITEM
	
	//T_MST_FACILITY_LV_PARAMETER* -----
	public bool is_new = false; //Is new value for details ?
	
	//additional value
	public int remove_charge_point = 0;
	public int next_level_can_build = 0;
	public List<ItemComposeCookingEntity> itemCookingList = new List<ItemComposeCookingEntity>();
	
	public List<FacilityEffect> listEffects = new List<FacilityEffect>();
	public List<FacilityEntity> listEffectedFacilities = new List<FacilityEntity>();
	public List<FacilityEntity> listDeletedFacilities = new List<FacilityEntity>();
	public int direction = -1;

	//Multi level up
	public List<FacilityEntity> multi_level_up;
	public int upgrade_times;
	
	//Extra information from server
	public BuildingRequireRemaining extra_info;
	
	//--------------------------
	public FacilityEntity(){}
	public FacilityEntity(int facility_type)
	{
		this.facility_type = facility_type;
	}
	
	/// <summary>
	/// Only facility_type 4 qualifies; every other type returns false.
	/// </summary>
	public bool IsHouseAbleExpendArea (){
		if(facility_type == 4){
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only when the facility is not reserved, has a nonzero level and is unfinished; a level
	/// of 0 with the same flags counts as building instead, so the two states split on level.
	/// </summary>
	public bool IsUpgrading ()
	{
		if(reserve_flg != 0) {
			return false;
		}
		if(facility_level == 0) {
			return false;
		}
		if(unfinished_flg == 0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Counterpart of IsUpgrading: an unfinished, unreserved facility with a level of 0 or less is
	/// a first-time construction.
	/// </summary>
	public bool IsBuilding ()
	{
		if(reserve_flg != 0) {
			return false;
		}
		if(facility_level > 0) {
			return false;
		}
		if(unfinished_flg == 0) {
			return false;
		}
		return true;
	}
	
	//Storage facility
	public bool IsInStorage()
	{
		// Restoring (reserve_flg 2) also counts as in storage here, but only when the facility is
		// reservable.
		return reservable && reserve_flg > 0;
	}
	
	/// <summary>
	/// Unlike IsInStorage, this ignores reservable; any reserve_flg of 2 or more on a leveled
	/// facility counts.
	/// </summary>
	public bool IsRestoring()
	{
		if(reserve_flg < 2) {
			return false;
		}
		if(facility_level == 0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Only the exact value 1 counts, so a restoring facility (2) is not reserved.
	/// </summary>
	public bool IsReserved ()
	{
		if(reserve_flg != 1) {
			return false;
		}
		return true;
	}
	
	public bool Is3LHouse ()
	{
		// Prefab uses this to pick the under-construction model by shape_type instead of
		// facility_size.
		if(this.facility_size == 4 && this.shape_type == 5) {
			return true;
		} else {
			return false;
		}
	}
	
	public bool CanShowInfo ()
	{
		//When facility is not upgradable then shouldn't show confirm dialog to upgrade
		if(!upgradable) {
			return false;
		}
		return true;
	}
	
	//is using money currency for costs
	public bool IsUseMoney {
		// A null, empty or "0" money string means no money cost; ChangeEffectInfo relies on this
		// to decide whether to copy money.
		get { return !string.IsNullOrEmpty(this.money) && !this.money.Equals("0");}
	}
	
	//Show level at Facility Storage
	public int LevelInShop {
		// A facility at level 0 or below is shown as level 1.
		get { return (this.facility_level <= 0) ? 1 : this.facility_level; }
	}
	
	/// <summary>
	/// Maps facility_level to one of four model tiers, with wider bands when level_max exceeds 20.
	/// Example: level 12 gives tier 3 when level_max is 20, but tier 2 when level_max is 60.
	/// </summary>
	public int ModelLevel ()
	{
		if(level_max <= 20) {
			if(facility_level < 5) {
				return 1;
			} else if(facility_level < 10) {
				return 2;
			} else if(facility_level < 15) {
				return 3;
			} else {
				return 4;
			}
		}
		else {			
			if(facility_level < 10) {
				return 1;
			} else if(facility_level < 30) {
				return 2;
			} else if(facility_level < 50) {
				return 3;
			} else {
				return 4;
			}
		}
	}
	
	public bool CanGenProduct()
	{		
		// Refuses when nothing is harvested, when frequency is zero, or when timed plus fixed
		// output would exceed storage. Example: process_time 100, frequency 30 gives 3, plus
		// producted_item 2 is 5, which is more than max_storage 4, so false.
		if(havest_type == FacilityEntity.HAVEST_NONE || frequency == 0 || (ProductByTime + AdditionalProduct) > max_storage) {
			return false;
		}
		return true;
	}
	
	public int AdditionalProduct { 
		// Any item_type other than "MONEY", including null, falls back to producted_item.
		get { return item_type == MONEY? producted_money : producted_item; }		
	}
	
	public int ProductByTime {
		get { 
			int product = 0;
			// Only timed harvesting with a positive frequency yields output; every other case
			// returns 0.
			if(havest_type == FacilityEntity.HAVEST_PROCESS_TIME && frequency > 0) {
				//floor calc
				product = (int)(process_time / frequency);				
				// The int cast floors the count and this clamps it to storage. Example:
				// process_time 95, frequency 30 gives 3; with max_storage 2 it becomes 2.
				product = (product < max_storage)? product : max_storage;
			}
			return product;
		}		
	}
	
	public float TimeFullStorage { 
		get {
			// Seconds until storage fills from the fixed output. Example: max_storage 10,
			// AdditionalProduct 4, frequency 60 gives 360.
			return (max_storage - this.AdditionalProduct) * this.frequency;
		}
	}
	
	public UnityEngine.Object Prefab {
		get {
			//(building or restoring or upgrading) or (not yet built)? use size prefab : else level prefab
			string path = string.Format("Prefabs/Home/Houses/Level{0}/{1}", this.ModelLevel(),this.facility_type);
			if(IsBuilding() || IsRestoring() || IsUpgrading())
				path = string.Format("Prefabs/Home/Houses/Undercontruct/{0}", (Is3LHouse())? this.shape_type : this.facility_size);
			//for tree
			if(facility_type == 2)
			{
				// The variant is derived from position and id, so the same facility always loads
				// the same tree; Mathf.Abs keeps negative sums in range 1 to 4. Example: x 3, y 4,
				// id 10 gives 17 % 4 + 1 = 2.
				int treeType = Mathf.Abs(facility_x + facility_y + id) % 4 + 1;
				path = string.Format("Prefabs/Home/Houses/Level{0}/{1}_{2}", this.ModelLevel(),this.facility_type,treeType);			
			}
			if(facility_type == 999)
			{
				int treeType = Mathf.Abs(facility_x + facility_y + id) % 2 + 1;
				path = string.Format("Prefabs/Home/Houses/Trees/Tree_0{0}", treeType);			
			}
			//load from res
			UnityEngine.Object prefab = ResourcesManager.Load(path, true);
			
			//load empty model if load fail
			if(prefab == null)
			{
				// Fallback when the chosen path yields null; the result can still be null if this
				// path also fails.
				path = string.Format("Prefabs/Home/Houses/EmptyModel/{0}", this.facility_size);
				prefab = ResourcesManager.Load(path, true);
			}
			return prefab;
		}
	}
	
	public Vector3 ModelScale { 
		get {
			// Each access goes through Prefab again and reads the scale from the loaded
			// GameObject.
			Vector3 size = ((GameObject)Prefab).transform.localScale;
			//special for trees, is random scale
			if(facility_type == 2)
			{
				// Same formula as Prefab, so the scale matches the variant picked there. Variant 1
				// keeps the prefab scale; 2, 3 and 4 give 0.5, 0.65 and 0.8.
				int treeType = Mathf.Abs(facility_x + facility_y + id) % 4 + 1;
				if(treeType > 1)
				{
					float k = 0.5f + 0.15f * (treeType-2);
					size = new Vector3(k,k,k);
				}
			}
			return size;	
		}
	}
	
	//for training facility displaying in shop
	public string FacilityTypeName { 
		get {
			// Unlisted types, including grazing and ONSEN, get an empty label.
			switch(facility_type)
			{
				case Define.facility_type.GRASS_TRAINING:
					return TextDefine.LABEL_TRAINING_GRASS_TRACK ;
				case Define.facility_type.DIRT_TRAINING:
					return TextDefine.LABEL_TRAINING_DIRT_TRACK ;
				case Define.facility_type.POLY_TRAINING:
					return TextDefine.LABEL_TRAINING_POLY_TRACK ;
				case Define.facility_type.WOOD_TRAINING:
					return TextDefine.LABEL_TRAINING_WOODCHIP_TRACK ;
				case Define.facility_type.GATE_TRAINING:
					return TextDefine.LABEL_TRAINING_GATE_TRACK ;
				case Define.facility_type.SLOPE_TRAINING:
					return TextDefine.LABEL_TRAINING_UPHILL_TRACK ;
				case Define.facility_type.FORREST_TRAINING:
					return TextDefine.LABEL_TRAINING_FOREST_TRACK ;
				case Define.facility_type.TREADMILL_TRAINING:
					return TextDefine.LABEL_TRAINING_TREADMILL_TRACK ;
				case Define.facility_type.WATERTREADMILL_TRAINING:
					return TextDefine.LABEL_TRAINING_WATER_TREADMILL_TRACK ;
				case Define.facility_type.HEATED_POOL:
					return TextDefine.LABEL_TRAINING_HEATED_POOL ;
				case Define.facility_type.OBSTACLE:
					return TextDefine.LABEL_TRAINING_OBSTACLE ;
				case Define.facility_type.POOL_TRAINING:
					return TextDefine.LABEL_TRAINING_POOL_TRACK ;
				
			}
			return string.Empty;
		}
	}
	
	//Name sprite name should be cut from language file
	public string NameSpriteName { 
		get {
			// Covers grazing and ONSEN but not OBSTACLE, which FacilityTypeName does label;
			// unlisted types give an empty name.
			switch(facility_type)
			{
				case Define.facility_type.GRASS_TRAINING:
				case Define.facility_type.DIRT_TRAINING:
				case Define.facility_type.GATE_TRAINING:
				case Define.facility_type.SLOPE_TRAINING:
				case Define.facility_type.WOOD_TRAINING:
				case Define.facility_type.POLY_TRAINING:
				case Define.facility_type.POOL_TRAINING:
				case Define.facility_type.HEATED_POOL:
				case Define.facility_type.TREADMILL_TRAINING:
				case Define.facility_type.WATERTREADMILL_TRAINING:
				case Define.facility_type.FORREST_TRAINING:
				case Define.facility_type.FOUR_WEEK_GRAZING:
				case Define.facility_type.EIGTH_WEEK_GRAZING:
				case Define.facility_type.ONSEN:
					return "track" + facility_type;										
			}
			return string.Empty;
		}
	}	
	
	/// <summary>
	/// Fields are filled from data first; each nested key is then handled only if present. A
	/// missing key reads as null through the non-generic IDictionary indexer and is skipped,
	/// leaving the field's default.
	/// </summary>
	public static FacilityEntity DataToModel (IDictionary data)
	{
		FacilityEntity faciEntity = Utils.GetObject<FacilityEntity>(data);
		if(data != null && data["effect"] != null)//Inside a facility
		{
			faciEntity.listEffects = Utils.GetList<FacilityEffect> ((IList)data["effect"]);
		}
		if(data != null && data["effected_facilities"] != null)
		{
			List<FacilityEntity> listEffectedFacilities = new List<FacilityEntity>();
			foreach (var subData in (IList)data["effected_facilities"]) {
				// Recursion, so nested entries get the same handling, including their own nested
				// lists.
				listEffectedFacilities.Add(DataToModel(subData as IDictionary));
			}
			faciEntity.listEffectedFacilities = listEffectedFacilities;
		}
		if(data != null && data["deleted_facilities"] != null)
		{
			List<FacilityEntity> listDeletedFacilities = new List<FacilityEntity>();
			foreach (var subData in (IList)data["deleted_facilities"]) {
				listDeletedFacilities.Add(DataToModel(subData as IDictionary));
			}
			faciEntity.listDeletedFacilities = listDeletedFacilities;
		}
		
		//Multi level up
		if(data != null && data["multi_level_up"] != null)
		{
			List<FacilityEntity> multiLevelUpListFacilities = new List<FacilityEntity>();
			foreach (var subData in (IList)data["multi_level_up"]) {
				multiLevelUpListFacilities.Add(DataToModel(subData as IDictionary));
			}
			faciEntity.multi_level_up = multiLevelUpListFacilities;
		}
		//Parse ItemCookingModel
		if(data != null && data["cook_data"] != null){
			var cookingData = (IList) data["cook_data"];
			
			List<ItemComposeCookingEntity> itemCookingList = new List<ItemComposeCookingEntity>();
			foreach (var itemCook in cookingData)
			{
				ItemComposeCookingEntity itemCooking = Utils.GetObject<ItemComposeCookingEntity>((IDictionary) itemCook);
				// Must run after GetObject so that faciEntity.id already holds the parsed value.
				itemCooking.user_facility_id = faciEntity.id;
				itemCookingList.Add(itemCooking);
			}
			faciEntity.itemCookingList = itemCookingList;
		}		
		return faciEntity;		
	}
	
	/// <summary>
	/// Numeric fields are copied only when the source value is 0 or more, so a negative value on
	/// the source leaves the current one. Money is copied only when the source uses money. id,
	/// level and position are not changed.
	/// </summary>
	public void ChangeEffectInfo(FacilityEntity newEffectFacility)
	{
		if(newEffectFacility.max_storage >= 0)
		{
			this.max_storage = newEffectFacility.max_storage;
		}
		if(newEffectFacility.min_storage >= 0)
		{
			this.min_storage = newEffectFacility.min_storage;
		}
		if(newEffectFacility.frequency >= 0)
		{
			this.frequency = newEffectFacility.frequency;
		}
		if(newEffectFacility.producted_item >= 0)
		{
			this.producted_item = newEffectFacility.producted_item;
		}
		if(newEffectFacility.producted_money >= 0)
		{
			this.producted_money = newEffectFacility.producted_money;
		}
		if(newEffectFacility.process_time >= 0)
		{
			this.process_time = newEffectFacility.process_time;
		}
		if(newEffectFacility.count_max >= 0)
		{
			this.count_max = newEffectFacility.count_max;
		}
		if(newEffectFacility.IsUseMoney)
		{
			this.money = newEffectFacility.money;
		}
		// These flags and settings are always overwritten, whatever their value on the source.
		this.unfinished_flg = newEffectFacility.unfinished_flg;
		this.removing_flg = newEffectFacility.removing_flg;
		this.reserve_flg = newEffectFacility.reserve_flg;
		this.level_max = newEffectFacility.level_max;
		this.reservable = newEffectFacility.reservable;
		this.upgradable = newEffectFacility.upgradable;
		this.removable = newEffectFacility.removable;
		// Assigns the same list instance, so both entities now share it.
		this.listEffects = newEffectFacility.listEffects;
	}
}
