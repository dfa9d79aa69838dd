using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// The dialogs share one X display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The viewer as the README starts it: Example.exe with MONO_IOMAP=all, driven by its commands.
sealed class Viewer : IDisposable
{
	public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
	// The grid button, by its place (Draw 934 130 75 20), then the frames that build the grid.
	public const string Grid = "click 971 140\nframes 2";
	readonly Process proceso;
	readonly BlockingCollection<string> lineas = new BlockingCollection<string>();

	public Viewer(string argumento, string home = null)
	{
		proceso = Start(Path.Combine(Bin, "Example.exe"), argumento == null ? "" : "\"" + argumento + "\"", home);
		proceso.OutputDataReceived += (s, e) => { if (e.Data != null) lineas.Add(e.Data); };
		proceso.BeginOutputReadLine();
	}

	public static Process Start(string exe, string argumentos, string home)
	{
		ProcessStartInfo psi = new ProcessStartInfo(exe, argumentos);
		psi.UseShellExecute = false;
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.EnvironmentVariables["MONO_IOMAP"] = "all";
		if (home != null)
			psi.EnvironmentVariables["HOME"] = home;
		return Process.Start(psi);
	}

	// Sends the commands, then "screen"; returns all that was printed, the last screen at the end.
	public string Run(string comandos)
	{
		proceso.StandardInput.WriteLine(comandos + "\nscreen");
		int marcas = 1;
		foreach (string c in comandos.Split('\n'))
			if (c == "scene" || c == "screen")
				marcas++;
		StringBuilder salida = new StringBuilder();
		string linea;
		while (marcas > 0) {
			Assert.True(lineas.TryTake(out linea, 60000), "the viewer stopped answering after: " + salida);
			salida.AppendLine(linea);
			if (linea == "--")
				marcas--;
		}
		return salida.ToString();
	}

	// Only the last screen of Run.
	public string Screen(string comandos)
	{
		List<string> salida = new List<string>(Run(comandos).Split('\n'));
		int fin = salida.LastIndexOf("--");
		int inicio = salida.LastIndexOf("--", fin - 1);
		return string.Join("\n", salida.GetRange(inicio + 1, fin - inicio - 1));
	}

	// Runs frames until the screen shows the text.
	public string WaitFor(string texto)
	{
		string pantalla = string.Empty;
		for (int i = 0; i < 100 && !pantalla.Contains(texto); i++)
			pantalla = Screen("frames 5");
		Assert.Contains(texto, pantalla);
		return pantalla;
	}

	// Closes the splash and lists the files of the cube of that extension, X = Extension.
	public string OpenList(string cubo)
	{
		Run("frames 5\nclick 512 380\npress Choose a property\npress Extension\n" + Grid + "\nclick 300 600\npoint " + cubo);
		return Screen("click 300 600\npoint");
	}

	public void Dispose()
	{
		try {
			proceso.StandardInput.WriteLine("quit");
		} catch (IOException) { }
		if (!proceso.WaitForExit(10000))
			proceso.Kill();
	}

	public static string Folder(params string[] archivos)
	{
		string carpeta = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(carpeta);
		foreach (string a in archivos) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(carpeta, a)));
			File.WriteAllText(Path.Combine(carpeta, a), a);
		}
		return carpeta;
	}
}

// Drives the helper programs' windows on the X display as a user would, with the mouse.
static class Xdo
{
	public static string Run(string argumentos)
	{
		ProcessStartInfo psi = new ProcessStartInfo("xdotool", argumentos);
		psi.UseShellExecute = false;
		psi.RedirectStandardOutput = true;
		using (Process p = Process.Start(psi)) {
			Task<string> salida = p.StandardOutput.ReadToEndAsync();
			if (!salida.Wait(30000))
				p.Kill();
			Assert.True(salida.IsCompleted, "xdotool " + argumentos + " timed out");
			return salida.Result;
		}
	}

	// Waits for the window and clicks each point, given from its top left corner.
	public static void Click(string titulo, params int[] puntos)
	{
		string[] ventanas = Run("search --sync --onlyvisible --name \"^" + titulo + "$\"").Split('\n');
		Thread.Sleep(2000);
		string[] geometria = Run("getwindowgeometry --shell " + ventanas[0]).Split('\n');
		int x = int.Parse(geometria[1].Substring(2));
		int y = int.Parse(geometria[2].Substring(2));
		for (int i = 0; i < puntos.Length; i += 2) {
			Run("mousemove " + (x + puntos[i]) + " " + (y + puntos[i + 1]) + " click 1");
			Thread.Sleep(500);
		}
	}
}
