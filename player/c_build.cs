// The host's stand-in for the editor: small helpers that make scene objects and prefabs.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class c_build {

	public static GameObject f_obj(string st_name, Transform tr_parent = null, float x = 0, float y = 0, float z = 0){
		GameObject g = new GameObject(st_name);
		// Attaching comes first, so x, y and z become localPosition measured from the parent; with
		// no parent they are world coordinates.
		if(tr_parent != null) g.transform.f_attach(tr_parent);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static Text f_text(string st_name, Transform tr_parent, string st_text){
		Text te = f_obj(st_name, tr_parent).AddComponent<Text>();
		te.text = st_text;
		return te;
	}

	// A button with onClick wired; a label becomes a child Text.
	public static GameObject f_button(string st_name, Transform tr_parent, Action a_click, string st_label = null){
		GameObject g = f_obj(st_name, tr_parent);
		g.AddComponent<Button>().onClick.AddListener(a_click);
		if(st_label != null) f_text("Text", g.transform, st_label);
		return g;
	}

	public static MeshRenderer f_renderer(GameObject g, int in_n){
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.materials = new Material[in_n];
		// Each of the in_n slots gets its own new Material, so two renderers made here never share
		// one; with in_n of 0 the array stays empty.
		for(int i = 0; i < in_n; i++) r.materials[i] = new Material();
		return r;
	}

	public static void f_collider(GameObject g, float fl_radius){
		g.AddComponent<Collider>().radius = fl_radius;
	}

	public static GameObject f_camera(float x, float y, float z, float fl_pitch){
		GameObject g = f_obj("Main Camera", null, x, y, z);
		// Camera.main looks for an active object with this tag and an enabled Camera. Only the
		// pitch is set here, so yaw and roll start at 0.
		g.tag = "MainCamera";
		g.transform.localEulerAngles = new Vector3(fl_pitch, 0, 0);
		g.AddComponent<Camera>();
		return g;
	}

	public static void f_asset(string st_path, UnityEngine.Object o){
		// Scene code reads these paths back with Resources.Load, e.g. texture/ui/x as a Sprite.
		Engine.f_add_asset(st_path, o);
	}
}
