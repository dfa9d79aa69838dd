using UnityEngine;

public class DropDownOption {
	public string text;
	public int Val;
	public DropDownOption( string _text, int _val ) {
		text = _text;
		Val = _val;
	}
}

/// <summary>
/// Desplegable: un botón con el caption, que abre o cierra debajo la lista de opciones. Un click en
/// una opción la elige y cierra la lista.
/// </summary>
public class ComboBox {
	private bool isOpen = false;
	private int selectedItemIndex = 0;

	public int List(Rect rect, string caption, DropDownOption[] items, GUIStyle listStyle) {
		if (GUI.Button(rect, caption)) {
			isOpen = !isOpen;
		}
		if (isOpen) {
			for (int i = 0; i < items.Length; i++) {
				if (GUI.Button(new Rect(rect.x, rect.yMax + i * rect.height, rect.width, rect.height), items[i].text, listStyle)) {
					selectedItemIndex = i;
					isOpen = false;
				}
			}
		}
		return selectedItemIndex;
	}

	public int GetSelectedItemIndex() {
		return selectedItemIndex;
	}

	public void SetSelectedItemIndex(int index) {
		selectedItemIndex = index;
	}

	public bool getOpen() {
		return isOpen;
	}
}
