/// <summary>
/// A battle mode's logic, driven by CoreGame: set up, started, ticked each frame, ended.
/// </summary>
public interface IGameLogic
{
    void Init();
    void StartGame();
    void Tick();
    void LateUpdate();
    void LoadFinsh();
    void DealUI();
    void EndGame();
}
