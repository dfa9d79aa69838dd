using UnityEngine;

/// <summary>
/// Script de los prefabs de cubo: "file" (tag "full") y el cubo de alambre "empty". Recibe los
/// BroadcastMessage de GenerateFiles.
/// </summary>
public class cube : MonoBehaviour {
	public Material basic;

	void kill() {
		Destroy(gameObject);
	}

	// Grid On/Off: sólo los cubos de alambre se muestran u ocultan.
	void Show(bool visible) {
		if (tag != "full") {
			renderer.enabled = visible;
		}
	}

	void RemoveHighlight() {
		if (tag == "full") {
			renderer.material = basic;
		}
	}
}
