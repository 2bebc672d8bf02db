/// <summary>
/// The silhouette target of the sniper mode: a Target that starts a random behaviour on Activate.
/// </summary>
public class SilouetteTarget : Target {

	public void Activate() {
		ActivateRandom();
	}
}
