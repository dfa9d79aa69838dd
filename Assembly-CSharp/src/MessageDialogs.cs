using System;
using UnityEngine;

/// <summary>
/// Diálogos centrados: Alert (texto y OK) y Confirm (texto, Yes y No). GenerateFiles los dibuja
/// con Draw al final de OnGUI, encima de todo.
/// </summary>
public static class MessageDialogs {
	private static Texture fondo;
	private static Texture boton;
	private static GUIStyle estilo_boton = new GUIStyle();
	private static GUIStyle estilo_texto = new GUIStyle();
	private static Rect rect = new Rect(Screen.width/2-175, Screen.height/2-100, 350, 200);

	public static void LoadTextures(Texture background, Texture button, Texture buttonHover) {
		fondo = background;
		boton = button;
		estilo_boton.alignment = TextAnchor.MiddleCenter;
		estilo_boton.hover.background = (Texture2D)buttonHover;
		estilo_texto.alignment = TextAnchor.MiddleCenter;
		estilo_texto.wordWrap = true;
	}

	public static void Draw() {
		Alert.Draw();
		Confirm.Draw();
	}

	private static void DrawFondo(string texto) {
		GUI.DrawTexture(rect, fondo);
		GUI.Label(new Rect(rect.x+20, rect.y+20, rect.width-40, rect.height-80), texto, estilo_texto);
	}

	private static bool Boton(float x, string texto) {
		Rect r = new Rect(x, rect.yMax-50, 80, 30);
		GUI.DrawTexture(r, boton);
		return GUI.Button(r, texto, estilo_boton);
	}

	public static class Alert {
		// Se llama después de que OK cierra el aviso.
		public static Action BtnClick;
		private static bool activo;
		private static bool atendido;
		private static string texto;

		public static void Show(string t) {
			texto = t;
			BtnClick = null;
			activo = true;
		}

		public static void Hide() {
			activo = false;
		}

		public static bool IsActive() {
			return activo;
		}

		public static bool IsMouseOver(Vector2 posicion) {
			return rect.Contains(posicion);
		}

		// El formulario de mail lo llama justo antes de su TextArea: el OK toma aquí el click, antes
		// que el TextArea que queda debajo. Se dibuja igual en Draw, encima.
		public static void ShowBtnFix() {
			if (activo && Event.current.type != EventType.Repaint) {
				atendido = true;
				BotonOk();
			}
		}

		internal static void Draw() {
			if (activo) {
				DrawFondo(texto);
				if (!atendido) {
					BotonOk();
				}
			}
			atendido = false;
		}

		private static void BotonOk() {
			if (Boton(rect.x+rect.width/2-40, "OK")) {
				Hide();
				if (BtnClick != null) {
					BtnClick();
				}
			}
		}
	}

	public static class Confirm {
		// Yes llama BtnClick(true), No BtnClick(false).
		public static Action<bool> BtnClick;
		private static bool activo;
		private static string texto;

		public static void Show(string t) {
			texto = t;
			BtnClick = null;
			activo = true;
		}

		public static bool IsActive() {
			return activo;
		}

		public static bool IsMouseOver(Vector2 posicion) {
			return rect.Contains(posicion);
		}

		internal static void Draw() {
			if (activo) {
				DrawFondo(texto);
				if (Boton(rect.x+rect.width/2-100, "Yes")) {
					Responder(true);
				}
				if (Boton(rect.x+rect.width/2+20, "No")) {
					Responder(false);
				}
			}
		}

		private static void Responder(bool si) {
			activo = false;
			if (BtnClick != null) {
				BtnClick(si);
			}
		}
	}
}
