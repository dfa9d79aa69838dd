/*
 * Scans a directory tree and shows its files in a Unity scene as cubes in a 3D grid, grouped by up
 * to three chosen properties, with an immediate-mode GUI for choosing axes, filtering values,
 * listing a cube's files and acting on those files. Start reads the folder from the command line
 * and builds the styles and axis menus. Update counts down a few frames before the first scan,
 * handles Escape and mouse picking, and builds the grid once OnGUI has moved the search flag to 0.
 * OnGUI draws every panel and turns presses into state that Update acts on in a later frame. Cube
 * names carry their axis values and file count, and the hover tooltip, the file-list lookup and
 * the click handling all parse that format. Choosing a folder, copying and mailing run helper
 * executables under the data folder, which answer through redirected output lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Cubes are parented to la_base but are removed, shown and unhighlighted through BroadcastMessage
/// from this object, which reaches only this object and its children, so la_base must sit below
/// this object in the hierarchy for those messages to reach the cubes.
/// </summary>
public class GenerateFiles : MonoBehaviour {

	/// <summary>
	/// One dropdown per axis row; OnGUI draws them Z first and X last, and each pass copies their
	/// selected indexes into filt_act.
	/// </summary>
	private ComboBox comboAxisX = new ComboBox();
	private ComboBox comboAxisY = new ComboBox();
	private ComboBox comboAxisZ = new ComboBox();
	private GUIStyle listStyle = new GUIStyle();

	private string [,,] Files;
	/// <summary>
	/// Axis whose filter panel is open: 0, 1 or 2, used to index axisFilters, filt_act and
	/// toogle_axis; -1 hides the panel. Escape, a click in the 3D view, opening any combo and
	/// UpdateToogleList all set it back to -1.
	/// </summary>
	private int eje_filtrado = -1;
	private string[] parameter;
	
	public GameObject	prefab_file;
	public GameObject	prefab_empty;
	public GameObject	la_base;
	public string 		Dir;
	
	/// <summary>
	/// Name of the cube last clicked for its file list; SearchForFile is given it again to locate
	/// entries whose stored directory is a single space.
	/// </summary>
	private string 		clicked_cube;
	
	// Filtros
	private string[] 		filtros;
	
    // Variables del ejercicio
	private string[] 			ejesDeBusqueda;
	/// <summary>
	/// Menu entries per axis. Row 0 holds the six properties behind a placeholder at index 0; rows
	/// 1 and 2 start as placeholders and OnGUI refills them with whatever the earlier axes left
	/// unchosen, so a property can sit on only one axis. An entry with Val below 1 stands for no
	/// property.
	/// </summary>
	private DropDownOption[][] 	axisFilters;
	/// <summary>
	/// Selected index into axisFilters[axis] for each axis in this pass; filt_old holds the
	/// previous pass's indexes, so OnGUI can tell which axis changed and clear the axes after it.
	/// </summary>
	private int[] 				filt_act;
	private int[] 				filt_old;
	private int					editing_filter;

	private GameObject 	file;
	/// <summary>
	/// Cube whose file list is open; Update gives it the highlight material every frame, and a
	/// click on another cube puts basic back on the old one first.
	/// </summary>
	private GameObject 	Selected_File;

	public Camera cam;
	public int dim;
	/// <summary>
	/// Centre-to-centre spacing of grid cells in world units; Start sets it to four times max_rad
	/// when it is left at 0, e.g. 4 × 2.2 = 8.8.
	/// </summary>
	public float sep;
	/// <summary>
	/// Name of the collider under the mouse, or empty. It drives the hover tooltip in OnGUI;
	/// touchGui empties it whenever the mouse is over a panel.
	/// </summary>
	private string elegido;

	/// <summary>
	/// Axes panel, 240 wide and inset 10 from the right edge; the combo rows, magnifier buttons and
	/// the two action buttons are placed from its y and from Screen.width.
	/// </summary>
	private Rect 	axes_sel = new Rect(Screen.width-250, 5, 240, 150);
	public Texture 	tex;
	public Texture 	tex_gris;
	public Texture	axes_sel_tex;
	public Texture	lupa;
	public Texture	search_tex;
	public Texture 	searching_tex;
	public Texture 	render_empty_off_tex;
	public Texture 	render_empty_on_tex;
	public Texture 	toogle_tex;
	public Texture 	filtro_tex;
	public Texture 	help_tex;
	public Texture 	selected;
	public Texture 	file_info_tex;
	public Texture 	file_submenu;
	public Texture 	cross;
	public Texture 	cross_hover;
	public Texture 	buscando;
	public Texture 	properties_tex;
	public Texture 	lista_archivos;
	public Texture 	changeDir_tex;
	public Texture 	file_hover_tex;
	public Texture 	axis_hover_tex;
	public Texture 	mail_tex;
	public Texture 	splash_button;
	public Texture 	filter_hover_tex;
	public Texture 	buy_button;
	public Texture 	buy_button_gray;
	public Texture 	exit_ixleria_tex;
	public Texture 	exit_ixleria_tex_hover;

	private Rect 	arch_bot = new Rect(0, 200, 100, 40);
	/// <summary>
	/// File list panel; its scroll view starts 40 below the top, leaving room for the close cross.
	/// </summary>
	private Rect 	arch_list = new Rect(Screen.width-360, 200, 350, 300);
	/// <summary>
	/// Hover tooltip rectangle; Update moves it beside the cursor each frame using file_sel_off and
	/// file_sel_dim.
	/// </summary>
	private Rect 	file_selected = new Rect(0, 0, 200, 80);
	/// <summary>
	/// help and mail_rect start at the same x and y, and the mail panel places its To and Subject
	/// fields from help's coordinates, so moving either panel shifts those fields.
	/// </summary>
	private Rect 	help = new Rect(Screen.width/2-200, 50, 350, 400);
	private Rect 	help_in = new Rect(Screen.width/2-190, 60, 340, 390);
	private Rect 	mail_rect = new Rect(Screen.width/2-200, 50, 350, 450);
	private Rect 	Exit_Ixleria_Rec = new Rect(Screen.width-130, 5, 120, 25);
	private Rect 	properties_rect = new Rect(Screen.width/2-200, 70, 370, 240);
	/// <summary>
	/// Filter panel and, inset within it, the scroll area for its 25-pixel rows.
	/// </summary>
	private Rect 	filtro = new Rect(Screen.width-250, 200, 240, 300);
	private Rect	filtro_scroll = new Rect(Screen.width-240, 240, 220, 250);

	private Vector2	file_sel_dim = new Vector2(200, 80);
	private Vector2	file_sel_off = new Vector2(15, 15);

	/// <summary>
	/// Shared by the filter panel and the file list; a click on a cube resets it to zero so a new
	/// list starts at the top.
	/// </summary>
	Vector2			scrollpos = new Vector2(0, 0);
	Vector2			helpScrollPos = new Vector2(0, 0);

	/// <summary>
	/// Distinct values of each property, one Ext per value, filled by FileHelper.GetFilesRecursive.
	/// GenerateBalls finds values with BinarySearch, so each list has to stay sorted in the order
	/// Ext compares; the filter rows and toogle_axis entries follow the same order index by index.
	/// </summary>
	private List<Ext> tabla_ext = new List<Ext>();
	private List<Ext> tabla_nombre = new List<Ext>();
	private List<Ext> tabla_tamanyo = new List<Ext>();
	private List<Ext> tabla_fecha_creacion = new List<Ext>();
	private List<Ext> tabla_fecha_edicion = new List<Ext>();
	private List<Ext> tabla_fecha_ultacc = new List<Ext>();
	private List<Ext> tabla_duenyo = new List<Ext>();

	private string archivo;
	public Material basic;
	public Material highlight;

	private Vector3[] bounds;
	/// <summary>
	/// Half extents of the box around the grid, each raised to at least half the grid's longest
	/// side; Update sets camera speed 0 outside it and 1 inside.
	/// </summary>
	private Vector3 caja;

	private float _ax = 23f;
	private float _ay = 23f;
	private float _w = 521f;
	private float _h = 302f;
	private float _dx = 30f;
	private float _dy = 51f;

	/// <summary>
	/// Values switched on by default in a new Name or Extension filter. Every token is wrapped in
	/// semicolons so UpdateToogleList matches whole tokens only: ';.pdf;' is found, ';.pd;' is not.
	/// </summary>
	private string def_name = ";a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;";
	private string def_ext = ";.bmp;.jpeg;.jpg;.mp3;.txt;.doc;.docx;.ppt;.pptx;.xls;.xlsx;.pdf;";

	/// <summary>
	/// How many axis rows were last changed into use, 0 to 3; passed to camScript.ResetCamera.
	/// </summary>
	private int live_axis = 0;

	private int acum;

	/// <summary>
	/// Value that Select all writes into every toggle; the button flips it after use, and opening a
	/// filter panel sets it back to true.
	/// </summary>
	private bool toogle_filter = true;

	private camera camScript;

	private float _AX = 0;
	private float _AY;
	private float _W;
	private float _H;

	private float _dOff;
	/// <summary>
	/// Per axis, one Toog per distinct value of the chosen property, in the same order as that
	/// property's table; built by UpdateToogleList and edited in the filter panel.
	/// </summary>
	private List<Toog>[] toogle_axis = new List<Toog>[3];
	/// <summary>
	/// Ids of the toggles that were on when GenerateBalls last ran, per axis; an empty list means
	/// that axis is not filtered.
	/// </summary>
	private List<string>[] filtered = new List<string>[3];

	/// <summary>
	/// Files of the clicked cube, each stored as 'name;:;directory'. A directory of a single space
	/// means it was not stored and SearchForFile has to find it; 'report.pdf;:;C:\Docs' opens
	/// C:\Docs\report.pdf directly.
	/// </summary>
	List<string> archivos = new List<string>();
	List<string> archivos_directorios = new List<string>();
	/// <summary>
	/// Full path of the file picked in the context menu; Delete and Mail set it, and CB_DeleteFile
	/// and the mail launch read it later.
	/// </summary>
	string direccion;

	/// <summary>
	/// Anchor row for Shift range selection in the filter panel.
	/// </summary>
	int lastBClicked = 0;

	int maxExistWidth;
	int existHeight;

	/// <summary>
	/// Three parts split by '&lt;@&gt;': name, directory, then five lines of extension, size,
	/// creation, write and access times that line up with the five labels of the properties panel.
	/// </summary>
	string file_properties_values = string.Empty;
	Vector2 submenu_dim = new Vector2(120, 170);

	/// <summary>
	/// Generation handshake: -1 idle, 1 requested by the button, 0 set by the next OnGUI pass and
	/// consumed by Update, which builds the grid and returns to -1. The banner shows while it is 1
	/// or 0, so it is drawn before the work starts.
	/// </summary>
	public int 	search;
	private bool viendo_lista;
	private bool display_help = false;

	private bool render_empty;
	private bool show_mail;
	private bool show_properties;
	private bool forceReset;

	private static bool alerted;
	private static Rect Talerted_rect;
	public Texture alert_texture;

	private GUIStyle estilo_directory;
	private GUIStyle estilo_botones;
	private GUIStyle estilo_botones_filter;
	private GUIStyle estilo_cross;
	private GUIStyle estiloBuyIxleria;
	private GUIStyle estiloBuyIxleriaTitle;
	private GUIStyle estiloAlertCubixing;
	private GUIStyle estiloBotonListaArchivos;
	private GUIStyle estiloBotonBuy;
	private GUIStyle estilo_exit_ixleria;
	private GUIStyle file_list;
	private GUIStyle file_list_selected;
	private GUIStyle file_list_nohover;

	/// <summary>
	/// Context menu visible; OnGUI closes it as soon as the mouse leaves the area given by
	/// submenu_pos and submenu_dim.
	/// </summary>
	private static bool submenu_arch_act;
	private Vector2 submenu_pos;
	/// <summary>
	/// Row of archivos that the context menu, mail panel or properties panel acts on; -1 means none
	/// and makes the file list clickable again.
	/// </summary>
	private int submenu_selected = -1;

	/// <summary>
	/// Total files found by the last scan. max_showing_files is the count GetFilesRecursive3
	/// reported for the current filters, and llave_max_files picks which the header shows: 0 the
	/// total only, 1 both.
	/// </summary>
	private int max_files;
	private int max_showing_files;
	private int llave_max_files;

	private axis axisXs;
	private axis axisYs;
	private axis axisZs;
	public GameObject axisX;
	public GameObject axisY;
	public GameObject axisZ;

	private float m_TimeStamp;
	private bool cursor;
	private string cursor_char = "|";
	/// <summary>
	/// True from the mail launch until the helper writes a line, closes its output or reports an
	/// error; it shows the sending banner.
	/// </summary>
	private bool sendingMail;
	private int search_count;
	private bool trial_alert;
	private double trial_alert_time;
	private DateTime trial_alert_start;

	/// <summary>
	/// Double-click tracking for the file list: time of the latest click, 1 or 2 clicks pending,
	/// and the row they were on (-1 for none).
	/// </summary>
	private float lastClick_fileItem;
	private byte fileItem_clickCount;
	private int fileItem_clickIndex = -1;

	/// <summary>
	/// The splash stays up until its button is pressed, and the button appears only after a scan
	/// has found at least one file.
	/// </summary>
	private bool introsplash = true;
	private bool introsplashbutton;
	private Rect introsplashRect;
	public Texture introSplashTex;
	private GUIStyle introsplashTitle = new GUIStyle();
	private GUIStyle introsplashContent = new GUIStyle();
	/// <summary>
	/// Frames left before the first scan; Update counts it down from 5, scans once at 0 and leaves
	/// it at -1.
	/// </summary>
	private int delayStart = 5;

	private Rect change_directory;
	/// <summary>
	/// Area of the scrolling directory label; touchGui always counts it as GUI.
	/// </summary>
	private Rect directory = new Rect(0, 15, 500, 30);
	private Rect filecount = new Rect(0, 0, 550, 30);
	private Vector2 dirscroll = Vector2.zero;
	private GUIStyle dirstyle = new GUIStyle();

	private GUIStyle helpTitle;
	private GUIStyle helpSubTitle;
	private Color titleBlue;

	/// <summary>
	/// Latest helper process; each launch replaces it.
	/// </summary>
	public System.Diagnostics.Process myProcess;

	/// <summary>
	/// Largest and smallest cube scale for non-empty cells; GenerateBalls scales linearly between
	/// them by file count.
	/// </summary>
	public float max_rad = 2.2f;
	public float min_rad = 0.4f;
	public float zoom_spd = 10f;

	private string mail_dest = string.Empty;
	private string mail_sub = string.Empty;
	private string mail_msg = string.Empty;
	/// <summary>
	/// Mail state, -1 at rest. Send sets 1; Update turns 1 into 0; OnGUI launches the helper on 0
	/// and goes back to -1. Success sets 5; then closing the alert or the mail panel calls
	/// AB_FileMail, which sets 4, and Update turns 4 into 3 while clearing the context menu.
	/// </summary>
	private int mailingProcess = -1;

	private const int MAILING_BUILD_OK = 0;
	private const int MAILING_BUILD_STARTED = 1;
	private const int MAILING_ACCEPT_CLICKED = 3;
	private const int MAILING_ALERT_OK_CLICKED = 4;
	private const int MAILING_MSG_OK = 5;
	
	private void Start() {
		change_directory = new Rect(5, 50, 140, 20);
		
		titleBlue = new Color(108f/255f, 190f/255f, 1.137255f, 1f);
		helpTitle = new GUIStyle();
		helpTitle.fontSize = 18;
		helpTitle.normal.textColor = Color.grey;
		helpTitle.active.textColor = Color.grey;
		helpTitle.hover.textColor = Color.grey;
		
		helpSubTitle = new GUIStyle();
		helpSubTitle.fontSize = 16;
		helpSubTitle.normal.textColor = Color.grey;
		helpSubTitle.active.textColor = Color.grey;
		helpSubTitle.hover.textColor = Color.grey;
		
		// Element 0 is the executable, so a second element is read as the folder to scan.
		parameter = Environment.GetCommandLineArgs();
		
		introsplashRect = new Rect(Screen.width / 2 - 160, 150, 320, 300);
		introsplashTitle.fontSize = 25;
		introsplashTitle.alignment = TextAnchor.MiddleCenter;
		introsplashContent.alignment = TextAnchor.MiddleRight;

		Talerted_rect = new Rect(Screen.width / 2 - 350, 100, 700, 400);
		MessageDialogs.LoadTextures(alert_texture, search_tex, searching_tex);

		if (parameter.Length >= 2) {
			Dir = parameter[1];
			// These two launch flags carry no folder, so they fall back to My Documents just like
			// a missing argument.
			if (Dir == "-openfile") {
				Dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			}
			if (Dir == "-projectpath") {
				Dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			}
			// When the argument ends in a double quote, every double quote becomes a backslash; an
			// argument read as D:" becomes D:\.
			if (Dir.EndsWith("\"")) {
				Dir = Dir.Replace("\"", "\\");
			}
		} else {
			Dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		}

		search = -1;
		lastBClicked = 0;
		archivos = new List<string>();
		
		toogle_axis[0] = new List<Toog>();
		toogle_axis[1] = new List<Toog>();
		toogle_axis[2] = new List<Toog>();
		
		filtered[0] = new List<string>();
		filtered[1] = new List<string>();
		filtered[2] = new List<string>();

		if (sep == 0f) {
			sep = 4f * max_rad;
		}

		ejesDeBusqueda = new string[3];

		editing_filter = -1;
		elegido = string.Empty;

		filtros = new string[7] { "-", "a", "b", "c", "d", "e", "f" };
		
		axisFilters = new DropDownOption[3][];
		
		// Val 1 to 6 are the property codes. Slots 1 to 6 are copied in order into row 1 minus the
		// chosen one, so reordering here reorders the later menus.
		axisFilters[0] = new DropDownOption[7]{ new DropDownOption("Choose a property", -1),
												new DropDownOption("Name",1),
												new DropDownOption("Extension",2),
												new DropDownOption("Year Creation",3),
												new DropDownOption("Year Modification",4),
												new DropDownOption("Year Saved",5),
												new DropDownOption("Size",6)};
		// Each later row has one slot fewer: after X takes one of six properties five remain for
		// Y, and after Y takes one, four remain for Z. The '---' entries are overwritten when the
		// earlier axis is chosen.
		axisFilters[1] = new DropDownOption[6]{ new DropDownOption("Choose a property", -1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1)};
		axisFilters[2] = new DropDownOption[5]{ new DropDownOption("Choose a property", -1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1),
												new DropDownOption("---",-1)};
		filt_act = new int[3];
		filt_old = new int[3];
		
		_ax = 57.5f;
		_ay = 57.5f;
		_w = 921f;
		_h = 633f;
		_dx = 34f;
		_dy = 58f;

		// Components are looked up once here; later calls on camScript and the axis markers rely
		// on cam, axisX, axisY and axisZ carrying them.
		camScript = cam.GetComponent<camera>();

		axisXs = axisX.GetComponent<axis>();
		axisYs = axisY.GetComponent<axis>();
		axisZs = axisZ.GetComponent<axis>();

		Vector3[] corners = new Vector3[8];

		_AX = 0;
		
		// Style for the combo lists: white text on tex, with the hover texture under the pointed
		// entry.
		listStyle.normal.textColor = Color.white;
		listStyle.hover.background = (Texture2D)axis_hover_tex;
		listStyle.padding.bottom = 4;
		listStyle.normal.background = (Texture2D)tex;
		estilo_botones = new GUIStyle();
		estilo_botones.alignment = TextAnchor.MiddleCenter;
		estilo_botones.hover.background = (Texture2D)searching_tex;
		estilo_botones.wordWrap = true;
		
		estilo_botones_filter = new GUIStyle();
		estilo_botones_filter.alignment = TextAnchor.MiddleLeft;
		estilo_botones_filter.hover.background = (Texture2D)filter_hover_tex;
		estilo_botones_filter.wordWrap = true;
		
		estiloBotonBuy = new GUIStyle();
		estiloBotonBuy.alignment = TextAnchor.MiddleCenter;
		estiloBotonBuy.fontStyle = FontStyle.Bold;
		estiloBotonBuy.fontSize = 16;
		
		estilo_cross = new GUIStyle();
		estilo_cross.hover.background = (Texture2D)cross_hover;
		estilo_cross.normal.background = (Texture2D)cross;
		
		estiloBuyIxleria = new GUIStyle();
		estiloBuyIxleria.fontSize = 26;
		
		estiloBuyIxleriaTitle = new GUIStyle();
		estiloBuyIxleriaTitle.alignment = TextAnchor.MiddleCenter;
		estiloBuyIxleriaTitle.fontSize = 30;
		
		estiloAlertCubixing = new GUIStyle();
		estiloAlertCubixing.alignment = TextAnchor.MiddleCenter;
		estiloAlertCubixing.fontSize = 20;
		estiloAlertCubixing.fontStyle = FontStyle.Bold;

		estilo_directory = new GUIStyle();
		estilo_directory.active.textColor = Color.white;
		estilo_directory.normal.textColor = Color.white;
		estilo_directory.focused.textColor = Color.white;
		estilo_directory.hover.textColor = Color.white;
		estilo_directory.alignment = TextAnchor.UpperLeft;

		file_list = new GUIStyle();
		file_list_selected = new GUIStyle();
		file_list_selected.normal.background = (Texture2D)tex_gris;
		file_list_selected.alignment = TextAnchor.MiddleLeft;
		file_list_selected.padding.left = 6;
		file_list_nohover = new GUIStyle();
		file_list_nohover.normal.background = (Texture2D)tex;
		file_list_nohover.alignment = TextAnchor.MiddleLeft;
		file_list_nohover.padding.left = 6;

		estiloBotonListaArchivos = new GUIStyle();
		estiloBotonListaArchivos.hover.background = (Texture2D)file_hover_tex;
		estiloBotonListaArchivos.alignment = TextAnchor.MiddleLeft;
		estiloBotonListaArchivos.padding.left = 6;

		estilo_exit_ixleria = new GUIStyle();
		estilo_exit_ixleria.hover.background = (Texture2D)exit_ixleria_tex_hover;
		
		// Screen size kept for the scaling in DistantiateCamera.
		_W = Screen.width;
		_H = Screen.height;
		// Axis markers stay hidden until a search runs with that axis in use.
		axisXs.Hide();
		axisYs.Hide();
		axisZs.Hide();
	}

	int newmailflag = 2;

	const float double_click_delay=0.3f;
	
	/// <summary>
	/// Per-frame driver: advances the mail and startup counters, handles Escape and mouse input in
	/// the 3D view, and builds the grid when OnGUI has set search to 0.
	/// </summary>
	private void Update() {
		// Second step of the mail handshake; the helper is launched in the OnGUI pass after this
		// frame.
		if (mailingProcess==MAILING_BUILD_STARTED) {
			mailingProcess=MAILING_BUILD_OK;
		}
		// After the mail alert or panel is closed, clear the context menu and the row the mail
		// panel was using.
		if (mailingProcess==MAILING_ALERT_OK_CLICKED) {
			mailingProcess=MAILING_ACCEPT_CLICKED;
			
			submenu_arch_act=false;
			submenu_selected=-1;
		}
		// Starting from 5 the scan runs on the fifth Update, after earlier frames have drawn the
		// splash; from then on delayStart stays at -1 and neither branch runs again.
		if (delayStart>0) {
			delayStart--;
		}
		if (delayStart==0) {
			FirstGeneration();
			delayStart--;
		}
		if (Time.time - m_TimeStamp >= 0.5f) {
			m_TimeStamp = Time.time;
			cursor = !cursor;
		}
		
		if (max_files>0) {
			introsplashbutton=true;
		}
		if (Input.GetKeyDown(KeyCode.F1)) {
			display_help=true;
		}
		// Escape closes one layer per press, in this order: help, alert, mail or properties, then
		// the filter panel and file list together.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (display_help) {
				display_help=!display_help;
			} else if (MessageDialogs.Alert.IsActive()) {
				MessageDialogs.Alert.Hide();
			} else {
				if (show_mail || show_properties) {
					show_properties=false;
					show_mail=false;
					submenu_selected=-1;
				} else {
					eje_filtrado = -1;
					viendo_lista = false;
				}
			}
		}
		// The camera gets speed 0 outside the box caja and 1 inside it; caja is sized by
		// GenerateBalls.
		if (cam.transform.position.x > caja.x || cam.transform.position.x < -caja.x || cam.transform.position.y > caja.y || cam.transform.position.y < -caja.y || cam.transform.position.z > caja.z || cam.transform.position.z < -caja.z) {
			camScript.setSpeed(0); // Fuori
		} else {
			camScript.setSpeed(1); // Dentro
		}
		// Clicks and hovers in the 3D view are handled only when touchGui finds the mouse off
		// every panel.
		if (!touchGui()) {
			// A left click outside the GUI closes the transient panels; the file list closes only
			// if no mail or properties panel was open, so one click closes one layer.
			if (Input.GetMouseButtonDown(0)) {
				eje_filtrado = -1;
				
				submenu_arch_act=false;
				submenu_selected=-1;
				
				MessageDialogs.Alert.Hide();

				display_help=false;
				
				Selected_File = null;
				if (show_mail || show_properties) {
					show_mail=false;
					show_properties=false;
				} else {
					viendo_lista = false;
				}
				// Ctrl-click returns the camera from a warp through camScript.dewarp.
				if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
					camScript.dewarp();
				}
			}
			
			RaycastHit hit = new RaycastHit();
			// Pick the collider under the cursor; with nothing hit, hit.collider stays null and
			// the else branch clears the hover.
			Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
			
			if (hit.collider) {
				elegido = hit.collider.name;
				
				// Place the tooltip 15 pixels right of and below the cursor, turning Input's
				// bottom-left origin into GUI's top-left origin.
				file_selected.x = Input.mousePosition.x + file_sel_off.x;
				file_selected.y = Screen.height-Input.mousePosition.y + file_sel_off.y;
				
				
				// Only non-empty cubes, tagged 'full' with a ':' in the name, are highlighted on
				// hover; the 'RemoveHighlight' broadcast below runs when nothing is hit.
				if (elegido.IndexOf(":") >= 0 && hit.collider.tag == "full") {
					hit.collider.gameObject.renderer.material = highlight;
				}
				
				// Near the right edge the tooltip flips to the cursor's left; with Screen.width
				// 1280 and mouse x 1200, 1200 ≥ 1080, so x = 1215 − 200 − 15 = 1000.
				if (Input.mousePosition.x >= Screen.width-file_sel_dim.x) {
					file_selected.x -= file_sel_dim.x;
					file_selected.x -= file_sel_off.x;
				}
				
				// Likewise it flips above the cursor when its bottom would pass the screen's
				// bottom.
				if (file_selected.yMax > Screen.height) {
					file_selected.y -= file_sel_dim.y;
					file_selected.y -= file_sel_off.y;
				}
				
				if (Input.GetMouseButtonDown(0) && hit.collider.tag == "full") {
					scrollpos = Vector2.zero;
					// Shift-click flies the camera to the cube and closes the open panels.
					if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ) {
						camScript.warpTo(hit.collider.transform.position);

						if (show_mail) {
							show_mail = false;
						} else {
							viendo_lista = false;
						}
						show_properties = false;
						display_help = false;

						submenu_selected = -1;
					} else if(hit.collider.gameObject.name.IndexOf("FIRST") != 0 && !Input.GetKey(KeyCode.LeftControl)) {
						// Axis markers are named 'ejeX', 'ejeY' and 'ejeZ': four characters
						// starting with 'eje', which this test excludes.
						if (elegido.Length != 4 || elegido.Substring(0,3) != "eje") {
							if (Selected_File && Selected_File.tag == "full") {
								Selected_File.renderer.material = basic;
							}
							Selected_File = hit.collider.gameObject;
							// The cube's name, which encodes its axis values, is the key
							// FileHelper uses together with the current axis texts to list the
							// cube's files.
							FileHelper.GetFileList3(Dir, ejesDeBusqueda, hit.collider.name, out archivos);
							clicked_cube=hit.collider.name;
							viendo_lista = true;
						}
					}
				}
			} else {
				elegido = string.Empty;
				BroadcastMessage("RemoveHighlight", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (Selected_File) {
			Selected_File.renderer.material = highlight;
		}
		
		// Generation step of the search handshake. The second axis row drives the Z marker and the
		// third the Y marker, matching GenerateBalls, which lays the second property along world z
		// and the third along world y.
		if(search == 0) {
			if (axisFilters[0][filt_act[0]].Val > 0) {
				axisXs.Show();
			} else {
				axisXs.Hide();
			}
			if (axisFilters[1][filt_act[1]].Val > 0) {
				axisZs.Show();
			} else {
				axisZs.Hide();
			}
			if (axisFilters[2][filt_act[2]].Val > 0) {
				axisYs.Show();
			} else {
				axisYs.Hide();
			}

			GenerateBalls();
			search = -1;
			camScript.RepaintAll();
		}
	}

	/// <summary>
	/// Immediate-mode GUI, called several times per frame. It draws the splash, directory header,
	/// axes panel, filter panel, hover tooltip, file list, context menu and the mail, properties
	/// and help panels, and applies combo changes; whatever is drawn later lands on top.
	/// </summary>
	void OnGUI() 
	{
		GUI.contentColor = Color.black;
		GUI.skin.box.normal.background = (Texture2D)tex;
		GUI.skin.button.normal.background = (Texture2D)tex;

		if (introsplash) {
			GUI.DrawTexture(introsplashRect, introSplashTex);
			GUI.Label(new Rect(introsplashRect.x+10, introsplashRect.y+10, introsplashRect.width-20, 60), "IxleRia\nVer. 1.0", introsplashTitle);
			GUI.Label(new Rect(introsplashRect.x+10, introsplashRect.y+90, introsplashRect.width-20, 120), "Scanning all files in directory:\n\n"+Dir+"\n\nThis may take some time.");
			GUI.Label(new Rect(introsplashRect.x+10, introsplashRect.yMax-60, introsplashRect.width-20, 50), "Patent Pending\nDecember 2011\n www.spaceviewer.example", introsplashContent);
			GUI.Label(new Rect(introsplashRect.x+10, introsplashRect.yMax-30, introsplashRect.width-20, 30), "F1 Help");
			if (introsplashbutton) {
				GUI.DrawTexture(new Rect(introsplashRect.x+introsplashRect.width/2-20, introsplashRect.yMax-90, 40, 40), splash_button);
				// Empty-text button over the drawn texture: the texture gives the look and the
				// button only catches the click.
				if (GUI.Button(new Rect(introsplashRect.x+introsplashRect.width/2-20, introsplashRect.yMax-90, 40, 40), "", "label")) {
					introsplash = false;
				}
			}
		}

		GUI.contentColor = Color.white;
		GUI.DrawTexture(change_directory, changeDir_tex);
		// Runs the folder-picker helper with redirected output; FolderDialogOutput handles its
		// 'path:' or 'error:' lines.
		if (GUI.Button(change_directory, "Change Directory", estilo_botones) ) {
			myProcess = new System.Diagnostics.Process();
			myProcess.EnableRaisingEvents = false;
			myProcess.StartInfo.FileName = Application.dataPath+"/consola/FolderDialog.exe";
			myProcess.StartInfo.CreateNoWindow = true;
			myProcess.StartInfo.UseShellExecute = false;
			myProcess.StartInfo.RedirectStandardOutput = true;
			myProcess.StartInfo.RedirectStandardInput = true;
			myProcess.StartInfo.RedirectStandardError = true;
			
			myProcess.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(FolderDialogOutput);
			myProcess.ErrorDataReceived += new System.Diagnostics.DataReceivedEventHandler(FolderDialogError);

			myProcess.Start();
			myProcess.BeginOutputReadLine();
			myProcess.BeginErrorReadLine();
		}
		GUI.Box(new Rect(0, 15, 500, 30), "", estilo_directory);
		// The directory text sits in a 5000-wide scroll area so long paths can be scrolled
		// sideways.
		dirscroll = GUI.BeginScrollView(new Rect(0, 15, 500, 30), dirscroll, new Rect(0, 0, 5000, 10));
		GUI.Label(new Rect(1, 1, 5000, 20), Dir, estilo_directory);
		GUI.EndScrollView();

		// The header shows the total until a search has run, then also the count that passed the
		// filters.
		if (llave_max_files==0)
			GUI.Label(filecount, "Total files: "+max_files, estilo_directory);
		else
			GUI.Label(filecount, "Showing "+max_showing_files+" of "+max_files+" total files.", estilo_directory);

		GUI.contentColor = Color.black;
		if (max_files > 0) {
			GUI.DrawTexture(axes_sel, axes_sel_tex);
			GUI.Label(new Rect( axes_sel.x+15, axes_sel.y+5, 200, 30), "Axes Selection");
			
			// Second step of the generation handshake; Update does the work when it sees 0.
			if( search == 1) {
				search=0;
			}

			// The search and grid buttons appear only once an X property is chosen.
			if (filt_act[0] != 0) {
				// Grey texture while a search is in progress.
				GUI.DrawTexture(new Rect(Screen.width-90, axes_sel.y+125, 75, 20), (search!=-1)?render_empty_off_tex:render_empty_on_tex);
				// goodButton fires only when press and release both land on it.
				if (goodButton(new Rect(Screen.width-90, axes_sel.y+125, 75, 20), "   IxleRia It", estilo_botones)) {
					eje_filtrado = -1;
					viendo_lista = false;
					show_mail=false;
					show_properties=false;
					submenu_selected=-1;
					elegido = string.Empty;
					search = 1;
				}

				GUI.DrawTexture(new Rect(Screen.width-240, axes_sel.y+125, 60, 20), search_tex);
				// The label names the state the click switches to; the broadcast tells every cube
				// whether empty cells are visible.
				if (goodButton(new Rect(Screen.width-240, axes_sel.y+125, 60, 20), (!render_empty)?"Grid On":"Grid Off", estilo_botones)) {
					render_empty = !render_empty;
					BroadcastMessage("Show", render_empty, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			GUI.Label(new Rect(Screen.width-240, axes_sel.y+30, axes_sel.width, 20), "X Axis: ");
			GUI.Label(new Rect(Screen.width-240, axes_sel.y+60, axes_sel.width, 20), "Y Axis: ");
			GUI.Label(new Rect(Screen.width-240, axes_sel.y+90, axes_sel.width, 20), "Z Axis: ");
			
			// Rows are drawn Z, Y, X so an open X list, drawn last, lies over the rows below.
			// While an earlier combo is open, each later combo is drawn as a plain box so it takes
			// no clicks.
			filt_act[2] = comboAxisZ.GetSelectedItemIndex();
			// Z is offered only once Y has a property.
			if (filt_act[1] != 0) {
				if (!comboAxisX.getOpen() && !comboAxisY.getOpen()) {
					filt_act[2] = comboAxisZ.List(new Rect(Screen.width-190, axes_sel.y+90, 130, 20), axisFilters[2][filt_act[2]].text, axisFilters[2], listStyle);
					if (filt_act[2] != 0) {
						GUI.DrawTexture(new Rect(Screen.width-50, axes_sel.y+90, 20, 20), lupa);
						// The magnifier opens this axis's filter panel and closes other panels;
						// toogle_filter set to true means the next Select all turns everything on.
						if (GUI.Button(new Rect(Screen.width-50, axes_sel.y+90, 20, 20), "", estilo_botones)) {
							eje_filtrado = 2;
							viendo_lista = false;
							toogle_filter = true;
							show_mail=false;
							show_properties=false;
							submenu_selected=-1;
						}
					}
				} else {
					GUI.Box(new Rect(Screen.width-190, axes_sel.y+90, 130, 20), axisFilters[2][filt_act[2]].text);
					if (filt_act[2] != 0) {
						GUI.DrawTexture(new Rect(Screen.width-50, axes_sel.y+90, 20, 20), lupa);
					}
				}
			}else{
				GUI.Box(new Rect(Screen.width-190, axes_sel.y+90, 130, 20), "---");
			}
			
			filt_act[1] = comboAxisY.GetSelectedItemIndex();

			// Y is offered only once X has a property; the X magnifier belongs to this branch as
			// well.
			if (filt_act[0] != 0) {
				if (!comboAxisX.getOpen()) {
					filt_act[1] = comboAxisY.List(new Rect(Screen.width-190, axes_sel.y+60, 130, 20), axisFilters[1][filt_act[1]].text, axisFilters[1], listStyle);
					if (filt_act[1] != 0) {
						GUI.DrawTexture(new Rect(Screen.width-50, axes_sel.y+60, 20, 20), lupa);
						if (GUI.Button(new Rect(Screen.width-50, axes_sel.y+60, 20, 20), "", estilo_botones)) {
							eje_filtrado = 1;
							viendo_lista = false;
							toogle_filter = true;
						}
					}
				} else {
					GUI.Box(new Rect(Screen.width-190, axes_sel.y+60, 130, 20), axisFilters[1][filt_act[1]].text);
					if (filt_act[1] != 0) {
						GUI.DrawTexture(new Rect(Screen.width-50, axes_sel.y+60, 20, 20), lupa);
					}
				}
				GUI.DrawTexture(new Rect(Screen.width-50, axes_sel.y+30, 20, 20), lupa);
				
				if (GUI.Button(new Rect(Screen.width-50, axes_sel.y+30, 20, 20), "", estilo_botones)) {
					eje_filtrado = 0;
					viendo_lista = false;
					toogle_filter = true;
					show_mail=false;
					show_properties=false;
					submenu_selected=-1;
				}
			} else {
				GUI.Box(new Rect(Screen.width-190, axes_sel.y+60, 130, 20), "---");
			}

			// X is read and drawn last; a change to it is picked up by the GUI.changed block below
			// in the same pass.
			filt_act[0] = comboAxisX.GetSelectedItemIndex();
			filt_act[0] = comboAxisX.List(new Rect(Screen.width-190, axes_sel.y+30, 130, 20), axisFilters[0][filt_act[0]].text, axisFilters[0], listStyle);
		}

		List<Ext>tabla = new List<Ext>();

		// Opening any combo closes the filter panel.
		if (comboAxisX.getOpen() || comboAxisY.getOpen() || comboAxisZ.getOpen())
			eje_filtrado = -1;
		// Filtros
		if (eje_filtrado != -1) {
			string titulo;
			int linea;
			
			GUI.DrawTexture(filtro, filtro_tex);
			// Rows come from the table of the property chosen for that axis, in the same order
			// UpdateToogleList used, so row n is toogle_axis[eje_filtrado][n].
			titulo = axisFilters[eje_filtrado][filt_act[eje_filtrado]].text;
			linea = 0;
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Name") {
				tabla.AddRange(tabla_nombre);
			}
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Extension") {
				tabla.AddRange(tabla_ext);
			}
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Year Creation") {
				tabla.AddRange(tabla_fecha_creacion);
			}
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Year Modification") {
				tabla.AddRange(tabla_fecha_edicion);
			}
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Year Saved") {
				tabla.AddRange(tabla_fecha_ultacc);
			}
			if (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Size") {
				tabla.AddRange(tabla_tamanyo);
			}
			// Scroll content height, 25 pixels per row.
			linea = tabla.Count*25;

			GUI.DrawTexture(new Rect(filtro.x+10, filtro.y+10, 90,20), toogle_tex);
			// Select all writes toogle_filter into every row, then flips it so the label offers
			// the opposite next time.
			if (GUI.Button(new Rect(filtro.x+10, filtro.y+10, 90, 20), (!toogle_filter)?"Deselect all":"Select all", estilo_botones)) {
				for (int n=0; n<tabla.Count; n++) {
					toogle_axis[eje_filtrado][n].toogle = toogle_filter;
				}
				toogle_filter = !toogle_filter;
			}
			scrollpos = GUI.BeginScrollView(filtro_scroll, scrollpos, new Rect(0, 0, filtro_scroll.width-25, linea));
				for (int n=0; n<tabla.Count; n++) {
					GUI.DrawTexture(new Rect(0, 25 * n, 205, 25), (!toogle_axis[eje_filtrado][n].toogle)?tex:selected);
					// Size labels drop their first character for display.
					if (GUI.Button(new Rect(0, 25 * n, 205, 25), (axisFilters[eje_filtrado][filt_act[eje_filtrado]].text=="Size")?tabla[n].nombre.Substring(1):tabla[n].nombre, estilo_botones_filter)) {
						// Ctrl toggles one row and makes it the anchor.
						if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
							toogle_axis[eje_filtrado][n].Toogle();
							lastBClicked = n;
						} else if (Input.GetKey(KeyCode.LeftShift)) {
							for (int k = 0; k < toogle_axis[eje_filtrado].Count; k++){
								toogle_axis[eje_filtrado][k].toogle = false;
							}
							for (int k = ((n>lastBClicked)?lastBClicked:n); k <= ((n<lastBClicked)?lastBClicked:n); k++) {
								toogle_axis[eje_filtrado][k].toogle = true;
							}
						} else {
							// A plain click selects this row alone and makes it the anchor.
							for (int k = 0; k < toogle_axis[eje_filtrado].Count; k++){
								toogle_axis[eje_filtrado][k].toogle = false;
							}
							toogle_axis[eje_filtrado][n].toogle = true;
							lastBClicked = n;
						}
					}
				}
				
			GUI.EndScrollView();
			
			if (GUI.Button(new Rect(filtro.xMax-35, filtro.y+10, 25, 25), "", estilo_cross)) {
				eje_filtrado = -1;
			}
		}

		// Hover tooltip: axis markers show their property text; cubes show the values parsed from
		// their names.
		if (elegido != string.Empty) {
			if (elegido == "ejeX") {
				GUI.DrawTexture(file_selected, file_info_tex);
				GUI.Box(file_selected, "X Axis\n"+ejesDeBusqueda[0], estilo_botones);
			} else if (elegido == "ejeY") {
				GUI.DrawTexture(file_selected, file_info_tex);
				GUI.Box(file_selected, "Y Axis\n"+ejesDeBusqueda[1], estilo_botones);
			} else if (elegido == "ejeZ") {
				GUI.DrawTexture(file_selected, file_info_tex);
				GUI.Box(file_selected, "Z Axis\n"+ejesDeBusqueda[2], estilo_botones);
			} else {
				// Cube names look like 'id_Extension:.pdf%Name:a%Qty:5' or 'FIRST_Qty:12'. The
				// part after '_' is split on '%', and each piece on ':' into a label and a value.
				string[] qty_Nombre = elegido.Split('_');
				string[] nombre = qty_Nombre[1].Split('%');
	
				string tags = string.Empty;
				string values = string.Empty;
	
				string axis = string.Empty;
				string val = string.Empty;
	
				if (nombre.Length > 0) {
					axis = nombre[0].Split(':')[0];
					val = nombre[0].Split(':')[1];
					if (axis == "size") {
						val = val.Substring(1);
					}
					// The extra newlines before 'Qty' put the count on the fourth line whatever
					// its position: three at position 0, one plus two at 1, one plus one at 2. The
					// tags and values columns get the same breaks, so they stay aligned.
					tags = ((axis == "Qty") ? "\n\n\n" : "")+axis + " :";
					values = ((axis == "Qty") ? "\n\n\n" : "")+val;
				}
				
				if (nombre.Length > 1) {
					axis = nombre[1].Split(':')[0];
					val = nombre[1].Split(':')[1];
					if (axis == "size") {
						val = val.Substring(1);
					}
					tags += "\n"+((axis == "Qty") ? "\n\n" : "")+axis + " :";
					values += "\n"+((axis == "Qty") ? "\n\n" : "")+val;
				}
				
				if (nombre.Length > 2) {
					axis = nombre[2].Split(':')[0];
					val = nombre[2].Split(':')[1];
					if (axis == "size") {
						val = val.Substring(1);
					}
					tags += "\n"+((axis == "Qty") ? "\n" : "") + nombre[2].Split(':')[0] + " :";
					values += "\n"+((axis == "Qty") ? "\n" : "") + val;
				}
				// A fourth piece exists only with three axes plus the count, and sits on the
				// fourth line without extra breaks.
				if (nombre.Length > 3) {
					tags += "\n" + nombre[3].Split(':')[0] + " :";
					values += "\n" + nombre[3].Split(':')[1];
				}
	
				GUI.DrawTexture(file_selected, file_info_tex);
				// Labels in the left column, values in the right, both with the same line breaks.
				GUI.Label(new Rect(file_selected.x+10, file_selected.y + 5, 120, 70), tags);
				GUI.Label(new Rect(file_selected.x+120, file_selected.y + 5, 80, 70), values);
			}
		}
		
		// Applies combo changes, or a full reset after a folder change, cascading from X to Z:
		// changing an axis clears every later axis and rebuilds its menu and toggles.
		if (GUI.changed || forceReset) {
			// Set by FolderDialogOutput: clear X, remove the cubes and show the overview cube for
			// the new folder.
			if (forceReset) {
				filt_act[0]=0;
				forceReset=false;
				llave_max_files=0;
				comboAxisX.SetSelectedItemIndex(0);
				KillBalls();
				FirstGeneration();
				llave_max_files = 0;
				live_axis = 0;
			}

			if (filt_act[0] != filt_old[0]) {
				// Nuevo primer filtro
				llave_max_files=0;

				// Toggle lists are rebuilt for all three axes, and Y and Z go back to their
				// placeholders.
				UpdateToogleList(0);
				UpdateToogleList(1);
				UpdateToogleList(2);
				live_axis = 1;
				filt_act[1] = filt_old[1] = 0;
				filt_act[2] = filt_old[2] = 0;
				comboAxisZ.SetSelectedItemIndex(0);
				comboAxisY.SetSelectedItemIndex(0);
				
				// Y's menu becomes X's six properties minus the chosen one; X = Extension (slot 2)
				// leaves Name, Year Creation, Year Modification, Year Saved and Size in slots 1 to
				// 5.
				int k=1;
				if (filt_act[0] != 0) {
					for (int n=1; n<7; n++) {
						if (n != filt_act[0]) {
							axisFilters[1][k]=axisFilters[0][n];
							k++;
						}
					}
				} else {
					// With X cleared the grid collapses to one cube at scale 8 named 'FIRST_Qty:'
					// plus the total, as FirstGeneration builds it but without rescanning.
					KillBalls();
					axisXs.Hide();
					axisYs.Hide();
					axisZs.Hide();
					file = Instantiate(max_files>0?prefab_file:prefab_empty, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
					file.transform.localScale = new Vector3(8f, 8f, 8f);
					file.name = "FIRST_Qty:"+max_files;
					file.transform.parent = la_base.transform;
					camScript.ResetCamera(live_axis);
				}
			}
			filt_old[0] = filt_act[0];

			// Y changed: clear Z and fill Z's menu from Y's five choices minus the picked one; Y =
			// Name (slot 1) leaves Year Creation, Year Modification, Year Saved and Size.
			if (filt_act[1] != filt_old[1]) {
				live_axis = 2;
				UpdateToogleList(1);
				UpdateToogleList(2);
				comboAxisZ.SetSelectedItemIndex(0);
				filt_act[2] = filt_old[2] = 0;
				int k=1;
				if (filt_act[1] != 0) {
					for (int t = 1; t < 6; t++) {
						if (t != filt_act[1]) {
							axisFilters[2][k]=axisFilters[1][t];
							k++;
						}
					}
				}
			}
			filt_old[1] = filt_act[1];

			// Z changed: only its own toggles need rebuilding.
			if (filt_act[2] != filt_old[2]) {
				live_axis = 3;
				UpdateToogleList(2);
			}
			filt_old[2] = filt_act[2];

			// Brings every filt_old in line with this pass, so the next pass compares against it.
			for (int k=0; k<3; k++)
				filt_old[k] = filt_act[k];
		}

		// File list of the clicked cube: 25-pixel rows showing only the name part of each entry.
		if (viendo_lista && archivos.Count > 0) {
			GUI.DrawTexture(arch_list, lista_archivos);
			if (GUI.Button(new Rect(arch_list.xMax-35, arch_list.y+10, 25, 25), "", estilo_cross)) {
				viendo_lista = false;
			}
			
			int v = archivos.Count*25;
			
			scrollpos = GUI.BeginScrollView(new Rect(arch_list.x+10, arch_list.y+40, arch_list.width-20, arch_list.height-50), scrollpos, new Rect(0, 0, arch_list.width-50, v));
					// While the context menu, mail or properties panel uses a row, the list is
					// drawn as plain boxes so no row can be clicked, with that row in grey.
					if(submenu_selected > -1) {
						for (int i = 0; i < archivos.Count; i++) {
							if(i == submenu_selected) {
								GUI.Box(new Rect(0, 25*i, 314, 25), Regex.Split(archivos[i], ";:;")[0], file_list_selected);
							} else {
								GUI.Box(new Rect(0, 25*i, 320, 25), Regex.Split(archivos[i], ";:;")[0], file_list_nohover);
							}
						}
					} else {
						for (int i = 0; i < archivos.Count; i++) {
							if (GUI.Button(new Rect(0, 25 * i, 314, 25), Regex.Split(archivos[i], ";:;")[0], estiloBotonListaArchivos)) {
								// Right click opens the context menu to the left of the cursor: x
								// = mouse + 10 − 120 and y is 10 above it, so the cursor starts
								// inside the menu and the menu stays open.
								if (Event.current.button == 1) {
									submenu_arch_act=true;
									submenu_selected=i;
									submenu_pos = new Vector2(Input.mousePosition.x + 10 - submenu_dim.x,Screen.height-Input.mousePosition.y-10);
								} else {
									// A second left click on the same row before the delay runs
									// out counts as a double click; every click restarts the
									// delay.
									if (i==fileItem_clickIndex) {
										fileItem_clickCount=2;
									} else {
										fileItem_clickCount=1;
									}
									fileItem_clickIndex=i;
									lastClick_fileItem=Time.time;
								}
							}
						}
						// After 0.3 s without another click the pending clicks are resolved: one
						// click does nothing, two open the file; the tracking then resets.
						if (fileItem_clickCount!=0 && Time.time-lastClick_fileItem>double_click_delay) {
							switch(fileItem_clickCount) {
							case 1:
								break;
							case 2:
								// A directory of ' ' means the folder has to be found again from
								// the cube and the current axes.
								if (Regex.Split(archivos[fileItem_clickIndex], ";:;")[1] != " ") {
									System.Diagnostics.Process.Start(Regex.Split(archivos[fileItem_clickIndex], ";:;")[1]+@"\"+Regex.Split(archivos[fileItem_clickIndex], ";:;")[0]);
								} else {
									string dir;
									FileHelper.SearchForFile(Dir, ejesDeBusqueda, clicked_cube, Regex.Split(archivos[fileItem_clickIndex], ";:;")[0], out dir);
									System.Diagnostics.Process.Start(dir+@"\"+Regex.Split(archivos[fileItem_clickIndex], ";:;")[0]);
								}
								break;
							}
							fileItem_clickIndex=-1;
							fileItem_clickCount=0;
						}
					}
			
			GUI.EndScrollView();
		}
		
		// Closes the menu as soon as the mouse is outside it: inside, the flag flips twice and
		// stays on; outside, it flips once. The selected row is kept when mail or properties still
		// need it.
		if (submenu_arch_act) {
			if (Input.mousePosition.x >= submenu_pos.x && 
				Input.mousePosition.x <= submenu_pos.x + submenu_dim.x &&
				Screen.height-Input.mousePosition.y >= submenu_pos.y &&
				Screen.height-Input.mousePosition.y <= submenu_pos.y + submenu_dim.y				
				) {
					submenu_arch_act =  !submenu_arch_act;
			}
			submenu_arch_act =  !submenu_arch_act;

			if (!submenu_arch_act && !show_mail && !show_properties) {
				submenu_selected=-1;
			}
		}

		if(submenu_arch_act) {
			GUI.DrawTexture(new Rect(submenu_pos.x, submenu_pos.y, submenu_dim.x, submenu_dim.y), file_submenu);
			// Open and the actions below resolve the full path the same way as a double click.
			// Open and Copy react to the left button only.
			if (GUI.Button(new Rect(submenu_pos.x+10, submenu_pos.y+10, submenu_dim.x-20, 30), "Open") && Event.current.button == 0) {
				if (Regex.Split (archivos [submenu_selected], ";:;") [1] != " ") {
					System.Diagnostics.Process.Start (Regex.Split (archivos [submenu_selected], ";:;") [1] + @"\" + Regex.Split (archivos [submenu_selected], ";:;") [0]);
				} else {
					string dirOpen;
					FileHelper.SearchForFile (Dir, ejesDeBusqueda, clicked_cube, Regex.Split (archivos [submenu_selected], ";:;") [0], out dirOpen);
					System.Diagnostics.Process.Start (dirOpen + @"\" + Regex.Split (archivos [submenu_selected], ";:;") [0]);
				}
				submenu_arch_act = false;
				submenu_selected=-1;
			}
			if (GUI.Button(new Rect(submenu_pos.x+10, submenu_pos.y+40, submenu_dim.x-20, 30), "Copy") && Event.current.button == 0) {
				string[] filename = Regex.Split(archivos[submenu_selected], ";:;");
				if (filename [1] != " ") {
					direccion = filename [1] + @"\" + filename [0];
				} else {
					FileHelper.SearchForFile (Dir, ejesDeBusqueda, clicked_cube, filename [0], out direccion);
					direccion = direccion + @"\" + filename [0];
				}
				// The path is wrapped in quotes as the helper's single argument so spaces survive.
				string cmdSaveFile = "\""+direccion+"\"";                                        
				
				myProcess = new System.Diagnostics.Process();
				myProcess.EnableRaisingEvents = false;
				// Copy hands the source path to the save-dialog helper; its output is not read.
				myProcess.StartInfo.FileName = Application.dataPath+"/consola/SaveDialog.exe";
				myProcess.StartInfo.Arguments = cmdSaveFile;
			    myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				myProcess.StartInfo.CreateNoWindow = true;
				myProcess.StartInfo.UseShellExecute = false;
	
				myProcess.Start();
				submenu_arch_act = false;
				submenu_selected=-1;
			}
			if (GUI.Button(new Rect(submenu_pos.x+10, submenu_pos.y+70, submenu_dim.x-20, 30), "Delete")) {
				
				if (Regex.Split (archivos [submenu_selected], ";:;") [1] != " ") {
					direccion=Regex.Split(archivos[submenu_selected], ";:;")[1]+@"\"+Regex.Split(archivos[submenu_selected], ";:;")[0];
				} else {
					FileHelper.SearchForFile(Dir, ejesDeBusqueda, clicked_cube, Regex.Split(archivos[submenu_selected], ";:;")[0], out direccion);
					direccion = direccion + @"\" + Regex.Split(archivos[submenu_selected], ";:;")[0];
				}
				// The menu hides now, but submenu_selected stays set until CB_DeleteFile removes
				// that row.
				submenu_arch_act=false;

				MessageDialogs.Confirm.Show("Are you sure you want to delete "+Path.GetFileName(direccion)+" from the disk?");
				MessageDialogs.Confirm.BtnClick = CB_DeleteFile;
			}
			// Mail opens the mail panel for direccion with empty fields; newmailflag 2 makes the
			// To field take focus.
			if (GUI.Button(new Rect(submenu_pos.x+10, submenu_pos.y+100, submenu_dim.x-20, 30), "Mail")) {
				if (Regex.Split (archivos [submenu_selected], ";:;") [1] != " ") {
					direccion=Regex.Split(archivos[submenu_selected], ";:;")[1]+@"\"+Regex.Split(archivos[submenu_selected], ";:;")[0];
				} else {
					FileHelper.SearchForFile (Dir, ejesDeBusqueda, clicked_cube, Regex.Split (archivos [submenu_selected], ";:;") [0], out direccion);
					direccion = direccion + @"\" + Regex.Split (archivos [submenu_selected], ";:;") [0];
				}
				show_mail=true;
				mail_dest=string.Empty;
				mail_msg=string.Empty;
				mail_sub=string.Empty;
				submenu_arch_act = false;
				newmailflag = 2;
			}
			// Properties reads the file's metadata now; the panel then shows the saved string.
			if (GUI.Button(new Rect(submenu_pos.x+10, submenu_pos.y+130, submenu_dim.x-20, 30), "Properties")) {
				FileInfo f;
				if (Regex.Split (archivos [submenu_selected], ";:;") [1] != " ") {
					f = new System.IO.FileInfo (Regex.Split (archivos [submenu_selected], ";:;") [1] + @"\" + Regex.Split (archivos [submenu_selected], ";:;") [0]);
				} else {
					string dir;
					FileHelper.SearchForFile (Dir, ejesDeBusqueda, clicked_cube, Regex.Split (archivos [submenu_selected], ";:;") [0], out dir);
					f = new System.IO.FileInfo (dir + @"\" + Regex.Split (archivos [submenu_selected], ";:;") [0]);
				}
				SetPropertyString(f);
				show_properties=true;
				submenu_arch_act=false;
			}
		}

		// Mail panel: text boxes drawn on tex, fields for To, Subject and Message, plus Send and a
		// close cross.
		if (show_mail) {
			string[] elements;
			GUI.DrawTexture(mail_rect, mail_tex);
			GUI.skin.textArea.normal.background = (Texture2D)tex;
			GUI.skin.textArea.hover.background = (Texture2D)tex;
			GUI.skin.textArea.active.background = (Texture2D)tex;
			
			GUI.skin.textField.normal.background = (Texture2D)tex;
			GUI.skin.textField.hover.background = (Texture2D)tex;
			GUI.skin.textField.active.background = (Texture2D)tex;
			GUI.skin.textField.focused.background = (Texture2D)tex;
			
			GUI.skin.settings.cursorColor=Color.black;
			GUI.skin.textField.focused.textColor = Color.black;
			
			GUI.Label(new Rect(mail_rect.x+10, mail_rect.y+10, 300, 20), "From:         mailer@spaceviewer.example");
			// To and Subject are placed from help's coordinates, which equal mail_rect's x and y.
			GUI.Label(new Rect(mail_rect.x+10, help.y+35, 40, 20), "To: ");
			GUI.SetNextControlName("Mail_Focus");
			
			mail_dest = GUI.TextField(new Rect(mail_rect.x+80, mail_rect.y+30, 250, 25), mail_dest);
			// The To field asks for focus on the first two passes after opening, then leaves focus
			// to the user.
			if (newmailflag == 2) {
				GUI.FocusControl("Mail_Focus");
				newmailflag--;
			} else if (newmailflag == 1) {
				GUI.FocusControl("Mail_Focus");
				newmailflag--;
			}
			
			GUI.Label(new Rect(mail_rect.xMin+10, mail_rect.yMin+65, 60, 20), "Subject: ");
			mail_sub = GUI.TextField(new Rect(help.x+80, help.y+60, 250, 25), mail_sub);
			
			GUI.Label(new Rect(mail_rect.x+10, mail_rect.y+90, 200, 25), "Message: ");
			MessageDialogs.Alert.ShowBtnFix();
			mail_msg = GUI.TextArea(new Rect(mail_rect.x+10, mail_rect.y+110, 320, 250), mail_msg);

			// Relies on submenu_selected still pointing at the row being mailed.
			elements = Regex.Split(archivos[submenu_selected], ";:;");

			GUI.Label(new Rect(mail_rect.xMin+10, mail_rect.yMin+360, 330, 65), "File: "+elements[0]);
			
			GUI.DrawTexture(new Rect(mail_rect.xMax-140, mail_rect.yMax-30, 60, 20), (!sendingMail)?search_tex:searching_tex);
			
			if(GUI.Button(new Rect(mail_rect.xMax-140, mail_rect.yMax-30, 60, 20), "Send", estilo_botones)) {
				// Send only starts the handshake; the helper is launched after Update has advanced
				// the state.
				if (validateMailAddress(mail_dest) && validateMailMsg(mail_msg)) {
					mailingProcess = MAILING_BUILD_STARTED;
				} else {
					MessageDialogs.Alert.Show("Invalid Mail address or body too long");
				}
			}
			
			// Closing goes through AB_FileMail, the same path as acknowledging the success alert.
			if(GUI.Button(new Rect(mail_rect.xMax-30, mail_rect.yMin+5, 25, 25), "", estilo_cross)) {
				MessageDialogs.Alert.Hide();
				AB_FileMail();
			}
		}
		
		// Launch step: double quotes in subject and body become apostrophes, then to, subject,
		// body and file path are each quoted as one argument in that order.
		if (mailingProcess == MAILING_BUILD_OK) {
			sendingMail = true;
			mail_sub = mail_sub.Replace("\"", "'");
			mail_msg = mail_msg.Replace("\"", "'");

			string args = QuoteArgument(mail_dest)+" "+QuoteArgument(mail_sub)+" "+QuoteArgument(mail_msg)+" "+QuoteArgument(direccion);
			
			myProcess = new System.Diagnostics.Process();
			
			myProcess.EnableRaisingEvents = false;
			myProcess.StartInfo.FileName = Application.dataPath+"/consola/MandarMail.exe";
			
			myProcess.StartInfo.Arguments = args;
			myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			myProcess.StartInfo.CreateNoWindow = true;
			myProcess.StartInfo.UseShellExecute = false;

			myProcess.StartInfo.RedirectStandardOutput = true;
			myProcess.StartInfo.RedirectStandardInput = true;
			myProcess.StartInfo.RedirectStandardError = true;
			
			myProcess.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(MandarMailOutput);
			myProcess.ErrorDataReceived += new System.Diagnostics.DataReceivedEventHandler(MandarMailError);
			
			myProcess.Start();
			myProcess.BeginOutputReadLine();
			myProcess.BeginErrorReadLine();
			
			// Back to rest so the next pass does not launch again.
			mailingProcess = -1;
		}
		
		if (sendingMail) {
			GUI.DrawTexture(new Rect(Screen.width/2-80, 250, 160, 40), buscando);
			GUI.Label(new Rect(Screen.width/2-80+35, 260, 160, 40), "Sending E-Mail...");
		}

		if (trial_alert) {
			GUI.DrawTexture(Talerted_rect, alert_texture);
			GUI.Label(new Rect(Talerted_rect.x+10, Talerted_rect.y + 20, Talerted_rect.width-20, 40), "From the creators of IxleRia", estiloBuyIxleriaTitle);
			GUI.Label(new Rect(Talerted_rect.x+10, Talerted_rect.y + 80, Talerted_rect.width-20, Talerted_rect.height-90), "This software is free to try. If you liked it, please buy it at \nwww.spaceviewer.example.\n\nIf you didn't like it, please let us know how to do better by \nsending an e-mail to feedback@spaceviewer.example.\nThank you very much.", estiloBuyIxleria);

			TimeSpan ts = DateTime.Now - trial_alert_start;
			if (ts.TotalMilliseconds <= trial_alert_time) {
				GUI.DrawTexture(new Rect(Talerted_rect.x+Talerted_rect.width/2-40, Talerted_rect.yMax - 60, 80, 30), buy_button_gray);
				GUI.Box(new Rect(Talerted_rect.x+Talerted_rect.width/2-40, Talerted_rect.yMax - 60, 80, 30), "OK ("+((int) (trial_alert_time/1000 - (DateTime.Now - trial_alert_start).TotalMilliseconds/1000 + 1))+")", estiloBotonBuy);
			} else {
				GUI.DrawTexture(new Rect(Talerted_rect.x+Talerted_rect.width/2-40, Talerted_rect.yMax - 60, 80, 30), buy_button);
				if (GUI.Button(new Rect(Talerted_rect.x+Talerted_rect.width/2-40, Talerted_rect.yMax - 60, 80, 30), "OK", estiloBotonBuy)) {
					trial_alert = false;
				}
			}
		}

		// Shows the three '<@>' parts of file_properties_values beside their labels.
		if (show_properties) {
			GUI.DrawTexture(properties_rect, properties_tex);
			string[] propValues = Regex.Split(file_properties_values, "<@>");
			GUI.Label(new Rect(properties_rect.x+10, properties_rect.y+10, 100, 80), "File Name:");
			GUI.Label(new Rect(properties_rect.x+110, properties_rect.y+10, 220, 80), propValues[0]);
			GUI.Label(new Rect(properties_rect.x+10, properties_rect.y+70, 100, 80), "Directory: ");
			GUI.Label(new Rect(properties_rect.x+110, properties_rect.y+70, 220, 80), propValues[1]);
			GUI.Label(new Rect(properties_rect.x+10, properties_rect.y+150, 100, 90), "Extention:\nSize:\nCreated:\nLast Modified:\nLast Access:");
			GUI.Label(new Rect(properties_rect.x+110, properties_rect.y+150, 170, 90), propValues[2]);
			if (GUI.Button(new Rect(properties_rect.xMax-30, properties_rect.y+5, 25, 25), "", estilo_cross)) {
				show_properties = false;
				submenu_selected=-1;
			}		
		}
		if (display_help) {
			GUI.DrawTexture(help, help_tex);
			if (GUI.Button(new Rect(help.xMax-30, help.y+5, 25, 25), "", estilo_cross)) {
				display_help = false;
			}
			GUI.contentColor = titleBlue;
			GUI.Label(new Rect(help.x+10, help.y +10, 300, 30), "HELP",  helpTitle);
			GUI.contentColor = Color.black;
			// Help scroll content is 3550 high and the last label ends at 3530, so more text needs
			// a taller content rectangle.
			helpScrollPos=GUI.BeginScrollView(new Rect(help.x+10, help.y +30, help.width-20, help.height-40), helpScrollPos, new Rect(0, 0, help.width - 40, 3550));
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 0, 300, 50), "IxleRia CONCEPT",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 20, 300, 330), "IxleRia is a 3D file manager that complements other Windows Explorersand search programs allowing you to navigate in a three dimensionalenvironment with cubes containing the files of a selected directory(and its sub directories), grouped and filtered as pleased.\n\nInstead of organizing files in the usual tree-like directory style,IxleRia scans all the files in the directory of your choice and allowsyou to group them by their first letter, extension, size and otherattributes in spatially floating boxes. You may also manipulate thisarray of cubes and navigate among them.\n\nIxleRia does not index your disk; instead it reads the whole directoryeach time you run it. Thus, IxleRia doesn't write on your disk.In big directories this may take some time.\n\nWe hope you enjoy using IxleRia.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 350, 300, 50), "TO LAUNCH IxleRia",  helpTitle);
				GUI.Label(new Rect(0, 380, 300, 30), "Windows Start Menu",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 400, 300, 80), "You may start the program from the Windows desktop or start menu. When you do so IxleRia will scan the My Documents folder and all its sub-folders in your computer.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 470, 300, 30), "Windows Explorer",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 490, 300, 60), "You may also use the contextual menu in Windows Explorer and choose the IxleRia option to scan a specific device or folder.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 550, 300, 50), "FILE MANAGEMENT",  helpTitle);
				GUI.Label(new Rect(0, 580, 300, 30), "Axes selection",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 600, 300, 70), "You may group and sort files assigning their properties to the x, y and z axes of a 3D space by using the pull down menus on the right side of the window.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 670, 300, 30), "Name",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 690, 300, 70), "When assigning an axis to \"Name\", IxleRia will group all the files in the selected directory by their initial letter.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 750, 300, 30), "Extension",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 770, 300, 70), "When assigning an axis to \"Extension\", IxleRia will group all the files in the selected directory by their file extensions.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 830, 300, 30), "Year Creation",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 850, 300, 60), "When assigning an axis to \"Year Creation\", IxleRia will group all the files in the selected directory according to the year of their creation.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 900, 300, 30), "Year Modification",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 920, 300, 70), "When assigning an axis to \"Year Modification\", IxleRia will group all the files in the selected directory according to the year of their last modification.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 990, 300, 30), "Year Saved",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1010, 300, 70), "When assigning an axis to \"Year Saved\", IxleRia will group all the files in the selected directory according to the year they were last saved.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1070, 300, 30), "Size",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1090, 300, 70), "When assigning an axis to \"Size\", IxleRia will sort all the files in the selected directory according to their file size grouping them by ranges of kilo bytes, mega byte, giga byte and tera byte.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1160, 300, 30), "IxleRia it Button",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1180, 300, 70), "Once you have made your selections press the IxleRia button to obtain a three dimensional representation of the files in the selected directory or disk.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1250, 300, 30), "Filters",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1270, 300, 380), "As there may be a lot of files in a certain directory, IxleRia pre-filters them, showing only files that start with a letter (thus hiding files that start with numbers or symbols). Also file extensions will be pre-filtered to hide system files and show more frequently used extensions (\tbmp, doc, docx, jpeg, jpg, mp3, pdf, ppt, pptx, txt, xls, xlsx)\n\nYou may filter the files using the funnel buttons beside the pull down menus.\n\nTo select one individual item to filter left click over it. The item will be highlighted.\n\nTo select a range of items left click on the first item, press the SHIFT key and left click on the last item of the desired range. This will highlight the range of items.\n\nTo select several separate items click over them while pressing the CTRL key.\n\nTo select (or de-select) all the items use the Select All/Deselect All button.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1650, 300, 30), "3D NAVIGATION",  helpTitle);
				GUI.Label(new Rect(0, 1670, 300, 30), "Rotation",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1690, 300, 50), "To rotate the view, move the cursor while pressing the left button on your mouse.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1730, 300, 30), "Pan",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1750, 300, 50), "To pan, move the cursor while pressing the right button on the mouse.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1790, 300, 30), "Zoom",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1810, 300, 160), "To zoom in or out, use your scrolling device.\n\nTo zoom into a specific area position the cursors over one cube and left click while pressing the SHIFT key.\n\nTo return to the previous zoom level left click while pressing the CTRL key.\n\nTo return to the original view, press \"IxleRia it\" again.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 1970, 300, 30), "Cube Properties",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 1990, 300, 80), "You may position the cursor over a cube or axis to view its properties.\n\nTo display a cube's content click on it and a list of files will appear on the right side of the program window.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2070, 300, 30), "Wire Cubes",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2090, 300, 70), "In order to have a better understanding of the 3D view you may use the Grid On/Grid Off button to turn on or off wire cubes that fill the voids in the representation.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2160, 300, 30), "DIRECTORY SELECTION",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2180, 300, 230), "On the upper left corner of the screen you will see the directory IxleRia has scanned. Also you will see the total amount of files as well as the number of files that are being displayed (this takes into account the files that have been hidden according to the filter settings).\n\nIf you wish to change the directory press the Change Directory button. A window will appear where you will be able to browse all the disks and directories in your computer.\n\nBelow the directory name there is a horizontal scrolling bar that allows you to see the whole name of the directory in case it is too long.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2420, 300, 30), "FILE ACTIONS",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2440, 300, 80), "Once you see the file list, you may open any file by clicking on its name.\n\nFor more actions right click and a contextual menu will appear allowing you to perform more actions:");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2520, 300, 30), "Open",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2540, 300, 40), "This command starts the program associated to your file and opens the file.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2580, 300, 30), "Delete",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2600, 300, 40), "This option erases the selected file after your confirmation.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2640, 300, 30), "Copy",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2660, 300, 50), "This command opens a window and allows you to select a directory to place a copy of the file you chose.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2710, 300, 30), "Send",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2730, 300, 70), "This opens a new window where you can enter an e-mail address, a subject line and mail content. The select file will be attached to this mail for you to send.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2800, 300, 30), "Properties",  helpSubTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2820, 300, 60), "This command shows the properties of the file: file name and extension, directory path, size, creation, modification and saved dates.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2880, 300, 30), "TO PURCHASE",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 2900, 300, 70), "This software is free to try. If you liked it, please buy the full version at www.spaceviewer.example. If you didn't like it, please let us know how to do better by sending an e-mail to feedback@spaceviewer.example");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 2970, 300, 30), "SPECIAL THANKS TO:",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 3000, 300, 400), "Alan R., Beth T. and Carl W. for their help during all the development of this project: since the days of the patent application to the final detailed revisions.\n\nAll those who suffered the first prototypes and tested the beta versions. In order of appearance:\n\nDana L. M.\nEvan O. P.\nFiona Q.\nGreg U.\nHank V.\nIvy Y.\nJack Z. A.\nKim B.\n\nLeo D, Mia and Noah from the amazing team of www.designteam.example. It has been awesome working with them.\n\nOmar E. F. and Paula G. H. for their confidence in this project.\n\nQuinn I. J., Rosa, Sam and Tina for their neverending support.");
				GUI.contentColor = titleBlue;
				GUI.Label(new Rect(0, 3410, 300, 30), "LEGAL PRINT",  helpTitle);
				GUI.contentColor = Color.black;
				GUI.Label(new Rect(0, 3430, 300, 100), "Patent Pending.\n\nAll brands and trademarks are from their registered owners.\n\nwww.spaceviewer.example");
			GUI.EndScrollView();
		}

		// Dialogs are drawn after the panels so they appear on top of them.
		MessageDialogs.Draw();

		// Banner shown during both steps of the generation handshake.
		if(search == 0 || search == 1) {
			GUI.DrawTexture(new Rect(Screen.width/2-140, 250, 280, 70), buscando);
			GUI.Label(new Rect(Screen.width/2-140, 250, 280, 70), "CuBixing...", estiloAlertCubixing);
		}
	}

	/// <summary>
	/// Scans Dir into the per-property tables and the total count, then shows a single scale-8 cube
	/// at the origin named 'FIRST_Qty:' plus the total, from prefab_empty when nothing was found,
	/// and resets the camera for no axes.
	/// </summary>
	private void FirstGeneration() {
		FileHelper.GetFilesRecursive(Dir, out tabla_ext, out tabla_nombre, out tabla_tamanyo, out tabla_fecha_creacion, out tabla_fecha_edicion, out tabla_fecha_ultacc, out tabla_duenyo, out max_files);
		file = Instantiate(max_files > 0 ? prefab_file : prefab_empty, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
		file.transform.localScale = new Vector3(8f, 8f, 8f);
		file.name = "FIRST_Qty:"+max_files;
		file.transform.parent = la_base.transform;
		camScript.ResetCamera(0);
		
	}
	
	private void SetTrialAlert() {
		trial_alert_time = (search_count-5) * 5 * 1000;
		trial_alert_start = DateTime.Now;
		trial_alert = true;
	}
	
	/// <summary>
	/// Reports whether the mouse is over any visible panel, the axes panel or the directory label,
	/// flipping Input's y into GUI coordinates: mouse y 700 on a 768-high screen is GUI y 68. When
	/// true it also clears elegido, which hides the hover tooltip while the mouse is on the GUI.
	/// </summary>
	public bool touchGui() {
		Vector2 posicion;
		bool v;
		posicion = new Vector2(Input.mousePosition[0], Screen.height - Input.mousePosition[1]);
		
		v = false;

		if (posicion[0] >= axes_sel.x && posicion[0] <= axes_sel.x+axes_sel.width && posicion[1] >= axes_sel.y && posicion[1] <= axes_sel.y+axes_sel.height) {
			v = true;
		}
		if (elegido != string.Empty) {
			if (posicion[0] >= file_selected.x && posicion[0] <= file_selected.x+file_selected.width && posicion[1] >= file_selected.y && posicion[1] <= file_selected.y+file_selected.height) {
				v = true;
			}
		}

		if (eje_filtrado != -1) {
			if (posicion[0] >= filtro.x && posicion[0] <= filtro.x+filtro.width && posicion[1] >= filtro.y && posicion[1] <= filtro.y+filtro.height) {
				v = true;
			}
		}
		
		if (viendo_lista) {
			if (posicion[0] >= arch_list.x && posicion[0] <= arch_list.x + arch_list.width && posicion[1] >= arch_list.y && posicion[1] <= arch_list.y + arch_list.height) {
				v = true;
			}
		}

		if (trial_alert) {
			if (posicion[0] >= Talerted_rect.x && posicion[0] <= Talerted_rect.x + Talerted_rect.width && posicion[1] >= Talerted_rect.y && posicion[1] <= Talerted_rect.y + Talerted_rect.height) {
				v = true;
			}
		}

		if (display_help) {
			if (posicion[0] >= help.x && posicion[0] <= help.x + help.width && posicion[1] >= help.y && posicion[1] <= help.y + help.height) {
				v = true;
			}
		}

		if (show_mail) {
			if (posicion[0] >= mail_rect.x && posicion[0] <= mail_rect.x + mail_rect.width && posicion[1] >= mail_rect.y && posicion[1] <= mail_rect.y + mail_rect.height) {
				v = true;
			}
		}

		if (submenu_arch_act) {
			if (posicion[0] >= submenu_pos.x && posicion[0] <= submenu_pos.x + submenu_dim.x && posicion[1] >= submenu_pos.y && posicion[1] <= submenu_pos.y + submenu_dim.y) {
				v = true;
			}
		}
		
		if (show_properties) {
			if (posicion[0] >= properties_rect.x && posicion[0] <= properties_rect.x + properties_rect.width && posicion[1] >= properties_rect.y && posicion[1] <= properties_rect.y + properties_rect.height) {
				v = true;
			}
		}
		
		if (introsplash) {
			if (posicion[0] >= introsplashRect.x && posicion[0] <= introsplashRect.x + introsplashRect.width && posicion[1] >= introsplashRect.y && posicion[1] <= introsplashRect.y + introsplashRect.height) {
				v = true;
			}
		}
		
		// Dialog panels answer for themselves through MessageDialogs.
		if (MessageDialogs.Alert.IsActive() && MessageDialogs.Alert.IsMouseOver(posicion)) {
			v=true;
		}
		
		if (MessageDialogs.Confirm.IsActive() && MessageDialogs.Confirm.IsMouseOver(posicion)) {
			v=true;
		}
		
		if (posicion[0] >= directory.x && posicion[0] <= directory.x + directory.width && posicion[1] >= directory.y && posicion[1] <= directory.y + directory.height) {
			v = true;
		}

		if (v) {
			elegido = string.Empty;
		}

		return v;
	}
	
	/// <summary>
	/// Asks every cube below this object to remove itself.
	/// </summary>
	private void KillBalls() {
		BroadcastMessage("kill", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Rebuilds the grid for the current axes and filters. For each axis it takes the chosen
	/// property's table and keeps only the values whose toggles are on, or all when none are.
	/// FileHelper then counts the files in every cell, and one cube per cell is placed and sized by
	/// its count; finally the camera and the movement box are fitted to the grid.
	/// </summary>
	private void GenerateBalls() {
		KillBalls();

		for (int i=0; i<3; i++) {
			filtered[i].Clear();
		}

		// Snapshot, by id, of the toggles that are on.
		for (int j=0; j<3; j++) {
			foreach (Toog it in toogle_axis[j]) {
				if (it.toogle) {
					filtered[j].Add(it.id);
				}
			}
		}

		List<Ext> tab = new List<Ext>();
		if (axisFilters[0][filt_act[0]].text=="Name") {
			tab.AddRange(tabla_nombre);
		}
		if (axisFilters[0][filt_act[0]].text=="Extension") {
			tab.AddRange(tabla_ext);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Creation") {
			tab.AddRange(tabla_fecha_creacion);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Modification") {
			tab.AddRange(tabla_fecha_edicion);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Saved") {
			tab.AddRange(tabla_fecha_ultacc);
		}
		if (axisFilters[0][filt_act[0]].text=="Size") {
			tab.AddRange(tabla_tamanyo);
		}
		
		int [,,] Cantidad;
		string [,,][] Nombres;
		
		List<Ext> [] tabla = new List<Ext>[3];
		tabla[0] = new List<Ext>();
		tabla[1] = new List<Ext>();
		tabla[2] = new List<Ext>();
		
		if (axisFilters[0][filt_act[0]].text=="Name") {
			tabla[0].AddRange(tabla_nombre);
		}
		if (axisFilters[0][filt_act[0]].text=="Extension") {
			tabla[0].AddRange(tabla_ext);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Creation") {
			tabla[0].AddRange(tabla_fecha_creacion);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Modification") {
			tabla[0].AddRange(tabla_fecha_edicion);
		}
		if (axisFilters[0][filt_act[0]].text=="Year Saved") {
			tabla[0].AddRange(tabla_fecha_ultacc);
		}
		if (axisFilters[0][filt_act[0]].text=="Size") {
			tabla[0].AddRange(tabla_tamanyo);
		}
		if (axisFilters[1][filt_act[1]].text=="Name") {
			tabla[1].AddRange(tabla_nombre);
		}
		if (axisFilters[1][filt_act[1]].text=="Extension") {
			tabla[1].AddRange(tabla_ext);
		}
		if (axisFilters[1][filt_act[1]].text=="Year Creation") {
			tabla[1].AddRange(tabla_fecha_creacion);
		}
		if (axisFilters[1][filt_act[1]].text=="Year Modification") {
			tabla[1].AddRange(tabla_fecha_edicion);
		}
		if (axisFilters[1][filt_act[1]].text=="Year Saved") {
			tabla[1].AddRange(tabla_fecha_ultacc);
		}
		if (axisFilters[1][filt_act[1]].text=="Size") {
			tabla[1].AddRange(tabla_tamanyo);
		}
		if (axisFilters[2][filt_act[2]].text=="Name") {
			tabla[2].AddRange(tabla_nombre);
		}
		if (axisFilters[2][filt_act[2]].text=="Extension") {
			tabla[2].AddRange(tabla_ext);
		}
		if (axisFilters[2][filt_act[2]].text=="Year Creation") {
			tabla[2].AddRange(tabla_fecha_creacion);
		}
		if (axisFilters[2][filt_act[2]].text=="Year Modification") {
			tabla[2].AddRange(tabla_fecha_edicion);
		}
		if (axisFilters[2][filt_act[2]].text=="Year Saved") {
			tabla[2].AddRange(tabla_fecha_ultacc);
		}
		if (axisFilters[2][filt_act[2]].text=="Size") {
			tabla[2].AddRange(tabla_tamanyo);
		}
		// Axis texts passed to FileHelper and shown on marker hover; an axis with no property gets
		// an empty string.
		ejesDeBusqueda[0] = axisFilters[0][filt_act[0]].text;
		ejesDeBusqueda[1] = axisFilters[1][filt_act[1]].text;
		ejesDeBusqueda[2] = axisFilters[2][filt_act[2]].text;

		for (int l=0; l<3; l++) {
			if (axisFilters[l][filt_act[l]].Val<0) {
				ejesDeBusqueda[l]=string.Empty;
			}
		}

		
		List<Ext> [] tablaf = new List<Ext>[3];
		tablaf[0] = new List<Ext>();
		tablaf[1] = new List<Ext>();
		tablaf[2] = new List<Ext>();
		
		int existe = 0;
		// BinarySearch finds each toggled id in the sorted table; ids not present are skipped.
		for (int l = 0; l<3;  l++) {
			if (ejesDeBusqueda[l] != string.Empty) {
				foreach (string it in filtered[l]) {
					existe = tabla[l].BinarySearch(new Ext(it));
					if (existe >= 0) {
						tablaf[l].Add(tabla[l][existe]);
					}
				}
				// With no toggle on, the axis keeps every value.
				if (filtered[l].Count == 0) {
					tablaf[l].AddRange(tabla[l]);
				}
			}
		}
		
		// Cantidad[i,j,k] is the number of files in the cell for the i-th kept X value, j-th Y
		// value and k-th Z value; the returned total becomes the header's 'Showing' count.
		max_showing_files = FileHelper.GetFilesRecursive3(Dir, ejesDeBusqueda, tablaf, out Cantidad, out Nombres);
		llave_max_files=1;
		int[] arr = new int[3];

		// Cells per axis: the kept values, or 1 when the axis has no property, so an unused axis
		// collapses to a single layer.
		for (int i=0; i<3; i++) {
			if (tabla[i].Count > 0) {
				arr[i] = tablaf[i].Count;
			} else {
				arr[i] = 1;
			}
		}
		
		// Largest cell count, local to this method and separate from the max_files field; it is
		// the divisor for cube sizes.
		int max_files = 0;
		for (int i=0; i<arr[0]; i++) {
			for (int j=0; j<arr[1]; j++) {
				for (int k=0; k<arr[2]; k++) {
					if (max_files < Cantidad[i,j,k]) {
						max_files = Cantidad[i,j,k];
					}
				}
			}
		}
				
		float tamanyo = 0f;
		
		for (int i=0; i<arr[0]; i++) {
			for (int j=0; j<arr[1]; j++) {
				for (int k=0; k<arr[2]; k++) {
					if (Cantidad[i,j,k] > 0) {
						tamanyo = 0f;
						// Cells are centred on the origin: with arr[0] = 3 and sep = 8.8, x =
						// −13.2 + i·8.8 + 4.4 gives −8.8, 0 and 8.8. X runs along world x, the
						// third axis along world y and the second along world z.
						file = Instantiate(prefab_file, new Vector3(-(sep*arr[0]/2f)+(i*sep) + (sep/2f), -(sep*arr[2]/2f) + (k*sep) + (sep/2f), -(sep*arr[1]/2f) + (j*sep) + (sep/2f)), Quaternion.identity) as GameObject;
						// Linear size between min_rad and max_rad: a cell holding 25 files when
						// the fullest holds 50 gets 0.4 + 1.8 / 50 × 25 = 1.3, and the fullest
						// gets 2.2.
						tamanyo = (max_rad - min_rad)/max_files * Cantidad[i,j,k];
						tamanyo+=min_rad;
						file.transform.localScale = new Vector3(tamanyo, tamanyo, tamanyo);
						// The name encodes property:value pairs joined by '%' and ends in '%Qty:'
						// plus the count; the tooltip and FileHelper read this format, and hover
						// highlighting needs the ':'.
						file.name = "id_" + axisFilters[0][filt_act[0]].text+":"+((axisFilters[0][filt_act[0]].text=="Size")?tablaf[0][i].nombre.Substring(1):tablaf[0][i].nombre);
						// Axes without a property add nothing to the name, so their single cell
						// index is never used to read tablaf.
						if (axisFilters[1][filt_act[1]].Val>0) {
							file.name = file.name + "%"+axisFilters[1][filt_act[1]].text+":"+((axisFilters[1][filt_act[1]].text=="Size")?tablaf[1][j].nombre.Substring(1):tablaf[1][j].nombre);
						}
						if (axisFilters[2][filt_act[2]].Val>0) {
							file.name = file.name + "%"+axisFilters[2][filt_act[2]].text+":"+((axisFilters[2][filt_act[2]].text=="Size")?tablaf[2][k].nombre.Substring(1):tablaf[2][k].nombre);
						}
						file.name = file.name + "%Qty:" + Cantidad[i,j,k];
						file.transform.parent = la_base.transform;
					} else {
						// Empty cells still get a unit-scale cube from prefab_empty, named with
						// count 0; the 'Show' broadcast below decides whether they are visible.
						tamanyo = 1f;
						file = Instantiate(prefab_empty, new Vector3(-(sep*arr[0]/2f)+(i*sep) + (sep/2f), -(sep*arr[2]/2f) + (k*sep) + (sep/2f), -(sep*arr[1]/2f) + (j*sep) + (sep/2f)), Quaternion.identity) as GameObject;
						file.transform.localScale = new Vector3(tamanyo, tamanyo, tamanyo);
						file.name = "id_" + axisFilters[0][filt_act[0]].text+":"+((axisFilters[0][filt_act[0]].text=="Size")?tablaf[0][i].nombre.Substring(1):tablaf[0][i].nombre);
						if (axisFilters[1][filt_act[1]].Val>0) {
							file.name = file.name + "%"+axisFilters[1][filt_act[1]].text+":"+((axisFilters[1][filt_act[1]].text=="Size")?tablaf[1][j].nombre.Substring(1):tablaf[1][j].nombre);
						}
						if (axisFilters[2][filt_act[2]].Val>0) {
							file.name = file.name + "%"+axisFilters[2][filt_act[2]].text+":"+((axisFilters[2][filt_act[2]].text=="Size")?tablaf[2][k].nombre.Substring(1):tablaf[2][k].nombre);
						}
						file.name = file.name + "%Qty:0";
						file.transform.parent = la_base.transform;
					}
				}
			}
		}

		BroadcastMessage("Show", render_empty, SendMessageOptions.DontRequireReceiver);

		int max = 0;
		for (int i=0; i<3; i++) {
			if (max < arr[i]) {
				max = arr[i];
			}
		}

		_AX = arr[0] * sep;
		_AY = arr[2] * sep;

		_dOff = arr[1] * sep / 2f;
		// Camera distance follows the number of cells on each axis.
		DistantiateCamera(max, bounds, arr);
		
		// Movement box: half the grid's extent on each axis, then raised to half its longest side;
		// cells 3, 1, 1 with sep 8.8 give 13.2 on every axis.
		caja.x = (arr[0] * sep) / 2f;
		caja.y = (arr[2] * sep) / 2f;
		caja.z = (arr[1] * sep) / 2f;
		
		float mayor = 0f;
		for (int i = 0; i < 3; i++) {
			if (arr[i] > mayor) {
				mayor = arr[i];
			}
		}
		mayor = (mayor * sep) / 2f;
		
		if (caja.x < mayor) {
			caja.x = mayor;
		}
		
		if (caja.y < mayor) {
			caja.y = mayor;
		}
		
		if (caja.z < mayor) {
			caja.z = mayor;
		}
	}
	
	/// <summary>
	/// Resets the camera for live_axis, then sets its z to the larger of two distances: the X cell
	/// count over a width factor and the vertical cell count over a height factor, each plus half
	/// the depth. With a 921 × 633 screen, cells 3, 2, 1 and sep 8.8: 3·52/23 + 8.8 ≈ 15.58 against
	/// 57/16 + 8.8 ≈ 12.36, so z ≈ 15.58. The position is then handed to camScript.setPos.
	/// </summary>
	private void DistantiateCamera(float q, Vector3[] b, int []dims) {
		camScript = cam.GetComponent<camera>();

		camScript.ResetCamera(live_axis);

		cam.transform.position = new Vector3(0, 0, -20);
		
		float total_ajustado = _W / 921f;
		total_ajustado *= 34;
		
		float total_ajustado_2 = _W / 921f;
		total_ajustado_2 *= 23;
		
		float total_ajustado_3 = _H / 633f;
		total_ajustado_3 *= 16;
		
		float dist = (float)dims[0]*52/total_ajustado_2 + dims[1]*sep/2;
		float dist2 = (float)dims[2]*57/total_ajustado_3 + dims[1]*sep/2;
		cam.transform.position = new Vector3(0, 0, dist > dist2 ? dist : dist2 );
		
		camScript.setPos(cam.transform.position);
	}
	
	/// <summary>
	/// Builds the three-part properties string. The size is divided by 1024 while it is above 1024,
	/// and the number of divisions picks the unit: 5,000,000 bytes becomes 4882 and then 4, shown
	/// as '4 megabytes'. Integer division drops remainders, and exactly 1024 stays '1024 bytes'.
	/// </summary>
	private void SetPropertyString(FileInfo f) {
		int power = 0;
		long size = f.Length;
		while (size > 1024) {
			size /= 1024;
			power++;
		}
		string unit = string.Empty;
		switch (power) {
		case 0:
			unit = "bytes";
			break;
		case 1:
			unit = "kilobytes";
			break;
		case 2:
			unit = "megabytes";
			break;
		case 3:
			unit = "gigabytes";
			break;
		case 4:
			unit = "terabytes";
			break;
		}
		
		file_properties_values = f.Name + "<@>" + f.Directory + "<@>" + f.Extension + "\n" + size + "  " + unit + "\n" + f.CreationTime + "\n" + f.LastWriteTime + "\n" + f.LastAccessTime;
	}

	/// <summary>
	/// Confirm callback: on yes, sends direccion to the recycle bin and removes the row from
	/// archivos so the list no longer shows it; either way the context menu and its row are
	/// cleared.
	/// </summary>
	private void CB_DeleteFile(bool confirmed) {
		if (confirmed) {
			DeleteToRecycleBin.RecybleBin.Send(direccion);
			archivos.RemoveAt(submenu_selected);
		}
		submenu_arch_act=false;
		submenu_selected=-1;	
	}

	/// <summary>
	/// Closes the mail panel and lets Update clear the context menu selection on its next frame.
	/// </summary>
	private void AB_FileMail() {
		show_mail=false;
		mailingProcess = MAILING_ALERT_OK_CLICKED;
	}
	
	protected bool validateMailAddress(string inputEmail){
		string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
		Regex re = new Regex(strRegex);
		if (re.IsMatch(inputEmail))
			return true;
		else
			return false;
	}

	/// <summary>
	/// The mail body must stay under 2000 characters.
	/// </summary>
	protected bool validateMailMsg(string s) {
		return s.Length < 2000;
	}

	/// <summary>
	/// Quotes one argument for the Windows command-line split. Backslashes are counted and written
	/// only once the next character is known: before a double quote they are doubled plus one to
	/// escape it, before other characters written as they are, and at the end doubled so they
	/// cannot escape the closing quote. C:\dir\ becomes "C:\dir\\" and a"b becomes "a\"b"; null
	/// gives "".
	/// </summary>
	private static string QuoteArgument(string value) {
		StringBuilder quoted = new StringBuilder("\"");
		int backslashes = 0;
		foreach (char c in value ?? string.Empty) {
			if (c == '\\') {
				backslashes++;
				continue;
			}
			if (c == '"') {
				quoted.Append('\\', backslashes * 2 + 1);
			} else {
				quoted.Append('\\', backslashes);
			}
			quoted.Append(c);
			backslashes = 0;
		}
		quoted.Append('\\', backslashes * 2);
		quoted.Append('"');
		return quoted.ToString();
	}
	
	/// <summary>
	/// Reads the mail helper's output lines: 'ok' shows the success alert, whose button calls
	/// AB_FileMail, and sets state 5; a line starting 'error' shows the text after its first colon,
	/// so 'error:bad address' shows 'bad address'. Every line, including the null end-of-stream
	/// line, clears the sending banner.
	/// </summary>
	protected void MandarMailOutput(object sender, System.Diagnostics.DataReceivedEventArgs args)
	{
		string lineOutput = args.Data;
		
		if(lineOutput != null){
			if (lineOutput=="ok"){
				MessageDialogs.Alert.Show("Mail sent sucessfully");
				MessageDialogs.Alert.BtnClick = AB_FileMail;
				mailingProcess = MAILING_MSG_OK;
				
			}else if (lineOutput.StartsWith("error")){
				MessageDialogs.Alert.Show(lineOutput.Substring(lineOutput.IndexOf(":")+1));
				
			}
		}
		
		sendingMail=false;
	}
	
	protected void MandarMailError(object sender, System.Diagnostics.DataReceivedEventArgs args)
	{
		// The end of the error stream arrives as a null line, which is no error.
		if (args.Data == null) return;
		// Any error text is shown and ends the sending banner.
		MessageDialogs.Alert.Show("An error has ocurred: "+args.Data);
		sendingMail=false;
	}

	
	/// <summary>
	/// Handles the folder helper's lines. 'path:' takes everything after the first colon, so
	/// 'path:C:\Docs' keeps the drive colon and sets Dir to C:\Docs; the folder is rescanned and
	/// forceReset makes the next OnGUI pass clear the axes and show the overview cube.
	/// </summary>
	protected void FolderDialogOutput(object sender, System.Diagnostics.DataReceivedEventArgs args)
	{
		string lineOutput = args.Data;
		
		if(lineOutput != null){
			if (lineOutput.StartsWith("path")){
				Dir = lineOutput.Substring(lineOutput.IndexOf(":")+1);
				FileHelper.GetFilesRecursive (Dir, out tabla_ext, out tabla_nombre, out tabla_tamanyo, out tabla_fecha_creacion, out tabla_fecha_edicion, out tabla_fecha_ultacc, out tabla_duenyo, out max_files);
				filt_act[0] = 0;
				forceReset = true;
			} else if (lineOutput.StartsWith("error")){
				MessageDialogs.Alert.Show(lineOutput.Substring(lineOutput.IndexOf(":")+1));
				
			}
		}
	}
	
	protected void FolderDialogError(object sender, System.Diagnostics.DataReceivedEventArgs args)
	{
		// The end of the error stream arrives as a null line, which is no error.
		if (args.Data == null) return;
		// Any error text from the folder helper is shown in the alert.
		MessageDialogs.Alert.Show("An error has ocurred: "+args.Data);
	}
	
	/// <summary>
	/// Rebuilds one axis's toggles from the table of its chosen property, closing the filter, list,
	/// mail, properties and alert panels and resetting the Shift anchor. On by default: single
	/// letters a to z for Name, the extensions in def_ext for Extension, and the current year and
	/// the two before it for the year properties; Size values use Toog's one-argument constructor.
	/// </summary>
	private void UpdateToogleList(int axis) {
		eje_filtrado = -1;
		viendo_lista = false;
		show_mail=false;
		MessageDialogs.Alert.Hide();
		show_properties=false;
		submenu_selected=-1;
		toogle_axis[axis].Clear();
		lastBClicked = 0;
		
		int flag=-1; // 1=default name 2=default ext 3=date year
		
		if (axis >= 0) {
			List<Ext>tabla = new List<Ext>();
			
			if (axisFilters[axis][filt_act[axis]].text=="Name") {
				tabla.AddRange(tabla_nombre);
				flag=1;
			}
			if (axisFilters[axis][filt_act[axis]].text=="Extension") {
				tabla.AddRange(tabla_ext);
				flag=2;
			}
			if (axisFilters[axis][filt_act[axis]].text=="Year Creation") {
				tabla.AddRange(tabla_fecha_creacion);
				flag=3;
			}
			if (axisFilters[axis][filt_act[axis]].text=="Year Modification") {
				tabla.AddRange(tabla_fecha_edicion);
				flag=3;
			}
			if (axisFilters[axis][filt_act[axis]].text=="Year Saved") {
				tabla.AddRange(tabla_fecha_ultacc);
				flag=3;
			}
			if (axisFilters[axis][filt_act[axis]].text=="Size") {
				tabla.AddRange(tabla_tamanyo);
			}
			
			// Years go into a semicolon-wrapped token list like def_name, so a value matches only
			// as a whole year.
			string year_string = System.DateTime.Now.ToString ("yyyy");
			int yearInt = int.Parse (year_string);
			int yearIntSub1 = yearInt-1;
			int yearIntSub2 = yearInt-2;
			year_string=";"+yearInt+";"+yearIntSub1+";"+yearIntSub2+";";
			foreach (Ext i in tabla) {
				if(flag==1) {
					if (def_name.IndexOf(";"+i.nombre+";")>=0) {
						toogle_axis[axis].Add(new Toog(i.nombre, true));
					}else{
						toogle_axis[axis].Add(new Toog(i.nombre, false));
					}
				} else if (flag==2) {
					if (def_ext.IndexOf(";"+i.nombre+";")>=0) {
						toogle_axis[axis].Add(new Toog(i.nombre, true));
					}else{
						toogle_axis[axis].Add(new Toog(i.nombre, false));
					}
				} else if (flag==3) {
					if (year_string.IndexOf(";"+i.nombre+";")>=0) {
						toogle_axis[axis].Add(new Toog(i.nombre, true));
					} else{
						toogle_axis[axis].Add(new Toog(i.nombre, false));
					}
				} else{
					toogle_axis[axis].Add(new Toog(i.nombre));
				}
			}
		}
	}
	
	private void SetAxis(int a) {		
		if (a == 0) {
			filt_act[editing_filter] = 0;
			while (editing_filter < 3) {
				filt_act[editing_filter] = 0;
				editing_filter++;
			}
		} else {
			filt_act[editing_filter] = a;
		}
		editing_filter = -1;
	}
	
	
	/// <summary>
	/// Button that fires on release only when the press began on it and the mouse is still inside.
	/// The press captures hotControl, and while another control holds it this button shows no
	/// hover. Drawing happens only on Repaint events.
	/// </summary>
	private bool goodButton(Rect bounds, string caption, GUIStyle btnStyle) {
		int controlID = GUIUtility.GetControlID(bounds.GetHashCode(), FocusType.Passive);
		
		bool isHover = bounds.Contains(Event.current.mousePosition);
		bool isClickedDown = GUIUtility.hotControl == controlID;
		
		if (GUIUtility.hotControl != 0 && !isClickedDown) {
			isHover = false;
		}
		
		if (Event.current.type == EventType.Repaint) {
			btnStyle.Draw(bounds, new GUIContent(caption), isHover, isClickedDown, false, false);
		}
		
		// GetTypeForControl lets this control see the release even outside its rectangle, so the
		// capture it took is always given back.
		switch (Event.current.GetTypeForControl(controlID)) {
		case EventType.MouseDown:
			if (isHover)
				GUIUtility.hotControl = controlID;
			break;
		case EventType.MouseUp:
			if (GUIUtility.hotControl == controlID)
				GUIUtility.hotControl = 0;
			if (isHover && isClickedDown) {
				if (bounds.Contains(Event.current.mousePosition)) {
					return true;
				}
			}
			break;
		}
		
		return false;
	}
	
	private bool goodButton(Rect bounds, string caption) {
		GUIStyle btnStyle = GUI.skin.FindStyle("button");
		return goodButton(bounds, caption, btnStyle);
	}

}
