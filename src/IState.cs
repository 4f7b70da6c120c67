/// <summary>
/// State contract with entry and exit hooks plus separate logic and physics update methods.
/// </summary>
public interface IState
{
    public void OnEnter();
    public void OnExit();
    public void LogicUpdate();
    public void PhysicsUpdate();
}
