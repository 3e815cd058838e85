/*
 * Builds a training result from a loosely typed dictionary. The constructor reads each section
 * only when its key holds the expected IDictionary or IList, so a missing section leaves its field
 * null or its skill list empty. Scenario, bonus and recommendation objects are first mapped
 * through Utils.GetObject, and then nested values are set on them explicitly: origin params,
 * racetrack and combo bonuses, and facility level and partners. The facility level and partners
 * come from the training entry whose key matches the recommended race type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoTrainingEntity : DataRow
{
	public int horse_id;
	public int injury_week;

	public ScenarioEntity scenarios_info;
	public TrainingBonusEntity bonus_list;
	public IDictionary training_params;
	public List< HorseSkillEnity > all_skills;

	public List<int> added_skills = new List<int>();
	public List<int> used_skills = new List<int>();
	public List<int> level_up_skill = new List<int>();

	public RecommendedTrainingSettingEntity recommend_training;

	public List< HorseEntity > partners;

	public DoTrainingEntity(){}
	public DoTrainingEntity(IDictionary data){

		// When the key is absent the field stays 0; a non-numeric value also leaves 0, because
		// TryParse writes 0 on failure.
		if(data.Contains("horse_id")) int.TryParse(data["horse_id"].ToString(), out horse_id);
		if(data.Contains("injury_week")) int.TryParse(data["injury_week"].ToString(), out injury_week);

		// 育成結果
		if(data["scenarios_info"] is IDictionary) {
			IDictionary temp = data["scenarios_info"] as IDictionary;
			scenarios_info = Utils.GetObject<ScenarioEntity>(temp);
			// Set as the raw dictionary after the mapping, so it keeps whatever nested structure
			// it has.
			if(temp["origin_update_params"] is IDictionary) {
				scenarios_info.origin_update_params = temp["origin_update_params"] as IDictionary;
			}
		}


		// ステータス情報
		if(data["training_params"] is IDictionary){
			training_params = data["training_params"] as IDictionary;
		}

		// 更新スキル情報
		if(data["all_skills"] is IList) {
			all_skills = Utils.GetList<HorseSkillEnity>(data["all_skills"] as IList);
		}

		// 新規獲得スキルリスト
		if(data["added_skills"] is IList) {
			foreach (var item in data["added_skills"] as IList) {
				// int.Parse throws on a non-numeric item, which aborts the whole constructor,
				// unlike the TryParse used for horse_id.
				added_skills.Add(int.Parse(item.ToString()));
			}
		}
		
		// 経験値を利用したスキルリスト
		if(data["used_skills"] is IList) {
			foreach (var item in data["used_skills"] as IList){
				used_skills.Add(int.Parse(item.ToString()));
			}
		}

		// レベルアップしたスキルリスト
		if(data["level_up_skill"] is IList) {
			foreach (var item in data["level_up_skill"] as IList) {
				level_up_skill.Add(int.Parse(item.ToString()));
			}
		}

		// ボーナスステータス情報
		if(data["bonus_list"] is IDictionary) {
			IDictionary bonusList = data["bonus_list"] as IDictionary;
			bonus_list = Utils.GetObject<TrainingBonusEntity>(bonusList);

			// レース場
			if(bonusList["racetrack_bonus"] is IDictionary) {
				IDictionary racetrackList = bonusList["racetrack_bonus"] as IDictionary;
				// The racetrack bonus gets an empty name, and its bonus must parse as an int;
				// partner_ids goes to the value constructor, which iterates it.
				bonus_list.racetrack_bonus = new TrainingBonusValueEntity(string.Empty, int.Parse(racetrackList["bonus"].ToString()), racetrackList["partner_ids"] as IList);
			}

			// コンボ
			if(bonusList["combo_bonus"] is IDictionary) {
				// Created only when combo_bonus is a dictionary, otherwise it stays null. Each key
				// becomes an entry name: key x holding value 5 gives name x with bonus 5.
				bonus_list.combo_bonus = new List<TrainingBonusValueEntity> ();
				IDictionary comobList = bonusList["combo_bonus"] as IDictionary;
				
				foreach (var item in comobList.Keys) {
					IDictionary comboItem = comobList[item] as IDictionary;
					bonus_list.combo_bonus.Add(new TrainingBonusValueEntity(item.ToString(), int.Parse(comboItem["value"].ToString()),comboItem["partners"] as IList));
				}
			}
		}

		// おすすめ育成情報
		if(data["recommend_training"] is IDictionary) {
			recommend_training = Utils.GetObject<RecommendedTrainingSettingEntity>(data["recommend_training"] as IDictionary);
			// The training section is read only when a recommendation exists, because its
			// race_type selects the entry.
			if(data["training"] is IDictionary) {
				IDictionary facilityInfo = data["training"] as IDictionary;
				IDictionary sendData = null;

				foreach (var race_type in facilityInfo.Keys) {
					// Both sides are compared as strings, so an int 2 and a string "2" match; the
					// first match wins.
					if(race_type.ToString() == recommend_training.race_type.ToString()) {
						sendData = facilityInfo[race_type] as IDictionary;
						break;
					}
				}
				
				// If no entry matches, facility_level keeps whatever the recommend_training
				// mapping set, and partners stays null.
				if(sendData != null) {
					int.TryParse(sendData["facility_level"].ToString(), out recommend_training.facility_level);
					if(sendData["partners"] is IList) {
						partners = Utils.GetList<HorseEntity>(sendData["partners"] as IList);
					}
				}
			}
		}
	}
}
