// Helpers the scene builders share: objects, widgets, wired buttons and placeholder art.
using System;
using System.Linq;
using UnityEngine;

public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		go.SetActive(active);
		return go;
	}

	public static GameObject At(this GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static UILabel Label(string name, GameObject parent, string text = "", bool active = true) =>
		Obj(name, parent, active).Add<UILabel>(l => l.text = text);

	public static UISprite Sprite(string name, GameObject parent, bool active = true) => Obj(name, parent, active).Add<UISprite>();

	public static UITexture Tex(string name, GameObject parent, bool active = true) => Obj(name, parent, active).Add<UITexture>();

	/// <summary>An NGUI button whose BBUIButtonMessage sends `function` (with the button) to `target`.</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string function,
		BBUIButtonMessage.Trigger trigger = BBUIButtonMessage.Trigger.OnClick, bool active = true, string tag = null)
	{
		GameObject b = Obj(name, parent, active, tag);
		b.Add<UISprite>();
		b.Add<UIButton>();
		b.Add<BBUIButtonMessage>(m => { m.target = target; m.functionName = function; m.trigger = trigger; });
		return b;
	}

	/// <summary>A button that finds its target by tag when it is enabled (isAutoFindTarget).</summary>
	public static GameObject AutoButton(string name, GameObject parent, string targetTag, string function,
		BBUIButtonMessage.Trigger trigger = BBUIButtonMessage.Trigger.OnClick, bool active = true, string tag = null)
	{
		GameObject b = Obj(name, parent, active, tag);
		b.Add<UISprite>();
		b.Add<UIButton>();
		b.Add<BBUIButtonMessage>(m => { m.isAutoFindTarget = true; m.GameObjectReceiverTAG = targetTag; m.FunctionToCall = function; m.trigger = trigger; });
		return b;
	}

	/// <summary>A held button: `function` on press, `function` + "_OUT" on release, to the object tagged `targetTag`.</summary>
	public static GameObject HeldButton(string name, GameObject parent, string targetTag, string function)
	{
		GameObject b = AutoButton(name, parent, targetTag, function, BBUIButtonMessage.Trigger.OnPress);
		b.Add<BBUIButtonMessage>(m =>
		{
			m.isAutoFindTarget = true;
			m.GameObjectReceiverTAG = targetTag;
			m.FunctionToCall = function + "_OUT";
			m.trigger = BBUIButtonMessage.Trigger.OnRelease;
		});
		return b;
	}

	/// <summary>The follow camera (tag MainCamera) with the hoof sounds of BBsoundController.</summary>
	public static GameObject MainCamera()
	{
		GameObject camera = Obj("MainCamera", tag: "MainCamera").At(0, 3, -16);
		camera.Add<Camera>();
		camera.Add<AudioSource>();
		camera.Add<BBsoundController>(s =>
		{
			s.ClipFermo = new AudioClip("horse_stand");
			s.ClipWalk = new AudioClip("horse_walk");
			s.ClipGallop = new AudioClip("horse_gallop");
			s.ClipJump = new AudioClip("horse_jump");
		});
		return camera;
	}

	/// <summary>Placeholder art: blank textures named prefix_0, prefix_1, ...</summary>
	public static Texture[] Textures(string prefix, int count) =>
		Enumerable.Range(0, count).Select(i => (Texture)new Texture2D(prefix + "_" + i)).ToArray();

	public static SkinnedMeshRenderer Mesh(string name, GameObject parent, Texture texture)
	{
		SkinnedMeshRenderer r = Obj(name, parent).Add<SkinnedMeshRenderer>();
		r.material.mainTexture = texture;
		return r;
	}
}
