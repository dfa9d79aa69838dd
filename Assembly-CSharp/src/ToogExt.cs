using System;

using UnityEngine;

public class Toog {
    public bool toogle;
    public string id = string.Empty;
    /// <summary>
    /// The one-argument constructor starts the flag as true.
    /// </summary>
    public Toog( string _id ) {
    	id = _id;
    	toogle = true;
    }
    public Toog( string _id, bool t ) {
    	id = _id;
    	toogle = t;
    }
    /// <summary>
    /// Flips the flag; two calls restore the starting value.
    /// </summary>
    public void Toogle() {
    	toogle = !toogle;
    }
}

public class Ext : IComparable {
    public string nombre;
    public int count;
    public Ext( string n ) {
    	nombre = n;
    	count = 1;
    }
    /// <summary>
    /// Orders by nombre alone, using culture-sensitive string comparison, and ignores count.
    /// </summary>
    int IComparable.CompareTo( object obj ) {
    	Ext a = obj as Ext;
    	return nombre.CompareTo( a.nombre );
    }
}
