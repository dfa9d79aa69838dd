// Stand-in for the Unity engine (UnityEngine.dll): input, screen, time, log and paths. Input holds
// what the host set for the current frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, F1, LeftShift, RightShift, LeftControl, RightControl }

	public static class Input
	{
		internal static readonly HashSet<int> botonesPulsados = new HashSet<int>();
		internal static readonly HashSet<int> botones = new HashSet<int>();
		internal static readonly HashSet<KeyCode> teclasPulsadas = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> ejes = new Dictionary<string, float>();

		// Origin at the bottom left of the screen.
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = string.Empty;

		public static bool GetMouseButtonDown(int button) { return botonesPulsados.Contains(button); }
		public static bool GetMouseButton(int button) { return botones.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return teclasPulsadas.Contains(key); }
		public static bool GetKey(KeyCode key) { return teclas.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float valor;
			ejes.TryGetValue(axisName, out valor);
			return valor;
		}

		// Called by the host at the end of each frame; the pointer stays where it is.
		internal static void Limpiar()
		{
			botonesPulsados.Clear();
			botones.Clear();
			teclasPulsadas.Clear();
			teclas.Clear();
			ejes.Clear();
			inputString = string.Empty;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		// The running program's folder.
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
	}
}
