using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes as a player would, one action a line.
public static class G
{
	// A fresh run: the engine, the servers and the purchaser that outlives scenes; the lobby is
	// loaded unless the test sets something first.
	public static void Start(bool load = true)
	{
		Purchaser.instance = null;
		foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		if (load)
		{
			Session.Start();
			return;
		}
		EngineHost.Reset();
		Scenes.Register();
	}

	// A fresh run to the lobby with a nickname chosen.
	public static void Lobby()
	{
		Start();
		Do("wait 0.2", "type NicknameField Me", "click NicknameOk");
	}

	public static string Do(params string[] lines)
	{
		string shown = null;
		foreach (string line in lines) shown = Session.Do(line);
		return shown;
	}

	public static GameObject Find(string path) { return Session.Find(path); }

	public static string Text(string path)
	{
		GameObject g = Find(path);
		return g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
	}

	// Buys a product through the picker's buy button, the store answering paid.
	public static void Buy(string product, string slotButton, string buyButton)
	{
		StoreStandIn.MarkPaid(product);
		Do("click " + slotButton, "click " + buyButton);
	}

	// From the lobby into a new room's match with the character and weapon bought first.
	public static void Match(string character = null, int slot = 1, string weapon = null, int wslot = 1)
	{
		Lobby();
		if (character != null) Buy(character, "Character" + slot, "CharacterBuy");
		if (weapon != null) Buy(weapon, "Weapon" + wslot, "WeaponBuy");
		Do("click PlayButton", "click CreateButton", "wait 0.3");
	}

	public static GameObject Me() { return Session.LocalPlayer(); }

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	// A remote player joins and its state puts it at a place.
	public static GameObject Remote(string name, int character, int weapon, float x, float z)
	{
		Do("join " + name + " " + character + " " + weapon + " " + x + " " + z, "state " + name + " " + x + " 1 " + z + " 100", "wait 1");
		return PhotonHost.ViewOf(PhotonHost.Find(name)).gameObject;
	}

	// Stands the local player at a place, looking along +z.
	public static GameObject Stand(float x, float z)
	{
		GameObject me = Me();
		me.transform.position = new Vector3(x, 1f, z);
		me.transform.rotation = Quaternion.identity;
		return me;
	}

	// Turns the local player so that its camera looks at a point.
	public static void Aim(Vector3 at)
	{
		Transform cam = Me().GetComponent<PlayerNetworkMover>().fpc.transform;
		Me().transform.rotation = Quaternion.LookRotation(at - cam.position, Vector3.up);
	}

	public static float Health(GameObject player) { return Field<float>(player.GetComponent<PlayerNetworkMover>(), "health"); }

	public static float Alpha(string path) { return Find(path).GetComponent<Graphic>().canvasRenderer.GetAlpha(); }

	public static void Fire() { Do("press FireButton", "release FireButton", "wait 0.1"); }

	public static void NoErrors() { Assert.Empty(EngineHost.errors); }
}
