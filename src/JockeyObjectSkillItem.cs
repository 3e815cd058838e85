/*
 * Holds the two labels of one jockey skill row. SetData writes the skill name and level text, and
 * SetColor recolours both labels.
 */
using UnityEngine;

public class JockeyObjectSkillItem : MonoBehaviour
{
    [SerializeField]
    private UILabel skillName;
    [SerializeField]
    private UILabel levelName;

    public void SetData(string skillName, string level)
    {
        this.skillName.text = skillName;
        this.levelName.text = level;
    }

    public void SetColor(Color skillName, Color level)
    {
        this.skillName.color = skillName;
        this.levelName.color = level;
    }
}
