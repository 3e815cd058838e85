using UnityEngine;

// Token: 0x02000B20 RID: 2848
public class ScriptInputBlocker : MonoBehaviour
{
	// Token: 0x06004716 RID: 18198 RVA: 0x0000D975 File Offset: 0x0000BD75
	private void Start()
	{
	}

	// Token: 0x06004717 RID: 18199 RVA: 0x0000D975 File Offset: 0x0000BD75
	private void Update()
	{
	}
}
