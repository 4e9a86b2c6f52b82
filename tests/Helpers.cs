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

	// A remote player joins at a place in front of the local player's spawn.
	public static GameObject Remote(string name, int character, int weapon, float x, float z)
	{
		Do("join " + name + " " + character + " " + weapon + " " + x + " " + z, "wait 0.1");
		return PhotonHost.ViewOf(PhotonHost.Find(name)).gameObject;
	}

	public static void NoErrors() { Assert.Empty(EngineHost.errors); }
}
