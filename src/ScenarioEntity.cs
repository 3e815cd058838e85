/*
 * Scenario data for a horse: video URL, script, and origin_update_params, which DoTrainingEntity
 * sets separately.
 */
using System.Collections;

public class ScenarioEntity : DataRow
{
	public int scenario_id;
	public string scenarios_video_url;
	public string script_name;
	public string script_content;
	public int horse_id;

	public IDictionary origin_update_params;
}
