/*
 * Fills a horse history panel from a RealHorseHistoryEntity: seven year and race-name rows, then
 * the blood name, the two parent names and the description. A year value of 0 blanks both labels
 * of its row. The rows do not close up, so a blank row can sit between filled ones.
 */
using UnityEngine;

public class RealHorseHistoryTab : MonoBehaviour {

    public static RealHorseHistoryTab Instance;

    RealHorseHistoryEntity data;

    [SerializeField]
    UILabel lblFirstYear;
    [SerializeField]
    UILabel lblFirstYearRaceName;
    [SerializeField]
    UILabel lblSecondYear;
    [SerializeField]
    UILabel lblSecondYearRaceName;
    [SerializeField]
    UILabel lblThirdYear;
    [SerializeField]
    UILabel lblThirdYearRaceName;
    [SerializeField]
    UILabel lblFourthYear;
    [SerializeField]
    UILabel lblFourthYearRaceName;
    [SerializeField]
    UILabel lblFifthYear;
    [SerializeField]
    UILabel lblFifthYearRaceName;
    [SerializeField]
    UILabel lblSixthYear;
    [SerializeField]
    UILabel lblSixthYearRaceName;
    [SerializeField]
    UILabel lblSeventhYear;
    [SerializeField]
    UILabel lblSeventhYearRaceName;
    [SerializeField]
    UILabel lblBloodName;
    [SerializeField]
    UILabel lblFatherName;
    [SerializeField]
    UILabel lblMotherName;
    [SerializeField]
    UILabel lblDescription;

    /// <summary>
    /// Set to true on every SetRealHorseHistoryData call, even when the data passed is null.
    /// </summary>
    public bool isRequest = false;

	// Use this for initialization
	void Start () {
        // Instance is assigned in Start, so it stays null until this component's first frame.
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Null data leaves every label showing its previous text.
    /// </summary>
    public void SetRealHorseHistoryData(RealHorseHistoryEntity pData)
    {
        isRequest = true;
        data = pData;
        if (data != null)
            DisplayRealHorseHistoryData();
            
    }

    void SetEmptyText(UILabel LblObj)
    {
        LblObj.text = string.Empty;
    }

    void DisplayRealHorseHistoryData()
    {
        // For example, year3 = 0 with year2 and year4 set blanks only row three and leaves rows
        // two and four filled.
        if (data.year1 != 0)
        {
            lblFirstYear.text = data.year1.ToString();
            lblFirstYearRaceName.text = data.race_name_1;
        }
        else 
        {
            SetEmptyText(lblFirstYear);
            SetEmptyText(lblFirstYearRaceName);
        }


        if (data.year2 != 0)
        {
            
            lblSecondYear.text = data.year2.ToString();
            lblSecondYearRaceName.text = data.race_name_2;
        }
        else 
        {
            SetEmptyText(lblSecondYear);
            SetEmptyText(lblSecondYearRaceName);
        }

        if (data.year3 != 0)
        {
            
            lblThirdYear.text = data.year3.ToString();
            lblThirdYearRaceName.text = data.race_name_3;
        }
        else 
        {
            SetEmptyText(lblThirdYear);
            SetEmptyText(lblThirdYearRaceName);
        }

        if (data.year4 != 0)
        {
            
            lblFourthYear.text = data.year4.ToString();
            lblFourthYearRaceName.text = data.race_name_4;
        }
        else 
        {
            SetEmptyText(lblFourthYear);
            SetEmptyText(lblFourthYearRaceName);
        }

        if (data.year5 != 0)
        {
            lblFifthYear.text = data.year5.ToString();
            lblFifthYearRaceName.text = data.race_name_5;
        }
        else 
        {
            SetEmptyText(lblFifthYear);
            SetEmptyText(lblFifthYearRaceName);
        }

        if (data.year6 != 0)
        {
            
            lblSixthYear.text = data.year6.ToString();
            lblSixthYearRaceName.text = data.race_name_6;
        }
        else 
        {
            SetEmptyText(lblSixthYear);
            SetEmptyText(lblSixthYearRaceName);
        }

        if (data.year7 != 0)
        {
            
            lblSeventhYear.text = data.year7.ToString();
            lblSeventhYearRaceName.text = data.race_name_7;
        }
        else 
        {
            SetEmptyText(lblSeventhYear);
            SetEmptyText(lblSeventhYearRaceName);
        }

        // These four labels are set from the data whatever the year rows hold.
        lblBloodName.text = data.bloodname;
        lblFatherName.text = data.titi_name;
        lblMotherName.text = data.haha_name;
        lblDescription.text = data.description;
    }
}
