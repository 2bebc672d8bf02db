/// <summary>
/// Contract for a mode that is explicitly started and stopped.
/// </summary>
public interface IMode {
	void StartMode();
	void StopMode();
}
