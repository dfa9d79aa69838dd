using UnityEngine;

/// <summary>
/// Objetos de eje (ejeX, ejeY, ejeZ). GenerateFiles muestra los de los ejes elegidos.
/// </summary>
public class axis : MonoBehaviour {
	public void Show() {
		renderer.enabled = true;
	}

	public void Hide() {
		renderer.enabled = false;
	}
}
