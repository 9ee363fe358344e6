using UnityEngine;

namespace Valrelio.EduApp35
{
/// <summary>
/// Prints one debug line per call through Debug.Log.
/// </summary>
public class MyDebug
{
    public static void Log(string s)
    {
        Debug.Log(s);
    }
}
}
