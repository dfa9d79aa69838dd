// Stand-in for the Unity engine (UnityEngine.dll): the immediate mode GUI (IMGUI), with only the
// members that the project's code calls. Nothing is drawn: each Label, Box, Button, text field and
// GUIStyle.Draw records its kind, screen rectangle and text in the current pass, for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Used }

	public enum FocusType { Passive }

	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }

	public enum FontStyle { Normal, Bold }

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type;
		// 0 left, 1 right.
		public int button;
		// GUI coordinates: origin at the top left.
		public Vector2 mousePosition;

		public EventType GetTypeForControl(int controlID)
		{
			return type;
		}

		// A control that took the event hides it from the controls after it.
		internal void Use()
		{
			type = EventType.Used;
		}
	}

	public static class GUIUtility
	{
		internal static int ultimoId;

		public static int hotControl;

		// Numbered in call order, so the same control gets the same ID in every pass.
		public static int GetControlID(int hint, FocusType focus)
		{
			return ++ultimoId;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class RectOffset
	{
		public int left;
		public int bottom;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public bool wordWrap;

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			GUI.Anotar("Draw", GUI.EnPantalla(position), content.text);
		}

		// A style named by a string is the skin's style of that name, as GUI.Button(r, "", "label").
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.FindStyle(str);
		}
	}

	public class GUISettings
	{
		public Color cursorColor;
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle textArea = new GUIStyle();
		public GUISettings settings = new GUISettings();

		public GUIStyle FindStyle(string styleName)
		{
			return (GUIStyle)GetType().GetField(styleName).GetValue(this);
		}
	}

	public static class GUI
	{
		// One recorded control of a pass.
		internal struct Control
		{
			public string kind;
			public Rect rect;
			public string text;
		}

		internal static readonly List<Control> controls = new List<Control>();

		public static bool changed;
		public static Color contentColor;
		public static GUISkin skin = new GUISkin();

		private static Vector2 desplazamiento;
		private static Rect recorte;
		private static readonly Stack<Vector2> pilaDesplazamiento = new Stack<Vector2>();
		private static readonly Stack<Rect> pilaRecorte = new Stack<Rect>();
		private static string siguienteNombre;
		private static string foco;

		// Called by the host before each OnGUI call.
		internal static void NuevaPasada(Event e)
		{
			Event.current = e;
			changed = false;
			controls.Clear();
			pilaDesplazamiento.Clear();
			pilaRecorte.Clear();
			desplazamiento = Vector2.zero;
			recorte = new Rect(0f, 0f, Screen.width, Screen.height);
			siguienteNombre = null;
			GUIUtility.ultimoId = 0;
		}

		internal static Rect EnPantalla(Rect r)
		{
			return new Rect(r.x + desplazamiento.x, r.y + desplazamiento.y, r.width, r.height);
		}

		// Only what lies inside the open scroll view is recorded.
		internal static void Anotar(string kind, Rect enPantalla, string text)
		{
			if (enPantalla.xMax > recorte.x && enPantalla.x < recorte.xMax && enPantalla.yMax > recorte.y && enPantalla.y < recorte.yMax) {
				Control c = new Control();
				c.kind = kind;
				c.rect = enPantalla;
				c.text = text;
				controls.Add(c);
			}
		}

		private static bool Encima(Rect enPantalla)
		{
			return enPantalla.Contains(Event.current.mousePosition) && recorte.Contains(Event.current.mousePosition);
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Anotar("Label", EnPantalla(position), text);
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Anotar("Box", EnPantalla(position), text);
		}

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		// True on a MouseUp inside the button, for any mouse button. The button takes the MouseDown
		// and MouseUp that fall on it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = EnPantalla(position);
			Anotar("Button", r, text);
			if (!Encima(r))
				return false;
			if (Event.current.type == EventType.MouseDown) {
				Event.current.Use();
			} else if (Event.current.type == EventType.MouseUp) {
				Event.current.Use();
				changed = true;
				return true;
			}
			return false;
		}

		public static string TextField(Rect position, string text)
		{
			return CampoDeTexto("TextField", position, text);
		}

		public static string TextArea(Rect position, string text)
		{
			return CampoDeTexto("TextArea", position, text);
		}

		// A click gives the field the focus; the field with focus appends Input.inputString on a KeyDown.
		private static string CampoDeTexto(string kind, Rect position, string text)
		{
			Rect r = EnPantalla(position);
			string nombre = siguienteNombre ?? kind + r.x + "," + r.y;
			siguienteNombre = null;
			if (Event.current.type == EventType.MouseDown && Encima(r)) {
				foco = nombre;
				Event.current.Use();
			} else if (Event.current.type == EventType.KeyDown && foco == nombre) {
				text += Input.inputString;
				changed = true;
				Event.current.Use();
			}
			Anotar(kind, r, text);
			return text;
		}

		public static void SetNextControlName(string name)
		{
			siguienteNombre = name;
		}

		public static void FocusControl(string name)
		{
			foco = name;
		}

		// What lies inside is offset by the view's place less the scroll position, and clipped to the view.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect r = EnPantalla(position);
			pilaDesplazamiento.Push(desplazamiento);
			pilaRecorte.Push(recorte);
			desplazamiento = new Vector2(r.x - scrollPosition.x, r.y - scrollPosition.y);
			recorte = r;
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			desplazamiento = pilaDesplazamiento.Pop();
			recorte = pilaRecorte.Pop();
		}
	}
}
