using UnityEngine;

/// <summary>
/// What this build is: its version ("major.minor.patch"), its build number and the product id
/// it was built as. Read from the Resources asset "BuildEnv" when there is one.
/// </summary>
public class BuildEnv : ScriptableObject
{
    [SerializeField] private string m_Version = "1.0.0";
    [SerializeField] private string m_BuildNumber = "0";
    [SerializeField] private string m_ProductId = "GymSchool";

    private static BuildEnv s_Instance;

    public static BuildEnv instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = Resources.Load<BuildEnv>("BuildEnv");
            }
            if (s_Instance == null)
            {
                s_Instance = CreateInstance<BuildEnv>();
            }
            return s_Instance;
        }
    }

    public string GetBuildVersion()
    {
        return m_Version;
    }

    /// <summary>
    /// The version followed by the build number, e.g. "1.0.0.42".
    /// </summary>
    public string GetFullVersionNumber()
    {
        return m_Version + "." + m_BuildNumber;
    }

    public string GetBuildProductId()
    {
        return m_ProductId;
    }
}
