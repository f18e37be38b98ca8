/// <summary>
/// A screen controller: owns one window and opens it, filling it once loaded.
/// </summary>
public interface ISystemCtrl
{
    void OpenView(UIASSETS_ID type);
}
