using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Navegación 3D (ver la ayuda, 3D NAVIGATION). La cámara siempre mira a su pivote: arrastrar con el
/// botón izquierdo gira alrededor del pivote, con el derecho desplaza, y la rueda acerca o aleja.
/// </summary>
public class camera : MonoBehaviour {
	public float rotSpeed = 0.05f;
	public float panSpeed = 0.02f;
	public float zoomSpeed = 10f;
	public float minDist = 1f;
	public float warpDist = 5f;
	// Dentro de la caja de la rejilla los pasos son más cortos.
	public float insideStep = 0.25f;

	private Vector3 pivot = Vector3.zero;
	// Antes de setPos, la vista de inicio enmarca el cubo de 8 unidades de FirstGeneration.
	private Vector3 home = new Vector3(0f, 0f, 20f);
	private Stack<Vector3[]> vistas = new Stack<Vector3[]>();
	private int speed;

	void Update() {
		float dx = Input.GetAxis("Mouse X");
		float dy = Input.GetAxis("Mouse Y");
		float rueda = Input.GetAxis("Mouse ScrollWheel");
		bool girar = Input.GetMouseButton(0) && (dx != 0f || dy != 0f);
		bool desplazar = Input.GetMouseButton(1) && (dx != 0f || dy != 0f);
		Vector3 offset = transform.position - pivot;
		float r = offset.magnitude;

		if ((girar || desplazar || rueda != 0f) && r > 0f) {
			float paso = (speed == 0) ? 1f : insideStep;
			double yaw = Math.Atan2(offset.x, offset.z);
			double pitch = Math.Asin(offset.y / r);
			if (girar) {
				yaw += dx * rotSpeed * paso;
				pitch = Math.Max(-1.5, Math.Min(1.5, pitch - dy * rotSpeed * paso));
			}
			if (desplazar) {
				Vector3 derecha = new Vector3((float)-Math.Cos(yaw), 0f, (float)Math.Sin(yaw));
				Vector3 arriba = new Vector3((float)(-Math.Sin(pitch) * Math.Sin(yaw)), (float)Math.Cos(pitch), (float)(-Math.Sin(pitch) * Math.Cos(yaw)));
				pivot = pivot - (derecha * dx + arriba * dy) * (r * panSpeed * paso);
			}
			r = Math.Max(minDist, r - rueda * zoomSpeed * paso);
			transform.position = pivot + new Vector3((float)(Math.Cos(pitch) * Math.Sin(yaw)), (float)Math.Sin(pitch), (float)(Math.Cos(pitch) * Math.Cos(yaw))) * r;
		}
		transform.LookAt(pivot);
	}

	// 0 fuera de la caja de la rejilla, 1 dentro.
	public void setSpeed(int s) {
		speed = s;
	}

	// Guarda la vista actual y se acerca al punto, mirándolo.
	public void warpTo(Vector3 punto) {
		vistas.Push(new Vector3[] { transform.position, pivot });
		Vector3 offset = transform.position - punto;
		pivot = punto;
		transform.position = punto + offset * (warpDist / offset.magnitude);
		transform.LookAt(pivot);
	}

	// Vuelve a la última vista guardada.
	public void dewarp() {
		if (vistas.Count > 0) {
			Vector3[] vista = vistas.Pop();
			transform.position = vista[0];
			pivot = vista[1];
			transform.LookAt(pivot);
		}
	}

	public void setPos(Vector3 pos) {
		home = pos;
		transform.position = pos;
		transform.LookAt(pivot);
	}

	public void ResetCamera(int ejes) {
		pivot = Vector3.zero;
		vistas.Clear();
		transform.position = home;
		transform.LookAt(pivot);
	}

	public void RepaintAll() {
		transform.LookAt(pivot);
	}
}
