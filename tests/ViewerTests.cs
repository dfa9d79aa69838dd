/*
 * Runs the whole viewer through Viewer and checks what it reports. Run sends a script of frames,
 * clicks, presses, typing, keys, drags and points. Screen gives the drawn GUI elements as lines
 * read here as kind, x, y, width, height and text, and the scene command lists each object with
 * its name, position, scale and state columns. Each test builds a folder with Viewer.Folder,
 * starts a Viewer on it and closes the splash with a click at (512, 380) after five frames.
 * GridOfExtension and GridOfExtensionAndName bring the viewer to a built grid, so several tests
 * start from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The jobs of the viewer (Assembly-CSharp) through the example, as the README starts it.
public class ViewerTests
{
	/// <summary>
	/// The cross that closes the side panel, used here for both the file list and the filter list.
	/// </summary>
	const string Cross = "click 991 222";
	const string Grid = Viewer.Grid;

	/// <summary>
	/// Picks the camera line from the scene listing, in the form camera (position) looks at
	/// (target).
	/// </summary>
	static string Camera(Viewer v)
	{
		return v.Run("scene").Split('\n').First(l => l.StartsWith("camera"));
	}

	// The texts of the open dropdown's items, below the caption at y.
	static List<string> Items(string pantalla, int y)
	{
		// Dropdown items are buttons at x 834 below the caption. The text follows the height field
		// of 20, so " 20 " is searched for to cut off the position and size.
		return pantalla.Split('\n').Where(l => l.StartsWith("Button 834 ") && int.Parse(l.Split(' ')[2]) > y)
			.Select(l => l.Substring(l.IndexOf(" 20 ") + 4).Trim()).ToList();
	}

	[Fact]
	public void StartUpScan_CountsEveryFileUnderTheFolderAndTheSplashButtonClosesTheSplash()
	{
		// Three files at three depths, so the count must include subfolders.
		string carpeta = Viewer.Folder("a.txt", "sub/b.log", "sub/deep/c.pdf");
		using (Viewer v = new Viewer(carpeta)) {
			string pantalla = v.Screen("frames 5");
			Assert.Contains("Label 0 0 550 30 Total files: 3", pantalla);
			// Screen keeps the splash text's line breaks as the two characters \n.
			Assert.Contains("Scanning all files in directory:\\n\\n" + carpeta, pantalla);
			// Before any axis is chosen, the scene holds one FIRST cube at the origin with scale 8
			// and tag full, and its Qty is the total.
			Assert.Contains("FIRST_Qty:3\t(0.00, 0.00, 0.00)\t(8.00, 8.00, 8.00)\tbasic\tvisible\tfull", v.Run("scene"));
			Assert.DoesNotContain("Scanning", v.Screen("click 512 380"));
		}
	}

	[Fact]
	public void StartUpScan_EmptyFolderGivesTheEmptyCubeAndNoFolderScansMyDocuments()
	{
		// An empty folder still gets the FIRST cube at scale 8, but tagged Untagged rather than
		// full.
		using (Viewer v = new Viewer(Viewer.Folder())) {
			Assert.Contains("Total files: 0", v.Screen("frames 5"));
			Assert.Contains("FIRST_Qty:0\t(0.00, 0.00, 0.00)\t(8.00, 8.00, 8.00)\tbasic\tvisible\tUntagged", v.Run("scene"));
		}
		string home = Viewer.Folder("x.txt", "docs/y.txt");
		// A null first argument and either Unity command-line flag all count as no folder. The
		// viewer then scans My Documents, set to home here, which holds 2 files.
		foreach (string argumento in new string[] { null, "-openfile", "-projectpath" }) {
			using (Viewer v = new Viewer(argumento, home)) {
				string pantalla = v.Screen("frames 5");
				Assert.Contains("Label 1 16 5000 20 " + home, pantalla);
				Assert.Contains("Total files: 2", pantalla);
			}
		}
	}

	[Fact]
	public void Axes_EachDropdownOffersThePropertiesThatTheAxesBeforeItLeave()
	{
		using (Viewer v = new Viewer(Viewer.Folder("a.txt"))) {
			string[] todas = { "Choose a property", "Name", "Extension", "Year Creation", "Year Modification", "Year Saved", "Size" };
			// Each new dropdown's caption sits 30 pixels lower, at y 35, 65 and 95, so Items is
			// given that caption's y.
			Assert.Equal(todas, Items(v.Screen("frames 5\nclick 512 380\npress Choose a property"), 35));
			// A chosen property disappears from the next dropdown: Extension from the second, then
			// both Extension and Year Saved from the third.
			Assert.Equal(todas.Where(p => p != "Extension"), Items(v.Screen("press Extension\npress Choose a property"), 65));
			Assert.Equal(todas.Where(p => p != "Extension" && p != "Year Saved"), Items(v.Screen("press Year Saved\npress Choose a property"), 95));
		}
	}

	[Fact]
	public void Filters_SelectOneAloneToggleWithCtrlRangeWithShiftAndSelectOrDeselectAll()
	{
		using (Viewer v = new Viewer(Viewer.Folder("a.txt", "b.txt", "c.log", "d.pdf", "e.jpg"))) {
			// Opens the filter list of the chosen axis.
			const string Lupa = "click 984 45";
			string pantalla = v.Screen("frames 5\nclick 512 380\npress Choose a property\npress Extension\n" + Lupa);
			// Groups are listed in order at x 784 from y 240, 25 pixels apart: .jpg at 240, .log
			// at 265, .pdf at 290 and .txt at 315.
			foreach (string grupo in new string[] { ".jpg", ".log", ".pdf", ".txt" })
				Assert.Contains("Button 784 " + (240 + 25 * Array.IndexOf(new string[] { ".jpg", ".log", ".pdf", ".txt" }, grupo)) + " 205 25 " + grupo, pantalla);
			// UpdateToogleList's defaults leave .log out.
			Assert.Contains("Showing 4 of 5 total files.", v.Screen(Grid));
			// Pressing a group alone selects only that group, and .log holds 1 file.
			Assert.Contains("Showing 1 of 5 total files.", v.Screen(Lupa + "\npress .log\n" + Grid));
			// A shift-click at y 302 falls in the .pdf row (290 to 315) and selects from .log to
			// .pdf: 1 + 1 = 2 files.
			Assert.Contains("Showing 2 of 5 total files.", v.Screen(Lupa + "\nclick 886 302 shift\n" + Grid));
			// A ctrl-click at y 327 falls in the .txt row and adds its 2 files: 4.
			Assert.Contains("Showing 4 of 5 total files.", v.Screen(Lupa + "\nclick 886 327 ctrl\n" + Grid));
			Assert.Contains("Showing 5 of 5 total files.", v.Screen(Lupa + "\npress Select all\n" + Grid));
			// After Deselect all, a ctrl-click on .txt leaves only its 2 files.
			Assert.Contains("Showing 2 of 5 total files.", v.Screen(Lupa + "\npress Select all\npress Deselect all\nclick 886 327 ctrl\n" + Grid));
			Assert.Contains(".jpg", v.Screen(Lupa));
			// The cross closes the filter list.
			Assert.DoesNotContain(".jpg", v.Screen(Cross));
		}
	}

	static Viewer GridOfExtensionAndName()
	{
		// Four files give .txt with the initials a (a.txt and a2.txt) and b, and .pdf with c, so
		// the grid is 2 extensions by 3 initials.
		Viewer v = new Viewer(Viewer.Folder("a.txt", "a2.txt", "b.txt", "c.pdf"));
		v.Run("frames 5\nclick 512 380\npress Choose a property\npress Extension\npress Choose a property\npress Name\n" + Grid);
		return v;
	}

	[Fact]
	public void Grid_BuildsOneCubePerCellScaledByCountShowsTheAxesAndFramesTheCamera()
	{
		using (Viewer v = GridOfExtensionAndName()) {
			string escena = v.Run("scene");
			// The camera backs off to fit the grid: 17.27 here, against 8.47 for the single-axis
			// grid of GridOfExtension.
			Assert.Contains("camera (0.00, 0.00, 17.27) looks at (0.00, 0.00, 0.00)", escena);
			Assert.Contains("ejeX\t(0.00, 0.00, 0.00)\t(1.00, 1.00, 1.00)\tbasic\tvisible", escena);
			Assert.Contains("ejeY\t(0.00, 0.00, 0.00)\t(1.00, 1.00, 1.00)\tbasic\thidden", escena);
			Assert.Contains("ejeZ\t(0.00, 0.00, 0.00)\t(1.00, 1.00, 1.00)\tbasic\tvisible", escena);
			// Cells are 8.8 apart and centred: the two extensions give x of ±4.40, and the three
			// initials give z of -8.80, 0 and 8.80. Extension and Name are on X and Z, so ejeY is
			// hidden.
			Assert.Contains("id_Extension:.txt%Name:a%Qty:2\t(4.40, 0.00, -8.80)\t(2.20, 2.20, 2.20)\tbasic\tvisible\tfull", escena);
			// Scale grows with count: 1.30 for one file and 2.20 for two.
			Assert.Contains("id_Extension:.txt%Name:b%Qty:1\t(4.40, 0.00, 0.00)\t(1.30, 1.30, 1.30)\tbasic\tvisible\tfull", escena);
			Assert.Contains("id_Extension:.pdf%Name:c%Qty:1\t(-4.40, 0.00, 8.80)\t(1.30, 1.30, 1.30)\tbasic\tvisible\tfull", escena);
			// Empty cells still get a cube at scale 1, hidden and Untagged, so all 2 × 3 = 6 cells
			// are listed.
			Assert.Contains("id_Extension:.pdf%Name:a%Qty:0\t(-4.40, 0.00, -8.80)\t(1.00, 1.00, 1.00)\tbasic\thidden\tUntagged", escena);
			Assert.Equal(6, escena.Split('\n').Count(l => l.StartsWith("id_")));
			Assert.Contains("Showing 4 of 4 total files.", v.Screen(""));
		}
	}

	[Fact]
	public void GridOnOff_ShowsAndHidesTheWirePlaceholders()
	{
		using (Viewer v = GridOfExtensionAndName()) {
			// The button's caption toggles between Grid On and Grid Off, and the empty
			// placeholder's visibility follows it.
			Assert.Contains("Grid Off", v.Screen("press Grid On"));
			Assert.Contains("id_Extension:.pdf%Name:a%Qty:0\t(-4.40, 0.00, -8.80)\t(1.00, 1.00, 1.00)\tbasic\tvisible", v.Run("scene"));
			Assert.Contains("Grid On", v.Screen("press Grid Off"));
			Assert.Contains("id_Extension:.pdf%Name:a%Qty:0\t(-4.40, 0.00, -8.80)\t(1.00, 1.00, 1.00)\tbasic\thidden", v.Run("scene"));
		}
	}

	static Viewer GridOfExtension()
	{
		Viewer v = new Viewer(Viewer.Folder("a.txt", "b.txt", "c.pdf"));
		v.Run("frames 5\nclick 512 380\npress Choose a property\npress Extension\n" + Grid + "\nclick 300 600");
		return v;
	}

	[Fact]
	public void Hover_ShowsTheCubesValuesAndHighlightsItAndTheAxisItsProperty()
	{
		using (Viewer v = GridOfExtension()) {
			// point aims the mouse at the named object. The labels at y 620 give property names
			// and values, with Qty last.
			string pantalla = v.Screen("point id_Extension:.txt%Qty:2");
			Assert.Contains("Label 325 620 120 70 Extension :\\n\\n\\nQty :", pantalla);
			Assert.Contains("Label 435 620 80 70 .txt\\n\\n\\n2", pantalla);
			// The hovered cube switches to highlight, and pointing at nothing puts it back to
			// basic.
			Assert.Contains("id_Extension:.txt%Qty:2\t(4.40, 0.00, 0.00)\t(2.20, 2.20, 2.20)\thighlight", v.Run("scene"));
			// Pointing at an axis shows a box with the axis and its property.
			Assert.Contains("Box 315 615 200 80 X Axis\\nExtension", v.Screen("point ejeX"));
			Assert.DoesNotContain("X Axis\\n", v.Screen("point"));
			Assert.Contains("id_Extension:.txt%Qty:2\t(4.40, 0.00, 0.00)\t(2.20, 2.20, 2.20)\tbasic", v.Run("scene"));
		}
	}

	[Fact]
	public void FileList_ClickOnACubeListsItsFilesByNameAndTheCrossClosesIt()
	{
		using (Viewer v = new Viewer(Viewer.Folder("b.txt", "sub/c.txt", "a.txt", "d.pdf"))) {
			// Files are listed by name whatever their folder, so b.txt, sub/c.txt and a.txt come
			// out as a, b, c. Rows are 25 pixels apart from y 240, so (700, 252) in other tests
			// hits the first row.
			string pantalla = v.OpenList("id_Extension:.txt%Qty:3");
			Assert.Contains("Button 674 240 314 25 a.txt\nButton 674 265 314 25 b.txt\nButton 674 290 314 25 c.txt", pantalla);
			Assert.DoesNotContain("d.pdf", pantalla);
			Assert.DoesNotContain("a.txt", v.Screen(Cross));
		}
	}

	[Fact]
	public void Delete_YesErasesTheFileFromDiskAndListAndNoKeepsBoth()
	{
		string carpeta = Viewer.Folder("a.txt", "b.txt");
		using (Viewer v = new Viewer(carpeta)) {
			v.OpenList("id_Extension:.txt%Qty:2");
			// Delete from the right-click menu asks first and names the file.
			Assert.Contains("Are you sure you want to delete a.txt from the disk?", v.Screen("click 700 252 right\npress Delete"));
			Assert.Contains("Button 674 240 314 25 a.txt", v.Screen("press No"));
			Assert.True(File.Exists(Path.Combine(carpeta, "a.txt")));
			// Yes removes only a.txt, from both disk and list, and b.txt stays.
			Assert.DoesNotContain("a.txt", v.Screen("click 700 252 right\npress Delete\npress Yes"));
			Assert.False(File.Exists(Path.Combine(carpeta, "a.txt")));
			Assert.True(File.Exists(Path.Combine(carpeta, "b.txt")));
		}
	}

	[Fact]
	public void Properties_ShowNameFolderExtensionSizeAndDatesAndTheCrossClosesThem()
	{
		string carpeta = Viewer.Folder("a.txt");
		using (Viewer v = new Viewer(carpeta)) {
			v.OpenList("id_Extension:.txt%Qty:1");
			string pantalla = v.Screen("click 700 252 right\npress Properties");
			FileInfo f = new FileInfo(Path.Combine(carpeta, "a.txt"));
			Assert.Contains("Label 422 80 220 80 a.txt", pantalla);
			Assert.Contains("Label 422 140 220 80 " + carpeta, pantalla);
			// a.txt holds 5 bytes, its own name, so the size line reads 5  bytes. The dates appear
			// as DateTime's default text, the same as the expected values here.
			Assert.Contains("Label 422 220 170 90 .txt\\n5  bytes\\n" + f.CreationTime + "\\n" + f.LastWriteTime + "\\n", pantalla);
			// (664, 87) is the cross of the properties panel.
			Assert.DoesNotContain("File Name:", v.Screen("click 664 87"));
		}
	}

	[Fact]
	public void Help_F1OpensItAndEscapeClosesOneLayerAtATime()
	{
		using (Viewer v = new Viewer(Viewer.Folder("a.txt"))) {
			v.OpenList("id_Extension:.txt%Qty:1");
			// F1 opens help above the properties. Each Escape closes only the top layer: help,
			// then the properties, then the file list.
			string pantalla = v.Screen("click 700 252 right\npress Properties\nkey F1");
			Assert.Contains("HELP", pantalla);
			Assert.Contains("File Name:", pantalla);
			pantalla = v.Screen("key Escape");
			Assert.DoesNotContain("HELP", pantalla);
			Assert.Contains("File Name:", pantalla);
			pantalla = v.Screen("key Escape");
			Assert.DoesNotContain("File Name:", pantalla);
			Assert.Contains("a.txt", pantalla);
			Assert.DoesNotContain("a.txt", v.Screen("key Escape"));
		}
	}

	[Fact]
	public void Navigation_DragTurnsRightDragPansWheelZoomsShiftClickWarpsCtrlClickReturns()
	{
		using (Viewer v = GridOfExtension()) {
			string inicio = Camera(v);
			// With one axis, the camera starts closer, at 8.47.
			Assert.Equal("camera (0.00, 0.00, 8.47) looks at (0.00, 0.00, 0.00)", inicio);
			// A left drag turns the camera around the origin, so the target stays the same.
			v.Run("drag 10 0");
			string girada = Camera(v);
			Assert.NotEqual(inicio, girada);
			Assert.EndsWith("looks at (0.00, 0.00, 0.00)", girada);
			// A right drag pans, so the target moves too.
			v.Run("drag 10 10 right");
			Assert.DoesNotContain("looks at (0.00, 0.00, 0.00)", Camera(v));
			string desplazada = Camera(v);
			// The wheel zooms, which changes the position.
			v.Run("scroll 0.5");
			Assert.NotEqual(desplazada, Camera(v));
			string antes = Camera(v);
			// A shift-click on the hovered cube warps the camera to look at the cube's centre.
			v.Run("point id_Extension:.txt%Qty:2\nclick 300 600 shift");
			Assert.EndsWith("looks at (4.40, 0.00, 0.00)", Camera(v));
			// A ctrl-click returns to the view from before the warp.
			v.Run("click 300 600 ctrl");
			Assert.Equal(antes, Camera(v));
			// Rebuilding the grid with nothing hovered puts the camera back in its starting view.
			v.Run("point\n" + Grid);
			Assert.Equal(inicio, Camera(v));
		}
	}
}
