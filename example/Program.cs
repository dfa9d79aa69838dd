// The host's part, played here by this example in place of the engine: it builds the scene that
// the engine would load and runs the player loop on commands typed on standard input, one a line
// (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	static GameObject[] raices;
	static GameObject la_base;
	static GameObject camara;
	/// <summary>
	/// Controls recorded by the Repaint pass of the last frame; "press" looks up buttons in it and
	/// "screen" prints it.
	/// </summary>
	static List<GUI.Control> pantalla = new List<GUI.Control>();

	static void Main(string[] args)
	{
		Material basic = new Material();
		basic.name = "basic";
		Material highlight = new Material();
		highlight.name = "highlight";

		camara = new GameObject("Main Camera");
		Camera cam = camara.AddComponent<Camera>();
		camara.AddComponent<camera>();

		// Outside GenerateFiles's object, so that its broadcasts miss them.
		GameObject[] ejes = { Objeto("ejeX", basic), Objeto("ejeY", basic), Objeto("ejeZ", basic) };
		foreach (GameObject eje in ejes)
			eje.AddComponent<axis>();

		GameObject principal = new GameObject("GenerateFiles");
		GenerateFiles gf = principal.AddComponent<GenerateFiles>();
		la_base = new GameObject("base");
		la_base.transform.parent = principal.transform;

		// Prefabs stay outside raices, so Escena never reaches them and their behaviours get no
		// Start, Update or OnGUI.
		gf.prefab_file = Objeto("file", basic);
		gf.prefab_file.tag = "full";
		gf.prefab_file.AddComponent<cube>().basic = basic;
		gf.prefab_empty = Objeto("empty", basic);
		gf.prefab_empty.AddComponent<cube>().basic = basic;
		gf.la_base = la_base;
		gf.cam = cam;
		gf.axisX = ejes[0];
		gf.axisY = ejes[1];
		gf.axisZ = ejes[2];
		gf.basic = basic;
		gf.highlight = highlight;
		// Every public Texture field of GenerateFiles gets a 1x1 Texture2D, so none is null and
		// casts to Texture2D succeed.
		foreach (FieldInfo f in typeof(GenerateFiles).GetFields())
			if (f.FieldType == typeof(Texture))
				f.SetValue(gf, new Texture2D(1, 1));

		raices = new GameObject[] { principal, camara, ejes[0], ejes[1], ejes[2] };
		// Start runs once on each behaviour, in Escena order, before the first command is read.
		foreach (MonoBehaviour b in Comportamientos())
			Llamar(b, "Start");

		string linea;
		while ((linea = Console.ReadLine()) != null) {
			string[] p = linea.Trim().Split(' ');
			// resto is the line without its first word, e.g. "press  Save file" gives "Save file";
			// an empty line matches no case.
			string resto = linea.Trim().Substring(p[0].Length).Trim();
			List<string> opciones = new List<string>(p);
			// Any word "right" on the line picks button 1, otherwise button 0.
			int boton = opciones.Contains("right") ? 1 : 0;
			switch (p[0]) {
			case "frames":
				for (int n = int.Parse(p[1]); n > 0; n--)
					Frame();
				break;
			case "click":
				// Modifier keys are added before Click so GetKey sees them during that frame;
				// Limpiar drops them afterwards.
				if (opciones.Contains("shift"))
					Input.teclas.Add(KeyCode.LeftShift);
				if (opciones.Contains("ctrl"))
					Input.teclas.Add(KeyCode.LeftControl);
				Click(Numero(p[1]), Numero(p[2]), boton);
				break;
			case "press":
				GUI.Control? control = null;
				// If several controls share the text, the last one recorded wins.
				foreach (GUI.Control c in pantalla)
					if (c.text != null && c.text.Trim() == resto)
						control = c;
				if (control == null)
					Console.WriteLine("no control: " + resto);
				else
					Click(control.Value.rect.x + control.Value.rect.width / 2, control.Value.rect.y + control.Value.rect.height / 2, 0);
				break;
			case "point":
				// The object stays under the pointer for every later frame until the next "point";
				// an empty name clears it.
				Physics.bajoPuntero = Buscar(resto);
				Frame();
				break;
			case "key":
				// The word must be a KeyCode member name, e.g. "key Escape".
				KeyCode tecla = (KeyCode)Enum.Parse(typeof(KeyCode), p[1]);
				Input.teclasPulsadas.Add(tecla);
				Input.teclas.Add(tecla);
				Frame(EventType.KeyDown);
				break;
			case "type":
				Input.inputString = resto;
				Frame(EventType.KeyDown);
				break;
			case "drag":
				// The button and the axis deltas last for one frame only.
				Input.botones.Add(boton);
				Input.ejes["Mouse X"] = Numero(p[1]);
				Input.ejes["Mouse Y"] = Numero(p[2]);
				Frame();
				break;
			case "scroll":
				Input.ejes["Mouse ScrollWheel"] = Numero(p[1]);
				Frame();
				break;
			case "screen":
				foreach (GUI.Control c in pantalla)
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", c.kind, c.rect.x, c.rect.y, c.rect.width, c.rect.height, (c.text ?? string.Empty).Replace("\n", "\\n")));
				Console.WriteLine("--");
				break;
			case "scene":
				Console.WriteLine("camera " + camara.transform.position + " looks at " + camara.transform.mira);
				foreach (GameObject eje in ejes)
					Imprimir(eje);
				foreach (Transform t in la_base.transform.hijos)
					Imprimir(t.gameObject);
				Console.WriteLine("--");
				break;
			case "quit":
				Environment.Exit(0);
				break;
			}
		}
		// End of input exits with code 0, like "quit".
		Environment.Exit(0);
	}

	static GameObject Objeto(string nombre, Material material)
	{
		GameObject go = new GameObject(nombre);
		// Each object gets a Renderer, which Imprimir reads, and a Collider, which Physics.Raycast
		// returns.
		go.AddComponent<Renderer>().material = material;
		go.AddComponent<Collider>();
		return go;
	}

	static float Numero(string s)
	{
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Imprimir(GameObject go)
	{
		Console.WriteLine(go.name + "\t" + go.transform.position + "\t" + go.transform.localScale + "\t" + go.renderer.material.name + "\t" + (go.renderer.enabled ? "visible" : "hidden") + "\t" + go.tag);
	}

	// Every object of the scene: the roots and all their children.
	static List<GameObject> Escena()
	{
		List<GameObject> lista = new List<GameObject>();
		Stack<Transform> pila = new Stack<Transform>();
		// The stack pops the last root first, so roots are visited in reverse raices order and
		// each child after its parent.
		foreach (GameObject raiz in raices)
			pila.Push(raiz.transform);
		while (pila.Count > 0) {
			Transform t = pila.Pop();
			lista.Add(t.gameObject);
			foreach (Transform hijo in t.hijos)
				pila.Push(hijo);
		}
		return lista;
	}

	// The object of that name in the scene; none for an empty name.
	static GameObject Buscar(string nombre)
	{
		foreach (GameObject go in Escena())
			if (go.name == nombre && nombre != string.Empty)
				return go;
		return null;
	}

	static List<MonoBehaviour> Comportamientos()
	{
		List<MonoBehaviour> lista = new List<MonoBehaviour>();
		foreach (GameObject go in Escena())
			foreach (Component c in go.componentes)
				if (c is MonoBehaviour)
					lista.Add((MonoBehaviour)c);
		return lista;
	}

	static MethodInfo Metodo(MonoBehaviour b, string metodo)
	{
		return b.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	// A script's exception is printed and the loop goes on, as in the engine.
	static void Llamar(MonoBehaviour b, string metodo)
	{
		MethodInfo m = Metodo(b, metodo);
		// Missing methods and destroyed behaviours are skipped.
		if (m == null || !b)
			return;
		try {
			m.Invoke(b, null);
		} catch (TargetInvocationException e) {
			Console.WriteLine("Exception: " + e.InnerException);
		}
	}

	static void Click(float x, float y, int boton)
	{
		// Flips GUI y (top origin) to Input's bottom origin: y=100 becomes 768-100=668.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		// Added to both sets, so GetMouseButtonDown and GetMouseButton are both true for this
		// frame.
		Input.botonesPulsados.Add(boton);
		Input.botones.Add(boton);
		// GUI.Button reports a click only on the MouseUp pass, after taking the MouseDown.
		Frame(EventType.MouseDown, EventType.MouseUp);
	}

	// One frame: Update on every behaviour, then OnGUI once for each input event and once for
	// Repaint. It advances Time.time by 0.02 s and lasts at least 20 ms.
	static void Frame(params EventType[] eventos)
	{
		DateTime inicio = DateTime.Now;
		Time.time += 0.02f;
		// Taken once per frame, so objects created during Update get no OnGUI until the next
		// frame.
		List<MonoBehaviour> comportamientos = Comportamientos();
		foreach (MonoBehaviour b in comportamientos)
			Llamar(b, "Update");
		foreach (EventType tipo in eventos)
			OnGUI(tipo, comportamientos);
		// Only the Repaint pass is kept for pantalla.
		pantalla = OnGUI(EventType.Repaint, comportamientos);
		// Cleared only after every pass, so each Update and OnGUI call sees the same input.
		Input.Limpiar();
		TimeSpan resto = TimeSpan.FromMilliseconds(20) - (DateTime.Now - inicio);
		if (resto > TimeSpan.Zero)
			Thread.Sleep(resto);
	}

	// GUI.changed is cleared before each call; returns what the calls recorded. Destroyed behaviours
	// are skipped (Llamar).
	static List<GUI.Control> OnGUI(EventType tipo, List<MonoBehaviour> comportamientos)
	{
		List<GUI.Control> dibujado = new List<GUI.Control>();
		foreach (MonoBehaviour b in comportamientos) {
			if (Metodo(b, "OnGUI") == null)
				continue;
			// A fresh Event for each behaviour, so a control's Use in one behaviour does not hide
			// the event from another.
			Event e = new Event();
			e.type = tipo;
			e.button = Input.GetMouseButton(1) ? 1 : 0;
			// Converts back to GUI coordinates, origin at the top.
			e.mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			GUI.NuevaPasada(e);
			Llamar(b, "OnGUI");
			// NuevaPasada clears GUI.controls before each call, so the controls are copied here
			// after every call.
			dibujado.AddRange(GUI.controls);
		}
		return dibujado;
	}
}
