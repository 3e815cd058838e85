/*
 * Two seconds after starting, retextures the course rails for the current in-game season, switches
 * to night visuals for night races, and then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FENVELIX;
using System;

public class SeasonManager : MonoBehaviour {
	[SerializeField]
	private Skybox sky;
	#region PRIVATE METHODS

	private System.Collections.IEnumerator Start() 
	{
        yield return new WaitForSeconds(2);

        ModelCourse course = GameObject.FindObjectOfType<ModelCourse>();
        TurnEntity turn = DataManager.loginUserInfo.turnEntity;

        // Months 1-3 give quarter 1, 4-6 give 2, 7-9 give 3 and 10-12 give 4; month 11 gives 10 /
        // 3 + 1 = 4.
        int quater = (turn.month - 1) / 3 + 1;
        if(DataManager.selectedRace.World != RaceTrackType.TURF_WOLRD_TOUR && DataManager.selectedRace.World != RaceTrackType.LOCAL)
        {
            // Races in any other world always use quarter 2, which is the plain look unless the
            // spring case applies.
            quater = 2;
        }


        // A night race overrides both cases with quarter 5, so every rail takes the _Night_def
        // texture.
        if (DataManager.selectedRace.night_race == 1)
        {
			quater = 5;
			if (sky != null) {
				Camera.main.GetComponent<Skybox> ().material = sky.material;
			}
            for (int i = 0; i < course.Road.materials.Length; i++)
            {
                // The tint is the colour (165, 137, 137) scaled into 0-1 by dividing each channel
                // by 255.
                course.Road.materials[i].color = new Color(165, 137, 137, 255) / 255;
            }
        }

        string textureName = string.Empty;
        for (int i = 0; i < course.Rail.materials.Length; i++)
        {
            if (course.Rail.materials[i].mainTexture != null)
            {
                // A rail texture named Rail_def gives the prefix Textures/Seasons/Rail, so quarter
                // 3 loads Textures/Seasons/Rail_Autumn_def.
                string namePrefix = "Textures/Seasons/" + course.Rail.materials[i].mainTexture.name.Replace("_def", string.Empty);
                switch (quater)
                {
                    case 1:
                    case 2:
                        // Spring textures appear only in month 4, week 3 or earlier; other weeks
                        // in quarters 1 and 2 use the plain texture.
                        if(turn.month == 4 && turn.week <= 3)
                        {
                            textureName = namePrefix + "_Spring_def";
                        }
                        else
                        {
                            textureName = namePrefix + "_def";
                        }
                        break;
                    case 3:
                        textureName = namePrefix + "_Autumn_def";
                        break;
                    case 4:
                        textureName = namePrefix + "_Winter_def";
                        break;
                    default:
                        textureName = namePrefix + "_Night_def";
                        break;
                }
                Texture texture = ResourcesManager.Load<Texture>(textureName, true);
                // A missing seasonal texture leaves the current one in place.
                if (texture != null)
                {
                    course.Rail.materials[i].mainTexture = texture;
                }
                // Snowy winter races then try the snow variant, which replaces the winter texture
                // when it exists.
                if (quater == 4 && DataManager.selectedRace.Weather == RaceEntity.WEATHER_KIND.snow)
                {
                    textureName = namePrefix + "_Winter_snow_def";
                    texture = ResourcesManager.Load<Texture>(textureName, true);
                    if (texture != null)
                    {
                        course.Rail.materials[i].mainTexture = texture;
                    }
                }
            }
        }
        DestroyImmediate(this.gameObject);
	}

	private void Update () {
	}
	#endregion
}
