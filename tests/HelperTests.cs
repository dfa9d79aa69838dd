/*
 * Starts the helper executables in the consola folder under Viewer.Bin, either directly with
 * Viewer.Start or by pressing buttons in a running Viewer. Their dialogs are then answered with
 * Xdo clicks at fixed points in each window. Direct runs are judged by what they print on standard
 * output and by their exit code, both read through Output. Runs inside the viewer are judged by
 * the text that Screen, Run and WaitFor return, or by files appearing on disk. WaitUntil is the
 * shared polling step for anything that happens asynchronously, and the nested Smtp class gives
 * the mail tests a local server whose stored messages they read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The helper programs in consola/, by themselves and as the viewer starts them.
public class HelperTests
{
	/// <summary>
	/// FolderDialog.exe and MandarMail.exe are taken from this folder.
	/// </summary>
	static readonly string Consola = Path.Combine(Viewer.Bin, "consola");
	// Points in the dialogs' windows, from their top left corner.
	static readonly int[] Personal = { 100, 104 }, FolderOk = { 175, 297 }, FolderCancel = { 267, 297 };
	/// <summary>
	/// Same kind of points for the Save As dialog: FileName is clicked before the target path is
	/// typed, and SaveCancel dismisses the dialog without saving.
	/// </summary>
	static readonly int[] FileName = { 310, 337 }, SaveCancel = { 512, 365 };

	/// <summary>
	/// Reads all of standard output before waiting, so a child that fills the pipe cannot block
	/// while the test waits on it. StandardOutput is only usable if the process was started with
	/// output redirected. The 30-second limit fails the test instead of hanging it.
	/// </summary>
	static string Output(Process p)
	{
		string salida = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(30000));
		return salida;
	}

	/// <summary>
	/// Polls up to 100 times with 100 ms sleeps, about ten seconds, and stops early once the
	/// condition holds. The condition is evaluated once more for the assertion, so it must be safe
	/// to call repeatedly.
	/// </summary>
	static void WaitUntil(Func<bool> condicion)
	{
		for (int i = 0; i < 100 && !condicion(); i++)
			Thread.Sleep(100);
		Assert.True(condicion());
	}

	[Fact]
	public void FolderDialog_UsageShowsAndAfterOkExitsWithNothingPrinted()
	{
		// -h makes the helper show its usage box. The click at (156, 93) in the Usage window must
		// close it, with no output and exit code 0.
		Process p = Viewer.Start(Path.Combine(Consola, "FolderDialog.exe"), "-h", null);
		Xdo.Click("Usage", 156, 93);
		Assert.Equal(string.Empty, Output(p));
		Assert.Equal(0, p.ExitCode);
	}

	[Fact]
	public void FolderDialog_OkPrintsTheChosenFolderAndCancelPrintsNone()
	{
		// Clicking Personal and then OK must choose the home folder given to Viewer.Start. Output
		// is compared exactly, so the helper prints path: and the folder with no line ending.
		string home = Viewer.Folder();
		Process p = Viewer.Start(Path.Combine(Consola, "FolderDialog.exe"), "", home);
		Xdo.Click("Browse For Folder", Personal[0], Personal[1], FolderOk[0], FolderOk[1]);
		Assert.Equal("path:" + home, Output(p));
		Assert.Equal(0, p.ExitCode);
		p = Viewer.Start(Path.Combine(Consola, "FolderDialog.exe"), "", home);
		// Cancel prints none and still exits with 0, so a caller tells the two outcomes apart only
		// by the text.
		Xdo.Click("Browse For Folder", FolderCancel);
		Assert.Equal("none", Output(p));
		Assert.Equal(0, p.ExitCode);
	}

	[Fact]
	public void ChangeDirectory_ScansTheChosenFolderAndResetsTheAxesAndCancelChangesNothing()
	{
		// Mono's dialogs keep their settings in ~/.mono/mwf_config: it is made here so that the
		// count does not depend on when the dialog writes it.
		string home = Viewer.Folder("x.txt", "sub/y.txt", ".mono/mwf_config");
		File.WriteAllText(Path.Combine(home, ".mono/mwf_config"), "<MWFConfig />");
		// The viewer starts on a one-file folder, with home as its second argument. After the
		// change the count is 3: x.txt, sub/y.txt and .mono/mwf_config, so files in hidden
		// subfolders are counted too.
		using (Viewer v = new Viewer(Viewer.Folder("a.txt"), home)) {
			// The click at (512, 380) closes the start-up splash. Name is chosen as an axis so
			// that the test can see the change reset the caption to Choose a property and the
			// scene to a single FIRST cube.
			v.Run("frames 5\nclick 512 380\npress Choose a property\npress Name\npress Change Directory");
			Xdo.Click("Browse For Folder", Personal[0], Personal[1], FolderOk[0], FolderOk[1]);
			string pantalla = v.WaitFor("Total files: 3");
			Assert.Contains("Label 1 16 5000 20 " + home, pantalla);
			Assert.Contains("Button 834 35 130 20 Choose a property", pantalla);
			Assert.Contains("FIRST_Qty:3\t", v.Run("scene"));
			// Cancel must leave the path label and the count as they were. There is nothing to
			// wait for, so a one-second pause lets the dialog close first.
			v.Run("press Change Directory");
			Xdo.Click("Browse For Folder", FolderCancel);
			Thread.Sleep(1000);
			pantalla = v.Screen("frames 10");
			Assert.Contains("Label 1 16 5000 20 " + home, pantalla);
			Assert.Contains("Total files: 3", pantalla);
		}
	}

	[Fact]
	public void Copy_SaveDialogOkCopiesTheListedFileAndCancelCopiesNothing()
	{
		string carpeta = Viewer.Folder("doc.txt");
		string destino = Viewer.Folder();
		using (Viewer v = new Viewer(carpeta)) {
			v.OpenList("id_Extension:.txt%Qty:1");
			// The right-click at (700, 252) is on the first row of the file list, and its menu's
			// Copy opens the save dialog.
			v.Run("click 700 252 right\npress Copy");
			Xdo.Click("Save As", FileName);
			// ctrl+a selects the suggested name so that typing replaces it with the full target
			// path.
			Xdo.Run("key ctrl+a type --delay 20 " + Path.Combine(destino, "copia.txt"));
			Xdo.Run("key Return");
			WaitUntil(() => File.Exists(Path.Combine(destino, "copia.txt")));
			Assert.Equal("doc.txt", File.ReadAllText(Path.Combine(destino, "copia.txt")));
			// The source must still exist, so Copy leaves the original in place.
			Assert.True(File.Exists(Path.Combine(carpeta, "doc.txt")));
			// Waits until no visible window is titled exactly Save As, so the second Copy cannot
			// find the old dialog.
			WaitUntil(() => Xdo.Run("search --onlyvisible --name \"^Save As$\"") == string.Empty);
			v.Run("click 700 252 right\npress Copy");
			Xdo.Click("Save As", SaveCancel);
			// Nothing appears on cancel, so a fixed two-second pause comes before checking that
			// copia.txt is still the only file.
			Thread.Sleep(2000);
			Assert.Single(Directory.GetFiles(destino));
		}
	}

	[Fact]
	public void Open_DoubleClickOrOpenStartsTheListedFileAndASingleClickDoesNot()
	{
		string carpeta = Viewer.Folder();
		string marca = Path.Combine(carpeta, "marca");
		// The script creates the marker when it runs, so the marker's existence shows that the
		// viewer started the listed file.
		File.WriteAllText(Path.Combine(carpeta, "run.sh"), "#!/bin/sh\ntouch " + marca + "\n");
		Process.Start("chmod", "+x " + Path.Combine(carpeta, "run.sh")).WaitForExit();
		using (Viewer v = new Viewer(carpeta)) {
			v.OpenList("id_Extension:.sh%Qty:1");
			// A single click must not start it. The one-second pause gives a wrongly started
			// script time to leave the marker.
			v.Run("click 700 252\nframes 20");
			Thread.Sleep(1000);
			Assert.False(File.Exists(marca));
			// Two clicks in one script act as a double click.
			v.Run("click 700 252\nclick 700 252\nframes 20");
			WaitUntil(() => File.Exists(marca));
			// The marker is removed so that the Open menu item is checked on its own.
			File.Delete(marca);
			v.Run("click 700 252 right\npress Open");
			WaitUntil(() => File.Exists(marca));
		}
	}

	// Debian's aiosmtpd on loopback, where MandarMail.exe.config points, keeping each message.
	sealed class Smtp : IDisposable
	{
		/// <summary>
		/// Each server gets a fresh folder. aiosmtpd's Mailbox handler stores messages as a
		/// maildir, so delivered mail lands in its new subfolder.
		/// </summary>
		public readonly string Maildir = Path.Combine(Viewer.Folder(), "maildir");
		readonly Process servidor;

		public Smtp()
		{
			servidor = Process.Start("/usr/bin/python3", "-m aiosmtpd -n -l localhost:8025 -c aiosmtpd.handlers.Mailbox " + Maildir);
			// The constructor returns only once a TCP connection to port 8025 succeeds, so no test
			// sends before the server listens. A server that never starts fails through
			// WaitUntil's assertion.
			WaitUntil(() => {
				try {
					new TcpClient("localhost", 8025).Close();
					return true;
				} catch (SocketException) {
					return false;
				}
			});
		}

		public void Dispose()
		{
			// Waiting after Kill ensures the process has exited before the next test starts
			// another server on the same port.
			servidor.Kill();
			servidor.WaitForExit();
		}
	}

	/// <summary>
	/// Opens the one-row list of .txt files and picks Mail from the row's context menu. The From
	/// line with the fixed sender shows that the form is open.
	/// </summary>
	static void OpenMailForm(Viewer v)
	{
		v.OpenList("id_Extension:.txt%Qty:1");
		Assert.Contains("From:         mailer@spaceviewer.example", v.Screen("click 700 252 right\npress Mail"));
	}

	[Fact]
	public void Mail_SendsTheListedFileThroughTheServerAndTheAlertsOkClosesTheForm()
	{
		string carpeta = Viewer.Folder("informe.txt");
		using (Smtp smtp = new Smtp())
		using (Viewer v = new Viewer(carpeta)) {
			OpenMailForm(v);
			// Typing goes to the focused field: first the recipient, then the clicks at (500, 122)
			// and (480, 280) move to the subject and the body.
			v.Run("type bob@example.com\nclick 500 122\ntype Informe mensual\nclick 480 280\ntype Va adjunto.");
			// One frame after Send, the progress text is already on screen, before the alert
			// appears.
			Assert.Contains("Sending E-Mail...", v.Screen("press Send\nframes 1"));
			v.WaitFor("Mail sent sucessfully");
			// OK on the alert must close the whole form, so no Send text is left.
			Assert.DoesNotContain("Send", v.Screen("press OK\nframes 2"));
			string[] mensajes = Directory.GetFiles(Path.Combine(smtp.Maildir, "new"));
			Assert.Single(mensajes);
			string mensaje = File.ReadAllText(mensajes[0]);
			Assert.Contains("To: bob@example.com", mensaje);
			Assert.Contains("Subject: Informe mensual", mensaje);
			Assert.Contains("\nVa adjunto.", mensaje);
			Assert.Contains("attachment; filename=informe.txt", mensaje);
			// The attachment is matched by the base64 of the file's bytes as one unbroken string.
			Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(Path.Combine(carpeta, "informe.txt"))), mensaje);
		}
	}

	[Fact]
	public void Mail_BadAddressShowsTheAlertAndSendsNothing()
	{
		using (Viewer v = new Viewer(Viewer.Folder("informe.txt"))) {
			OpenMailForm(v);
			// bob@ has no domain, so validation must stop the send before the progress text
			// appears.
			string pantalla = v.Screen("type bob@\npress Send\nframes 5");
			Assert.Contains("Invalid Mail address or body too long", pantalla);
			Assert.DoesNotContain("Sending E-Mail...", pantalla);
		}
	}

	[Fact]
	public void MandarMail_WithTheServerDownPrintsErrorAndExitsWithOne()
	{
		string carpeta = Viewer.Folder("informe.txt");
		// No server is started here, so the helper must print a line beginning with error: and
		// exit with 1.
		Process p = Viewer.Start(Path.Combine(Consola, "MandarMail.exe"), "bob@example.com Asunto Cuerpo " + Path.Combine(carpeta, "informe.txt"), null);
		Assert.StartsWith("error:", Output(p));
		Assert.Equal(1, p.ExitCode);
	}
}
