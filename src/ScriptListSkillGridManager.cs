using UnityEngine;

// Token: 0x02000B21 RID: 2849
public class ScriptListSkillGridManager : MonoBehaviour
{
	// Token: 0x06004718 RID: 18200 RVA: 0x00231F79 File Offset: 0x00230379
	public void SetListSkill(HorseSkillEnity[] entity)
	{
	}

	// Token: 0x04004AE3 RID: 19171
	[SerializeField]
	private HorseSkillManager[] listSkillObject;
}
