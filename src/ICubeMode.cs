/// <summary>
/// Contract for a cube display mode that can be entered, exited and asked whether it is active.
/// </summary>
public interface ICubeMode {

	void Enter();

	void Exit();

	bool IsActive();
}
