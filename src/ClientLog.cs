/// <summary>
/// The client's log, written to the engine console.
/// </summary>
public class ClientLog
{
    public static readonly ClientLog Instance = new ClientLog();

    public void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public void LogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
