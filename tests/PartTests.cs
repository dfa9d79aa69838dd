/*
 * Drives the viewer's own classes directly, without a running viewer. FileHelper's scanning and
 * listing run over folders made by Viewer.Folder, ComboBox and MessageDialogs run through
 * synthetic GUI passes, and the camera component runs through its public moves and a reflected
 * Update. Pass builds one Event, hands it to GUI.NuevaPasada and then runs the drawing code, so
 * each call is one OnGUI pass over the same controls. Click is a MouseDown pass followed by a
 * MouseUp pass at the same point. Input and MessageDialogs are static and shared between tests, so
 * the tests that set Input call Input.Limpiar afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules that the viewer's jobs rest on, in its own scripts.
public class PartTests
{
	static void Pass(EventType tipo, float x, float y, Action onGUI)
	{
		Event e = new Event();
		e.type = tipo;
		e.mousePosition = new Vector2(x, y);
		GUI.NuevaPasada(e);
		onGUI();
	}

	static void Click(float x, float y, Action onGUI)
	{
		Pass(EventType.MouseDown, x, y, onGUI);
		Pass(EventType.MouseUp, x, y, onGUI);
	}

	[Fact]
	public void FileHelper_GroupsBySizeClassLowerCaseInitialAndExtensionThroughSubfolders()
	{
		string carpeta = Viewer.Folder("sub/b.txt");
		File.WriteAllBytes(Path.Combine(carpeta, "A.txt"), new byte[1023]);
		File.WriteAllBytes(Path.Combine(carpeta, "a.log"), new byte[1024]);
		List<Ext> ext, nombre, tamanyo, fcre, fed, facc, duenyo;
		int cantidad;
		FileHelper.GetFilesRecursive(carpeta, out ext, out nombre, out tamanyo, out fcre, out fed, out facc, out duenyo, out cantidad);
		Assert.Equal(3, cantidad);
		// Five size classes. The 1023-byte A.txt stays in the first class with the small b.txt,
		// while the 1024-byte a.log moves to the second, so 1024 bytes opens the second class.
		Assert.Equal(new[] { 2, 1, 0, 0, 0 }, tamanyo.Select(t => t.count));
		// A.txt and a.log share the initial a after lower-casing, and sub/b.txt gives b. Groups
		// come out in ascending order, as the extensions do below.
		Assert.Equal(new[] { "a:2", "b:1" }, nombre.Select(t => t.nombre + ":" + t.count));
		Assert.Equal(new[] { ".log:1", ".txt:2" }, ext.Select(t => t.nombre + ":" + t.count));
	}

	[Fact]
	public void FileHelper_ListOfASizeCubeMapsTheShownValueBackToItsGroup()
	{
		string carpeta = Viewer.Folder();
		File.WriteAllBytes(Path.Combine(carpeta, "s.txt"), new byte[10]);
		File.WriteAllBytes(Path.Combine(carpeta, "k.txt"), new byte[2000]);
		List<string> archivos;
		// The cube id names the kiloByte group of the Size axis. Only the 2000-byte file falls in
		// it, not the 10-byte one. Each entry is the name, the ;:; separator, then the folder.
		FileHelper.GetFileList3(carpeta, new[] { "Size", "", "" }, "id_Size:kiloByte%Qty:1", out archivos);
		Assert.Equal(new[] { "k.txt;:;" + carpeta }, archivos);
	}

	[Fact]
	public void FileHelper_FilesPastTheFirstHundredCarryNoFolderAndSearchForFileFindsIt()
	{
		// The list holds 101 files. Exactly one entry, the one past the first hundred, ends in
		// ";:; " with a space instead of its folder.
		string carpeta = Viewer.Folder(Enumerable.Range(0, 101).Select(i => "f" + i + ".txt").ToArray());
		string[] ejes = { "Extension", "", "" };
		List<string> archivos;
		FileHelper.GetFileList3(carpeta, ejes, "id_Extension:.txt%Qty:101", out archivos);
		Assert.Equal(101, archivos.Count);
		string sinCarpeta = archivos.Single(a => a.EndsWith(";:; "));
		string encontrada;
		// The name is recovered by dropping that four-character tail, and SearchForFile must still
		// give back its folder.
		FileHelper.SearchForFile(carpeta, ejes, "id_Extension:.txt%Qty:101", sinCarpeta.Substring(0, sinCarpeta.Length - 4), out encontrada);
		Assert.Equal(carpeta, encontrada);
	}

	[Fact]
	public void FileHelper_FilteredGridAcceptsAValueOnlyOnTheAxisThatAllowsIt()
	{
		string carpeta = Viewer.Folder("a.txt", "b.txt");
		File.SetLastWriteTime(Path.Combine(carpeta, "a.txt"), new DateTime(2019, 6, 1));
		File.SetLastWriteTime(Path.Combine(carpeta, "b.txt"), new DateTime(2020, 6, 1));
		File.SetLastAccessTime(Path.Combine(carpeta, "a.txt"), new DateTime(2020, 6, 1));
		File.SetLastAccessTime(Path.Combine(carpeta, "b.txt"), new DateTime(2020, 6, 1));
		List<Ext>[] listas = { new List<Ext> { new Ext("2019"), new Ext("2020") }, new List<Ext> { new Ext("2020") }, new List<Ext>() };
		List<string>[] filtro = { new List<string> { "2019" }, new List<string> { "2020" }, new List<string>() };
		int[,,] matriz;
		string[,,][] valores;
		// Only a.txt passes. Its 2019 modification year is in the first axis's filter, and 2020 is
		// the only value on the second axis. b.txt's 2020 modification year is filtered out.
		// valores[0,0,0] holds the cell's value on each axis, with an empty string for the unused
		// third.
		Assert.Equal(1, FileHelper.GetFilesRecursive4(carpeta, new[] { "Year Modification", "Year Saved", "" }, listas, filtro, out matriz, out valores));
		Assert.Equal(new[] { "2019", "2020", "" }, valores[0, 0, 0]);
	}

	[Fact]
	public void ComboBox_CaptionOpensAndClosesTheListAndAnItemIsChosenOnlyWhileOpen()
	{
		ComboBox combo = new ComboBox();
		DropDownOption[] items = { new DropDownOption("A", -1), new DropDownOption("B", 1), new DropDownOption("C", 2) };
		int elegido = 0;
		// Each pass redraws the combo over the caption rect (10, 10, 100, 20) and stores its
		// result back into elegido, which then indexes items for the caption.
		Action dibujar = () => elegido = combo.List(new Rect(10, 10, 100, 20), items[elegido].text, items, new GUIStyle());
		// A click inside the caption opens the list.
		Click(60, 20, dibujar);
		Assert.True(combo.getOpen());
		// y = 75 lies below the caption, on C, the third item, and choosing it closes the list.
		Click(60, 75, dibujar);
		Assert.Equal(2, elegido);
		Assert.False(combo.getOpen());
		// Two caption clicks open the list and then close it again.
		Click(60, 20, dibujar);
		Click(60, 20, dibujar);
		Assert.False(combo.getOpen());
		// While the list is closed, a click below the caption chooses nothing.
		Click(60, 55, dibujar);
		Assert.Equal(2, elegido);
	}

	[Fact]
	public void MessageDialogs_ConfirmAnswersYesOrNoAndShowForgetsTheOldCallback()
	{
		List<bool> respuestas = new List<bool>();
		MessageDialogs.Confirm.Show("Delete?");
		MessageDialogs.Confirm.BtnClick = si => respuestas.Add(si);
		// Show clears the callback set before it, so this click closes the dialog without
		// answering. A callback must be set after Show.
		MessageDialogs.Confirm.Show("Delete?");
		Click(452, 449, MessageDialogs.Draw);
		Assert.Empty(respuestas);
		Assert.False(MessageDialogs.Confirm.IsActive());
		MessageDialogs.Confirm.Show("Delete?");
		MessageDialogs.Confirm.BtnClick = si => respuestas.Add(si);
		// (572, 449) is the No button, giving false.
		Click(572, 449, MessageDialogs.Draw);
		MessageDialogs.Confirm.Show("Delete?");
		MessageDialogs.Confirm.BtnClick = si => respuestas.Add(si);
		// (452, 449) is the Yes button and lies inside the dialog, so the next click gives true.
		Assert.True(MessageDialogs.Confirm.IsMouseOver(new Vector2(452, 449)));
		Click(452, 449, MessageDialogs.Draw);
		Assert.Equal(new[] { false, true }, respuestas);
	}

	[Fact]
	public void MessageDialogs_AlertOkTakesTheClickBeforeTheMailTextAreaThenCallsBack()
	{
		string texto = string.Empty;
		bool llamado = false;
		// Every pass runs the alert's fixed-button step, then a text area lying under the OK
		// button, then the dialogs, in that order.
		Action formulario = () => {
			MessageDialogs.Alert.ShowBtnFix();
			texto = GUI.TextArea(new Rect(322, 160, 320, 300), texto);
			MessageDialogs.Draw();
		};
		MessageDialogs.Alert.Show("Mail sent sucessfully");
		// The callback records whether the alert is already inactive when it runs, so OK must
		// close the alert before calling back.
		MessageDialogs.Alert.BtnClick = () => llamado = !MessageDialogs.Alert.IsActive();
		Click(512, 449, formulario);
		Assert.True(llamado);
		// After OK, the typed abc must not reach the text area, because the click on OK went to
		// the alert and did not focus the area. A click at (400, 200) inside the area focuses it,
		// and then the same key pass types abc.
		Input.inputString = "abc";
		Pass(EventType.KeyDown, 512, 449, formulario);
		Assert.Equal(string.Empty, texto);
		Click(400, 200, formulario);
		Pass(EventType.KeyDown, 400, 200, formulario);
		Assert.Equal("abc", texto);
		// Input is static and shared, so Input.Limpiar is called for the tests that follow.
		Input.Limpiar();
	}

	[Fact]
	public void Camera_WarpsStackAndDewarpReturnsInOrderUntilResetEmptiesIt()
	{
		camera c = new GameObject("cam").AddComponent<camera>();
		Transform t = c.transform;
		// After a reset, dewarp with nothing stored leaves the camera at (0, 0, 20), looking at
		// the origin.
		c.ResetCamera(0);
		c.dewarp();
		Assert.Equal("(0.00, 0.00, 20.00) (0.00, 0.00, 0.00)", t.position + " " + t.mira);
		// setPos changes the distance that the next reset returns to, 30 instead of 20, as the
		// last check shows.
		c.setPos(new Vector3(0, 0, 30));
		c.warpTo(new Vector3(4, 0, 0));
		c.warpTo(new Vector3(4, 4, 0));
		// Each warp looks at its target from 5 units away, whatever the distance before.
		Assert.Equal(5f, (t.position - new Vector3(4, 4, 0)).magnitude, 3);
		// dewarp returns to the previous warp target (4, 0, 0), again 5 units away, not to the
		// first view.
		c.dewarp();
		Assert.Equal("(4.00, 0.00, 0.00)", t.mira.ToString());
		Assert.Equal(5f, (t.position - t.mira).magnitude, 3);
		c.warpTo(new Vector3(4, 4, 0));
		// ResetCamera drops the stored warp, so dewarp afterwards leaves the reset view at
		// distance 30.
		c.ResetCamera(0);
		c.dewarp();
		Assert.Equal("(0.00, 0.00, 30.00) (0.00, 0.00, 0.00)", t.position + " " + t.mira);
	}

	[Fact]
	public void Camera_DragTurnsAroundThePivotInSmallerStepsInsideTheGrid()
	{
		camera c = new GameObject("cam").AddComponent<camera>();
		// Update is private, so it is invoked through reflection to process one frame of input.
		MethodInfo update = typeof(camera).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
		float[] pasos = new float[2];
		for (int dentro = 0; dentro < 2; dentro++) {
			c.ResetCamera(0);
			// With dentro as 1 the camera is treated as inside the grid, which must turn it less
			// for the same input.
			c.setSpeed(dentro);
			// Button 0 held with Mouse X at 10 makes a one-frame left drag.
			Input.botones.Add(0);
			Input.ejes["Mouse X"] = 10f;
			update.Invoke(c, null);
			Input.Limpiar();
			// The step is how far the camera moved from its reset point (0, 0, 20). The distance
			// from the origin must stay 20, so the drag turns the camera around the origin instead
			// of moving it closer.
			pasos[dentro] = (c.transform.position - new Vector3(0, 0, 20)).magnitude;
			Assert.Equal(20f, c.transform.position.magnitude, 3);
		}
		Assert.True(pasos[1] > 0f && pasos[1] < pasos[0]);
	}
}
