using UnityEngine;

// Token: 0x02000B12 RID: 2834
public class ScriptImpromentBarManager : MonoBehaviour
{
	// Token: 0x170016A2 RID: 5794
	// (get) Token: 0x0600469E RID: 18078 RVA: 0x0022ABFC File Offset: 0x00228FFC
	// (set) Token: 0x0600469F RID: 18079 RVA: 0x0022AC04 File Offset: 0x00229004
	public UISprite GroundBack
	{
		get
		{
			return this.barSprite1;
		}
		set
		{
			this.barSprite1 = value;
		}
	}

	// Token: 0x170016A3 RID: 5795
	// (get) Token: 0x060046A0 RID: 18080 RVA: 0x0022AC0D File Offset: 0x0022900D
	// (set) Token: 0x060046A1 RID: 18081 RVA: 0x0022AC15 File Offset: 0x00229015
	public UISprite GroundFront
	{
		get
		{
			return this.barSprite2;
		}
		set
		{
			this.barSprite2 = value;
		}
	}

	// Token: 0x170016A4 RID: 5796
	// (get) Token: 0x060046A2 RID: 18082 RVA: 0x0022AC1E File Offset: 0x0022901E
	// (set) Token: 0x060046A3 RID: 18083 RVA: 0x0022AC26 File Offset: 0x00229026
	public UISprite GroundCap
	{
		get
		{
			return this.barSprite3;
		}
		set
		{
			this.barSprite3 = value;
		}
	}

	// Token: 0x170016A5 RID: 5797
	// (get) Token: 0x060046A4 RID: 18084 RVA: 0x0022AC2F File Offset: 0x0022902F
	// (set) Token: 0x060046A5 RID: 18085 RVA: 0x0022AC37 File Offset: 0x00229037
	public UISprite GradeSprite
	{
		get
		{
			return this.classSprite;
		}
		set
		{
			this.classSprite = value;
		}
	}

	// Token: 0x170016A6 RID: 5798
	// (get) Token: 0x060046A6 RID: 18086 RVA: 0x0022AC40 File Offset: 0x00229040
	// (set) Token: 0x060046A7 RID: 18087 RVA: 0x0022AC48 File Offset: 0x00229048
	public Transform Arrow
	{
		get
		{
			return this.directionArrow;
		}
		set
		{
			this.directionArrow = value;
		}
	}

	// Token: 0x170016A7 RID: 5799
	// (get) Token: 0x060046A8 RID: 18088 RVA: 0x0022AC51 File Offset: 0x00229051
	// (set) Token: 0x060046A9 RID: 18089 RVA: 0x0022AC59 File Offset: 0x00229059
	public Transform _FlashEffect
	{
		get
		{
			return this.flashEffect;
		}
		set
		{
			this.flashEffect = value;
		}
	}

	// Token: 0x170016A8 RID: 5800
	// (get) Token: 0x060046AA RID: 18090 RVA: 0x0022AC62 File Offset: 0x00229062
	// (set) Token: 0x060046AB RID: 18091 RVA: 0x0022AC6A File Offset: 0x0022906A
	public UILabel BarName
	{
		get
		{
			return this.barName;
		}
		set
		{
			this.barName = value;
		}
	}

	// Token: 0x170016A9 RID: 5801
	// (get) Token: 0x060046AC RID: 18092 RVA: 0x0022AC73 File Offset: 0x00229073
	// (set) Token: 0x060046AD RID: 18093 RVA: 0x0022AC7B File Offset: 0x0022907B
	public Transform NextGradeObject
	{
		get
		{
			return this.nextClassObj;
		}
		set
		{
			this.nextClassObj = value;
		}
	}

	// Token: 0x170016AA RID: 5802
	// (get) Token: 0x060046AE RID: 18094 RVA: 0x0022AC84 File Offset: 0x00229084
	public UISprite BackGround
	{
		get
		{
			return this.bgLine;
		}
	}

	// Token: 0x170016AB RID: 5803
	// (get) Token: 0x060046AF RID: 18095 RVA: 0x0022AC8C File Offset: 0x0022908C
	public Transform MaxIcon
	{
		get
		{
			return this.extraIcon.transform;
		}
	}

	// Token: 0x060046B0 RID: 18096 RVA: 0x0022AC9C File Offset: 0x0022909C
	private void Awake()
	{
		// The object must carry at least three UISlider components. In component order they drive
		// value 1, value 2 and the cap.
		UISlider[] components = base.GetComponents<UISlider>();
		this.slider1 = components[0];
		this.slider2 = components[1];
		this.slider3 = components[2];
	}

	// Token: 0x060046B1 RID: 18097 RVA: 0x0022ACCF File Offset: 0x002290CF
	public void SetCap(float value)
	{
		this.slider3.value = value;
	}

	// Token: 0x060046B2 RID: 18098 RVA: 0x0022ACDD File Offset: 0x002290DD
	public void SetColor1(Color color)
	{
		this.slider1.foregroundWidget.color = color;
	}

	// Token: 0x060046B3 RID: 18099 RVA: 0x0022ACF0 File Offset: 0x002290F0
	public void SetColor2(Color color)
	{
		this.slider2.foregroundWidget.color = color;
	}

	// Token: 0x060046B4 RID: 18100 RVA: 0x0022AD03 File Offset: 0x00229103
	public void ShowExtraIcon()
	{
		if (this.extraIcon == null)
		{
			return;
		}
		this.extraIcon.gameObject.SetActive(true);
	}

	// Token: 0x060046B5 RID: 18101 RVA: 0x0022AD25 File Offset: 0x00229125
	public void HideExtraIcon()
	{
		if (this.extraIcon == null)
		{
			return;
		}
		this.extraIcon.gameObject.SetActive(false);
	}

	// Token: 0x060046B6 RID: 18102 RVA: 0x0022AD48 File Offset: 0x00229148
	public void ShowExtraIcon(string spriteName)
	{
		if (this.extraIcon == null)
		{
			return;
		}
		this.extraIcon.spriteName = spriteName;
		// x is the point along the back bar at slider2's value, for example halfway for 0.5. It is
		// written as a world position while y and z are kept.
		Vector3[] corners = this.GroundBack.worldCorners;
		Vector3 position = new Vector3(Mathf.Lerp(corners[0].x, corners[3].x, this.slider2.value), this.extraIcon.transform.position.y, this.extraIcon.transform.position.z);
		this.extraIcon.transform.position = position;
		this.extraIcon.gameObject.SetActive(true);
	}

	// Token: 0x060046B7 RID: 18103 RVA: 0x0022ADE6 File Offset: 0x002291E6
	public void SetValue1(float value)
	{
		// The value setters and depth setters do nothing unless both slider1 and slider2 exist.
		if (this.slider1 == null || this.slider2 == null)
		{
			return;
		}
		this.slider1.value = value;
	}

	// Token: 0x060046B8 RID: 18104 RVA: 0x0022AE10 File Offset: 0x00229210
	public void SetValue2(float value)
	{
		if (this.slider1 == null || this.slider2 == null)
		{
			return;
		}
		this.slider2.value = value;
	}

	// Token: 0x060046B9 RID: 18105 RVA: 0x0022AE3A File Offset: 0x0022923A
	public void SetDepth1(int value)
	{
		if (this.slider1 == null || this.slider2 == null)
		{
			return;
		}
		this.slider1.foregroundWidget.depth = value;
	}

	// Token: 0x060046BA RID: 18106 RVA: 0x0022AE67 File Offset: 0x00229267
	public void SetDepth2(int value)
	{
		if (this.slider1 == null || this.slider2 == null)
		{
			return;
		}
		this.slider2.foregroundWidget.depth = value;
	}

	// Token: 0x060046BB RID: 18107 RVA: 0x0022AE94 File Offset: 0x00229294
	public void OnClickTip()
	{
		// The first call records the popup's position as its origin. Later calls reset the popup
		// to that origin before any offset is applied. An origin of exactly zero is recorded again
		// on each call.
		if (ScriptImpromentBarManager.helpTipOriginalPos == Vector3.zero)
		{
			ScriptImpromentBarManager.helpTipOriginalPos = HelpTipPopup.Instance.transform.localPosition;
		}
		else
		{
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos;
		}
		string text = string.Empty;
		Debug.Log(HelpTipPopup.Instance.transform.localPosition);
		// Stat types 4, 6, 7 and 8 move the popup 140 units down from the origin. Types 0 to 3 and
		// 5 keep the origin. Any other type shows empty text.
		switch (this.StatsType)
		{
		case 0:
			text = TextDefine.MESSAGE_HELPTIP_STATS_SPEED;
			break;
		case 1:
			text = TextDefine.MESSAGE_HELPTIP_STATS_STAMINA;
			break;
		case 2:
			text = TextDefine.MESSAGE_HELPTIP_STATS_POWER;
			break;
		case 3:
			text = TextDefine.MESSAGE_HELPTIP_STATS_PHYSICAL;
			break;
		case 4:
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos + new Vector3(0f, -140f, 0f);
			text = TextDefine.MESSAGE_HELPTIP_STATS_GATE;
			break;
		case 5:
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos;
			text = TextDefine.MESSAGE_HELPTIP_STATS_GUT;
			break;
		case 6:
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos + new Vector3(0f, -140f, 0f);
			text = TextDefine.MESSAGE_HELPTIP_STATS_SPIRIT;
			break;
		case 7:
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos + new Vector3(0f, -140f, 0f);
			text = TextDefine.MESSAGE_HELPTIP_STATS_FLEXIBILITY;
			break;
		case 8:
			HelpTipPopup.Instance.transform.localPosition = ScriptImpromentBarManager.helpTipOriginalPos + new Vector3(0f, -140f, 0f);
			text = TextDefine.MESSAGE_HELPTIP_STATS_TEMPER;
			break;
		}
		Debug.Log("Original:" + ScriptImpromentBarManager.helpTipOriginalPos);
		HelpTipPopup.Instance.lblContent.text = text;
		// The tip arrow index is this bar's position among its siblings, so reordering the bars
		// moves the arrow.
		HelpTipPopup.Instance.SetArrowByIndex(base.transform.GetSiblingIndex());
		HelpTipPopup.Instance.Show();
		HelpTipPopup.Instance.SetAvatar(Define.URL_HELPTIP_CHARACTER_IMAGE);
	}

	// Token: 0x04004AC5 RID: 19141
	[SerializeField]
	private Transform nextClassObj;

	// Token: 0x04004AC6 RID: 19142
	[SerializeField]
	private int StatsType;

	// Token: 0x04004AC7 RID: 19143
	[SerializeField]
	private UISprite barSprite1;

	// Token: 0x04004AC8 RID: 19144
	[SerializeField]
	private UISprite barSprite2;

	// Token: 0x04004AC9 RID: 19145
	[SerializeField]
	private UISprite barSprite3;

	// Token: 0x04004ACA RID: 19146
	[SerializeField]
	private UISprite classSprite;

	// Token: 0x04004ACB RID: 19147
	[SerializeField]
	private Transform directionArrow;

	// Token: 0x04004ACC RID: 19148
	[SerializeField]
	private Transform flashEffect;

	// Token: 0x04004ACD RID: 19149
	[SerializeField]
	private UILabel barName;

	// Token: 0x04004ACE RID: 19150
	[SerializeField]
	private UISprite extraIcon;

	// Token: 0x04004ACF RID: 19151
	[SerializeField]
	private UISprite bgLine;

	// Token: 0x04004AD0 RID: 19152
	public Transform specialEffect;

	// Token: 0x04004AD1 RID: 19153
	private UISlider slider1;

	// Token: 0x04004AD2 RID: 19154
	private UISlider slider2;

	// Token: 0x04004AD3 RID: 19155
	private UISlider slider3;

	// Token: 0x04004AD4 RID: 19156
	public ScriptImpromentBarManager.DoAction OnLevelUP;

	// Token: 0x04004AD5 RID: 19157
	private static Vector3 helpTipOriginalPos = Vector3.zero;

	// Token: 0x02000B13 RID: 2835
	// (Invoke) Token: 0x060046BF RID: 18111
	public delegate void DoAction();
}
