/*
 * Forwards Unity's OnGUI calls to the Reporter component on the same GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {

    private Reporter reporter;

    public ReporterGUI() { }

	void Awake ()
    {
        reporter = gameObject.GetComponent<Reporter>();
	}

    private void OnGUI()
    {
        reporter.OnGUIDraw();
    }

}
