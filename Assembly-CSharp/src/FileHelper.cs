/*
 * Walks a directory tree from a root path, depth first with an explicit stack, and skips a fixed
 * set of C: system folders. Each file is described by up to three axis values: the first letter of
 * its name, its extension, the year of creation, write or access, and a size band.
 * GetFilesRecursive builds a sorted frequency table for each attribute. The numbered variants take
 * such sorted tables and an array of three axis names, and count files into a three-dimensional
 * matrix whose coordinates are the positions of each file's values in those tables. The list
 * methods parse a query string of one value per axis and return the files whose values all match,
 * their folders, or the folder of one named file. Every method repeats the same walk and the same
 * value keys, so a key changed in one place must change everywhere for the searches to keep
 * finding it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

class elemento
{
    public string archivo;
    public string direccion;
}

static class FileHelper
{
    /// <summary>
    /// Byte thresholds for the size bands: bite is 1024, kbite 1,048,576, mbite 1,073,741,824 and
    /// gbite 1,099,511,627,776, each 1024 times the one before.
    /// </summary>
    const long bite = 1024;
    const long kbite = bite * 1024;
    const long mbite = kbite * 1024;
    const long gbite = mbite * 1024;
    /// <summary>
    /// Cap on how many matches keep a folder path in GetFileList2 and GetFileList3.
    /// </summary>
    const int CantidadRutas = 100;

    /// <summary>
    /// Walks the tree under b and fills one sorted frequency table per attribute. cantidad is set
    /// to the number of files seen in folders that could be read.
    /// </summary>
    public static List<string> GetFilesRecursive(string b, out List<Ext> tabla_ext, out List<Ext> tabla_nombre, out List<Ext> tabla_tamanyo,
     out List<Ext> tabla_fcre, out List<Ext> tabla_fed, out List<Ext> tabla_facc, out List<Ext> tabla_duenyo, out int cantidad)
    {
        // Folders never entered. Each entry is a full path with every backslash written as '*',
        // compared with a subfolder path after the same replacement. The test is exact and
        // case-sensitive, so it catches "C:\Windows" but not "c:\windows" or "D:\Windows".
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";
        cantidad = 0;
        List<string> files = new List<string>();
        Stack<string> stack = new Stack<string>();
        tabla_ext = new List<Ext>();
        tabla_nombre = new List<Ext>();
        tabla_tamanyo = new List<Ext>();
        // The size table is fixed at five bands in label order, and each label's digit prefix is
        // its index in the table. Their counts are set to 0 before the walk.
        tabla_tamanyo.Add(new Ext("0Byte"));     //0
        tabla_tamanyo.Add(new Ext("1kiloByte")); //1
        tabla_tamanyo.Add(new Ext("2megaByte")); //2
        tabla_tamanyo.Add(new Ext("3gigaByte")); //3
        tabla_tamanyo.Add(new Ext("4teraByte")); //4
        for (int i = 0; i < 5; i++)
            tabla_tamanyo[i].count = 0;
        tabla_duenyo = new List<Ext>();
        tabla_facc = new List<Ext>();
        tabla_fcre = new List<Ext>();
        tabla_fed = new List<Ext>();
        int saltar = 0;
        // The stack makes the walk depth-first without recursion: the last subfolder pushed is the
        // next folder read.
        stack.Push(b);
        string aux;
        int p = 0;

        while (stack.Count > 0)
        {
            string dir = stack.Pop();

            // Any exception inside a folder, such as a denied listing, is swallowed and the walk
            // moves on to the next stacked folder. Subfolders are pushed only after the files loop
            // ends, so the rest of this folder's files and all its subfolders are then not
            // visited.
            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    cantidad++;
                    FileInfo f = new FileInfo(file);
                    // BinarySearch returns the index of an equal key, or the bitwise complement of
                    // where it belongs. Inserting at ~p keeps the table sorted, so later searches
                    // here and in the other methods stay valid. Example: in [".cs", ".txt"],
                    // ".log" gives p = -2, and ~p = 1 puts it between them.
                    p = tabla_ext.BinarySearch(new Ext(f.Extension.ToLower()));
                    if (p < 0) tabla_ext.Insert(~p, new Ext(f.Extension.ToLower()));
                    else tabla_ext[p].count++;

                    // Keyed on the first character of the name, lowercased, so "Readme.md" and
                    // "report.txt" share the key "r".
                    p = tabla_nombre.BinarySearch(new Ext(f.Name.Substring(0, 1).ToLower()));
                    if (p < 0) tabla_nombre.Insert(~p, new Ext(f.Name.Substring(0, 1).ToLower()));
                    else tabla_nombre[p].count++;

                    // Each band is tested against the next threshold. A 5,000-byte file is not
                    // below 1024 but is below 1,048,576, so it lands in index 1, "1kiloByte".
                    if (f.Length < bite)
                        tabla_tamanyo[0].count++;
                    else if (f.Length < kbite)
                        tabla_tamanyo[1].count++;
                    else if (f.Length < mbite)
                        tabla_tamanyo[2].count++;
                    else if (f.Length < gbite)
                        tabla_tamanyo[3].count++;
                    else
                        tabla_tamanyo[4].count++;

                    // Year keys are strings, so they are ordered by Ext's comparison of the text.
                    // All three date tables use the same insert-or-count pattern.
                    p = tabla_fcre.BinarySearch(new Ext(f.CreationTime.Year.ToString()));
                    if (p < 0) tabla_fcre.Insert(~p, new Ext(f.CreationTime.Year.ToString()));
                    else tabla_fcre[p].count++;

                    p = tabla_fed.BinarySearch(new Ext(f.LastWriteTime.Year.ToString()));
                    if (p < 0) tabla_fed.Insert(~p, new Ext(f.LastWriteTime.Year.ToString()));
                    else tabla_fed[p].count++;

                    p = tabla_facc.BinarySearch(new Ext(f.LastAccessTime.Year.ToString()));
                    if (p < 0) tabla_facc.Insert(~p, new Ext(f.LastAccessTime.Year.ToString()));
                    else tabla_facc[p].count++;
                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    // saltar is -1 while no entry has matched. The first match sets it to 0 and
                    // skips the later checks, so a subfolder is pushed only when it matches none
                    // of the entries.
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }

        return files;
    }

    /// <summary>
    /// Counts files into a three-dimensional matrix; each file's cell is given by the positions of
    /// its axis values in eje_list. Returns how many files were counted.
    /// </summary>
    public static int GetFilesRecursive2(string b, string[] ejes, List<Ext>[] eje_list, out int[,,] matriz, out string[,,][] valores)
    {
        int resp = 0;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";
        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;
        int[] lens = new int[3];
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            // Only non-empty axis names count toward ejs and take their table's length. An unused
            // axis gets length 1, so its index stays 0 and the matrix keeps three dimensions. The
            // file loop reads axes 0 to ejs-1, so the used axes must come first in ejes.
            if (ejes[i] != string.Empty)
            {
                ejs++;
                lens[i] = eje_list[i].Count;
            }
            else
                lens[i] = 1;
        }
        // Example: axes Extension with 12 table entries and Size with 5, and an empty third name,
        // give a 12 by 5 by 1 matrix.
        matriz = new int[lens[0], lens[1], lens[2]];
        valores = new string[lens[0], lens[1], lens[2]][];
        int[] idx = new int[3];
        idx[0] = 0;
        idx[1] = 0;
        idx[2] = 0;
        // filtro holds the current file's value for each axis. For unused axes it stays empty and
        // is copied into valores that way.
        string[] filtro = new string[3];
        filtro[0] = string.Empty;
        filtro[1] = string.Empty;
        filtro[2] = string.Empty;
        while (stack.Count > 0)
        {
            string dir = stack.Pop();
            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (int j = 0; j < ejs; j++)
                    {
                        // Each axis name maps to the same key the tables in GetFilesRecursive use,
                        // so the strings built here can be searched in those tables.
                        if (ejes[j] == "Name") filtro[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") filtro[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") filtro[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") filtro[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") filtro[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                filtro[j] = "0Byte";
                            else if (f.Length < kbite)
                                filtro[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                filtro[j] = "2megaByte";
                            else if (f.Length < gbite)
                                filtro[j] = "3gigaByte";
                            else
                                filtro[j] = "4teraByte";
                        }
                        // eje_list[j] must be sorted for BinarySearch, as the tables from
                        // GetFilesRecursive are. The returned index is used directly as the matrix
                        // coordinate.
                        idx[j] = eje_list[j].BinarySearch(new Ext(filtro[j]));
                    }
                    matriz[idx[0], idx[1], idx[2]] += 1;
                    // Each counted file gives its cell a fresh three-string array of its own
                    // values, so a cell keeps the values of the last file counted there.
                    valores[idx[0], idx[1], idx[2]] = new string[3];
                    valores[idx[0], idx[1], idx[2]][0] = filtro[0];
                    valores[idx[0], idx[1], idx[2]][1] = filtro[1];
                    valores[idx[0], idx[1], idx[2]][2] = filtro[2];
                    resp++;
                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }
        return resp;
    }

    /// <summary>
    /// Start time of the latest GetFilesRecursive3 call, read back at its end to log the elapsed
    /// milliseconds.
    /// </summary>
    static DateTime getFiles3Profiler;
    /// <summary>
    /// Works like GetFilesRecursive2, but the matrix is sized by filtered_eje_list. A file whose
    /// value is missing from a used axis's list is left out rather than indexed.
    /// </summary>
    public static int GetFilesRecursive3(string b, string[] ejes, List<Ext>[] filtered_eje_list, out int[,,] matriz, out string[,,][] valores)
    {
        int resp = 0;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";

        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;
        int[] lens = new int[3];
        int ejs = 0;
        // Each dimension is the length of its filtered list, or 1 when that list is empty. Here
        // ejs only holds the latest list length.
        for (int i = 0; i < 3; i++)
        {
            ejs = filtered_eje_list[i].Count;
            if (ejs > 0)
            {
                lens[i] = ejs;
            }
            else
                lens[i] = 1;
        }

        matriz = new int[lens[0], lens[1], lens[2]];
        valores = new string[lens[0], lens[1], lens[2]][];
        int[] idx = new int[3];
        idx[0] = 0;
        idx[1] = 0;
        idx[2] = 0;
        string[] filtro = new string[3];
        filtro[0] = string.Empty;
        filtro[1] = string.Empty;
        filtro[2] = string.Empty;
        long size_t = 0;
        int tmpint = 0;

        // ajs counts the non-empty axis names and bounds the per-file loop, so, as above, the used
        // axes must come first in ejes.
        byte ajs = 0;
        for (byte a = 0; a < 3; a++)
        {
            if (ejes[a] != string.Empty)
            {
                ajs++;
            }
        }
        getFiles3Profiler = DateTime.Now;
        while (stack.Count > 0)
        {
            string dir = stack.Pop();
            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (byte j = 0; j < ajs; j++)
                    {
                        // The axis names are distinct, so this else-if chain yields the same
                        // values as the separate ifs in the other methods.
                        if (ejes[j] == "Name") filtro[j] = f.Name.Substring(0, 1).ToLower();
                        else if (ejes[j] == "Extension") filtro[j] = f.Extension.ToLower();
                        else if (ejes[j] == "Year Creation") filtro[j] = f.CreationTime.Year.ToString();
                        else if (ejes[j] == "Year Modification") filtro[j] = f.LastWriteTime.Year.ToString();
                        else if (ejes[j] == "Year Saved") filtro[j] = f.LastAccessTime.Year.ToString();
                        else if (ejes[j] == "Size")
                        {
                            size_t = f.Length;
                            if (size_t < bite)
                                filtro[j] = "0Byte";
                            else if (size_t < kbite)
                                filtro[j] = "1kiloByte";
                            else if (size_t < mbite)
                                filtro[j] = "2megaByte";
                            else if (size_t < gbite)
                                filtro[j] = "3gigaByte";
                            else
                                filtro[j] = "4teraByte";
                        }
                        // A negative result means the value is not among the filtered values for
                        // that axis, and idx[j] = -1 then marks the file as rejected. Example:
                        // with filtered extensions [".png", ".txt"], a ".log" file gets a negative
                        // index and is not counted.
                        tmpint = filtered_eje_list[j].BinarySearch(new Ext(filtro[j]));
                        if (tmpint >= 0)
                        {
                            idx[j] = tmpint;
                        }
                        else
                        {
                            idx[j] = -1;
                        }

                    }
                    // Unused axes keep the index 0 set at the start, so only used axes can fail
                    // this test. A file is counted only when each used axis found its value.
                    if (idx[0] > -1 && idx[1] > -1 && idx[2] > -1)
                    {
                        matriz[idx[0], idx[1], idx[2]] += 1;
                        valores[idx[0], idx[1], idx[2]] = new string[3];
                        valores[idx[0], idx[1], idx[2]][0] = filtro[0];
                        valores[idx[0], idx[1], idx[2]][1] = filtro[1];
                        valores[idx[0], idx[1], idx[2]][2] = filtro[2];
                        resp++;
                    }
                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }
        // Written through Unity's Debug.Log. The elapsed time includes folders that were skipped
        // after an exception.
        Debug.Log("Time: " + (DateTime.Now - getFiles3Profiler).TotalMilliseconds);
        return resp;
    }

    /// <summary>
    /// Works like GetFilesRecursive2, but filtro[j] lists the values allowed on axis j. Matrix
    /// coordinates still come from the full eje_list.
    /// </summary>
    public static int GetFilesRecursive4(string b, string[] ejes, List<Ext>[] eje_list, List<string>[] filtro, out int[,,] matriz, out string[,,][] valores)
    {
        int resp = 0;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";
        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;
        int[] lens = new int[3];
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] != string.Empty)
            {
                ejs++;
                lens[i] = eje_list[i].Count;
            }
            else
                lens[i] = 1;
        }

        // The allowed values of each axis are joined into one string such as ";.txt;.log;" and
        // looked up as ";value;", so a value is accepted only on the axis that allows it.
        string[] valores_permitidos = { ";", ";", ";" };
        // Values are appended in list order. A duplicate only repeats text and changes no result.
        foreach (var tmptxt in filtro[0])
        {
            valores_permitidos[0] = valores_permitidos[0] + tmptxt + ";";
        }
        foreach (var tmptxt in filtro[1])
        {
            valores_permitidos[1] = valores_permitidos[1] + tmptxt + ";";
        }
        foreach (var tmptxt in filtro[2])
        {
            valores_permitidos[2] = valores_permitidos[2] + tmptxt + ";";
        }

        matriz = new int[lens[0], lens[1], lens[2]];
        valores = new string[lens[0], lens[1], lens[2]][];
        int[] idx = new int[3];
        idx[0] = 0;
        idx[1] = 0;
        idx[2] = 0;
        // filter holds the current file's values. It is a different array from the filtro
        // parameter of allowed values.
        string[] filter = new string[3];
        filter[0] = string.Empty;
        filter[1] = string.Empty;
        filter[2] = string.Empty;
        while (stack.Count > 0)
        {
            string dir = stack.Pop();
            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (int j = 0; j < ejs; j++)
                    {
                        if (ejes[j] == "Name") filter[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") filter[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") filter[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") filter[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") filter[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                filter[j] = "0Byte";
                            else if (f.Length < kbite)
                                filter[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                filter[j] = "2megaByte";
                            else if (f.Length < gbite)
                                filter[j] = "3gigaByte";
                            else
                                filter[j] = "4teraByte";
                        }
                        // An empty allowed list accepts every value on that axis, and a value
                        // outside a non-empty list gives -1. An accepted value is searched in
                        // eje_list, which must be sorted, and a negative result there also
                        // excludes the file below. Example: allowed [".txt", ".log"] gives
                        // ";.txt;.log;". ".txt" is found as ";.txt;", but ".tx" is not, since
                        // ";.tx;" does not occur.
                        if (valores_permitidos[j].IndexOf(";" + filter[j] + ";") < 0 && filtro[j].Count > 0)
                            idx[j] = -1;
                        else
                            idx[j] = eje_list[j].BinarySearch(new Ext(filter[j]));
                    }
                    // A cell is counted only when every axis index is 0 or more. Unused axes keep
                    // 0.
                    if (idx[0] > -1 && idx[1] > -1 && idx[2] > -1)
                    {
                        matriz[idx[0], idx[1], idx[2]] += 1;
                        valores[idx[0], idx[1], idx[2]] = new string[3];
                        valores[idx[0], idx[1], idx[2]][0] = filter[0];
                        valores[idx[0], idx[1], idx[2]][1] = filter[1];
                        valores[idx[0], idx[1], idx[2]][2] = filter[2];
                        resp++;
                    }
                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }
        return resp;
    }

    /// <summary>
    /// Lists the names of the files whose values equal those in query s on every used axis. Always
    /// returns 0.
    /// </summary>
    public static int GetFileList(string b, string[] ejes, string s, out List<string> files)
    {
        // The first two characters of s are dropped, and the rest is split on '%' into one part
        // per used axis, in axis order. Each value is the text after the first ':' up to any
        // second ':'. Example: "ab" + "Extension:.txt%Year Creation:2015" gives ".txt" and "2015".
        string[] quest = s.Substring(2).Split('%');
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] != string.Empty)
                ejs++;
        }

        files = new List<string>();
        string[] valores = new string[3];

        // quest[0] is read whatever ejs is, so s must hold at least one part containing ':'.
        valores[0] = quest[0].Split(':')[1];
        if (ejs > 1)
            valores[1] = quest[1].Split(':')[1];
        if (ejs > 2)
            valores[2] = quest[2].Split(':')[1];

        int descartar = 0;
        string[] no_orden = new string[3];
        no_orden[0] = string.Empty;
        no_orden[1] = string.Empty;
        no_orden[2] = string.Empty;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";

        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;

        while (stack.Count > 0)
        {
            string dir = stack.Pop();

            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    // Values are computed only for used axes, with the same keys as the tables.
                    // Size comes out as a label such as "1kiloByte", so a Size value in s must
                    // carry that digit prefix here.
                    for (int j = 0; j < ejs; j++)
                    {
                        if (ejes[j] == "Name") no_orden[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") no_orden[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") no_orden[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") no_orden[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") no_orden[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                no_orden[j] = "0Byte";
                            else if (f.Length < kbite)
                                no_orden[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                no_orden[j] = "2megaByte";
                            else if (f.Length < gbite)
                                no_orden[j] = "3gigaByte";
                            else
                                no_orden[j] = "4teraByte";
                        }
                    }

                    // A file matches only if every used axis value is exactly equal, case
                    // included. With no used axes, every file matches.
                    descartar = 0;
                    for (int j = 0; j < ejs; j++)
                    {
                        if (no_orden[j] != valores[j])
                            descartar = -1;
                    }

                    if (descartar == 0)
                    {
                        // Only the bare name is kept, so files with the same name in different
                        // folders appear more than once.
                        files.Add(f.Name);
                    }

                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }

        return 0;
    }

    /// <summary>
    /// Same matching as GetFileList, and also returns the folder of each match in dirs when there
    /// are few enough matches.
    /// </summary>
    public static int GetFileList2(string b, string[] ejes, string s, out List<string> files, out List<string> dirs)
    {
        string[] quest = s.Substring(2).Split('%');
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] != string.Empty)
                ejs++;
        }

        files = new List<string>();
        dirs = new List<string>();
        string[] valores = new string[3];

        valores[0] = quest[0].Split(':')[1];
        if (ejs > 1)
            valores[1] = quest[1].Split(':')[1];
        if (ejs > 2)
            valores[2] = quest[2].Split(':')[1];

        int descartar = 0;
        string[] no_orden = new string[3];
        no_orden[0] = string.Empty;
        no_orden[1] = string.Empty;
        no_orden[2] = string.Empty;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";

        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;

        while (stack.Count > 0)
        {
            string dir = stack.Pop();

            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (int j = 0; j < ejs; j++)
                    {
                        if (ejes[j] == "Name") no_orden[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") no_orden[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") no_orden[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") no_orden[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") no_orden[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                no_orden[j] = "0Byte";
                            else if (f.Length < kbite)
                                no_orden[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                no_orden[j] = "2megaByte";
                            else if (f.Length < gbite)
                                no_orden[j] = "3gigaByte";
                            else
                                no_orden[j] = "4teraByte";
                        }
                    }

                    descartar = 0;
                    for (int j = 0; j < ejs; j++)
                    {
                        if (no_orden[j] != valores[j])
                            descartar = -1;
                    }

                    if (descartar == 0)
                    {
                        files.Add(f.Name);
                        // Count is taken after the add, so folders are kept for the first
                        // CantidadRutas matches (100).
                        if (files.Count <= CantidadRutas)
                            dirs.Add(f.Directory.ToString());
                    }

                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }

        // After the walk, dirs is either one folder per entry of files, in the same order, or
        // empty when more than CantidadRutas (100) files matched. For example, 101 matches clear
        // the 100 folders collected.
        if (files.Count > CantidadRutas)
            dirs.Clear();

        return 0;
    }

    /// <summary>
    /// Same matching as GetFileList, but each entry carries its folder and the finished list is
    /// sorted.
    /// </summary>
    public static int GetFileList3(string b, string[] ejes, string s, out List<string> files)
    {
        string[] quest = s.Substring(2).Split('%');
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] != string.Empty)
                ejs++;
        }

        files = new List<string>();
        string[] valores = new string[3];

        valores[0] = quest[0].Split(':')[1];
        if (ejs > 1)
            valores[1] = quest[1].Split(':')[1];
        if (ejs > 2)
            valores[2] = quest[2].Split(':')[1];

        // A Size value may be given without its digit prefix: "kiloByte" becomes "1kiloByte" to
        // match the labels computed below, and any other text is kept. The check reads quest at
        // the Size axis's own index, so it relies on the parts being in axis order.
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] == "Size")
            {
                if (quest[i].Split(':')[1] == "Byte") valores[i] = "0Byte";
                if (quest[i].Split(':')[1] == "kiloByte") valores[i] = "1kiloByte";
                if (quest[i].Split(':')[1] == "megaByte") valores[i] = "2megaByte";
                if (quest[i].Split(':')[1] == "gigaByte") valores[i] = "3gigaByte";
                if (quest[i].Split(':')[1] == "teraByte") valores[i] = "4teraByte";
            }
        }

        int descartar = 0;
        string[] no_orden = new string[3];
        no_orden[0] = string.Empty;
        no_orden[1] = string.Empty;
        no_orden[2] = string.Empty;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";

        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;


        while (stack.Count > 0)
        {
            string dir = stack.Pop();

            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (int j = 0; j < ejs; j++)
                    {
                        if (ejes[j] == "Name") no_orden[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") no_orden[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") no_orden[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") no_orden[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") no_orden[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                no_orden[j] = "0Byte";
                            else if (f.Length < kbite)
                                no_orden[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                no_orden[j] = "2megaByte";
                            else if (f.Length < gbite)
                                no_orden[j] = "3gigaByte";
                            else
                                no_orden[j] = "4teraByte";
                        }
                    }

                    descartar = 0;
                    for (int j = 0; j < ejs; j++)
                    {
                        if (no_orden[j] != valores[j])
                            descartar = -1;
                    }

                    if (descartar == 0)
                    {
                        // Entries are "name;:;folder" for the first CantidadRutas (100) matches
                        // found and "name;:; " after that. ";:;" always sits between the name and
                        // the folder part.
                        if (files.Count < CantidadRutas)
                            files.Add(f.Name+";:;"+f.Directory.ToString());
                        else
                            files.Add(f.Name + ";:; ");
                    }

                }
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }
        // Sorting happens after the walk, so the entries with folders are the first 100 found in
        // traversal order, not the first 100 alphabetically. Names lead each entry, so the order
        // is by name under the current culture's comparison used by CompareTo.
        files.Sort(
            delegate(string s1, string s2)
            {
                return s1.CompareTo(s2);
            }
        );
        return 0;
    }

    /// <summary>
    /// Finds the folder of a file with the given name among the files that match query s. Always
    /// returns 0.
    /// </summary>
    public static int SearchForFile(string b, string[] ejes, string s, string name, out string archivo_address)
    {
        string[] quest = s.Substring(2).Split('%');
        int ejs = 0;
        for (int i = 0; i < 3; i++)
        {
            if (ejes[i] != string.Empty)
                ejs++;
        }

        string[] valores = new string[3];

        valores[0] = quest[0].Split(':')[1];
        if (ejs > 1)
            valores[1] = quest[1].Split(':')[1];
        if (ejs > 2)
            valores[2] = quest[2].Split(':')[1];

        int descartar = 0;
        string[] no_orden = new string[3];
        no_orden[0] = string.Empty;
        no_orden[1] = string.Empty;
        no_orden[2] = string.Empty;
        string[] enFalso = new string[9];
        enFalso[0] = "C:*Windows"; //C:\Windows
        enFalso[1] = "C:*Users";  // C:\Users
        enFalso[2] = "C:*$Recycle.Bin"; // C:\$Recycle.Bin
        enFalso[3] = "C:*Program Files"; // C:\Program Files
        enFalso[4] = "C:*Program Files (x86)"; // C:\Program Files (x86)
        enFalso[5] = "C:*Recovery";  //C:\Recovery
        enFalso[6] = "C:*System Volume Information";  //C:\System Volume Information
        enFalso[7] = "C:*MSOCache"; //C:\MSOCache
        enFalso[8] = "C:*Documents and Settings";

        Stack<string> stack = new Stack<string>();
        stack.Push(b);
        int saltar = 0;
        // Starts empty and stays empty if no file both matches the query and has the name.
        archivo_address = string.Empty;
        while (stack.Count > 0)
        {
            string dir = stack.Pop();

            try
            {
                foreach (string file in Directory.GetFiles(dir, "*.*"))
                {
                    FileInfo f = new FileInfo(file);
                    for (int j = 0; j < ejs; j++)
                    {
                        if (ejes[j] == "Name") no_orden[j] = f.Name.Substring(0, 1).ToLower();
                        if (ejes[j] == "Extension") no_orden[j] = f.Extension.ToLower();
                        if (ejes[j] == "Year Creation") no_orden[j] = f.CreationTime.Year.ToString();
                        if (ejes[j] == "Year Modification") no_orden[j] = f.LastWriteTime.Year.ToString();
                        if (ejes[j] == "Year Saved") no_orden[j] = f.LastAccessTime.Year.ToString();
                        if (ejes[j] == "Size")
                        {
                            if (f.Length < bite)
                                no_orden[j] = "0Byte";
                            else if (f.Length < kbite)
                                no_orden[j] = "1kiloByte";
                            else if (f.Length < mbite)
                                no_orden[j] = "2megaByte";
                            else if (f.Length < gbite)
                                no_orden[j] = "3gigaByte";
                            else
                                no_orden[j] = "4teraByte";
                        }
                    }

                    descartar = 0;
                    for (int j = 0; j < ejs; j++)
                    {
                        if (no_orden[j] != valores[j])
                            descartar = -1;
                    }

                    // The name comparison is exact and case-sensitive. The walk does not stop on a
                    // hit, so with several matches the folder of the last one visited is kept.
                    if (descartar == 0 && f.Name == name)
                    {
                        archivo_address = f.Directory.ToString();
                    }

                }
                // Subfolders are pushed only after a folder's files are checked, so a folder's own
                // files are always tested before any of its subfolders.
                foreach (string dn in Directory.GetDirectories(dir))
                {
                    saltar = -1;
                    for (int j = 0; j < enFalso.Length; j++)
                    {
                        if (saltar < 0)
                        {
                            string aux = dn.Replace('\x5c', '*');
                            if (enFalso[j] == aux)
                                saltar = 0;
                        }
                    }
                    if (saltar < 0)
                        stack.Push(dn);
                }
            }
            catch { }
        }

        return 0;
    }

}
