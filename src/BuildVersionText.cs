/*
 * Shows a version string on the attached UILabel: the inspector value if one is set, otherwise one
 * built from the executing assembly's version.
 */
using UnityEngine;
using System.Reflection;

public class BuildVersionText : MonoBehaviour
{
    public string manualVersion = string.Empty;

    // Use this for initialization
    void Start()
    {
        if (!string.IsNullOrEmpty(manualVersion))
        {
            GetComponent<UILabel>().text = manualVersion;
        }
        else
        {
            GetComponent<UILabel>().text = Assembly.GetExecutingAssembly().GetName().Version.Major
                + "."
                + Assembly.GetExecutingAssembly().GetName().Version.Minor
                + "."
                + Assembly.GetExecutingAssembly().GetName().Version.Build
                + "."
                + (Assembly.GetExecutingAssembly().GetName().Version.Revision / 3600);   // 3600 is an history trick
        }
    }
}
