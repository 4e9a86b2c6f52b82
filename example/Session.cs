// The player's actions, one a line, played on the scenes as the device and the UI would deliver
// them; and the other players' actions that the game server's stand-in offers. Each action is
// followed by one frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Each action goes through Do. All actions except wait end with one frame step.
/// </summary>
public static class Session
{
	/// <summary>
	/// 1/30 s, about 0.033. A drag action steps two frames, one before the release and one after.
	/// </summary>
	public const float frame = 1f / 30f;

	// The device, optional: a screen as WIDTHxHEIGHT and a platform (IPhonePlayer, Android, ...).
	public static void Start(params string[] device)
	{
		EngineHost.Reset();
		foreach (string d in device)
		{
			string[] size = d.Split('x');
			// A word counts as a screen only if it splits on 'x' into two parts and starts with a
			// digit. For example, 1080x1920 sets the screen, while IPhonePlayer is parsed as a
			// RuntimePlatform name, and an unknown name throws from Enum.Parse.
			if (size.Length == 2 && char.IsDigit(d[0])) EngineHost.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
			else EngineHost.SetPlatform((RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), d));
		}
		// Register has to come first, because it records the lobby builder that LoadScene runs.
		Scenes.Register();
		EngineHost.LoadScene("lobby");
	}

	// An active object by name; "A/B" and "A/2" go down to a named or numbered child.
	public static GameObject Find(string path)
	{
		// The first part is searched with GameObject.Find, which only sees active objects. A part
		// made of digits always counts as a child index: A/0 is the first child, and an index past
		// childCount gives null. The result is null if any step fails or the object is inactive in
		// the hierarchy.
		string[] parts = path.Split('/');
		Transform t = GameObject.Find(parts[0])?.transform;
		for (int i = 1; i < parts.Length && t != null; i++)
			t = int.TryParse(parts[i], out int k) ? (k < t.childCount ? t.GetChild(k) : null) : t.Find(parts[i]);
		return t == null || !t.gameObject.activeInHierarchy ? null : t.gameObject;
	}

	public static GameObject LocalPlayer()
	{
		return GameObject.FindGameObjectsWithTag("Player").FirstOrDefault(p => p.GetComponent<PhotonView>().isMine);
	}

	static PhotonView View(string name)
	{
		// me means the local player. Otherwise the name is tried as a player name first, then as
		// an object path.
		if (name == "me") return LocalPlayer().GetComponent<PhotonView>();
		PhotonPlayer p = PhotonHost.Find(name);
		return p != null ? PhotonHost.ViewOf(p) : Find(name).GetComponent<PhotonView>();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// int is tried before float, so 3 stays an int, 1.5 becomes a float, true and false become
	/// bools, and anything else stays a string.
	/// </summary>
	static object Arg(string s)
	{
		if (int.TryParse(s, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (s == "true" || s == "false") return s == "true";
		return s;
	}

	// Plays one line and returns what it shows, if anything.
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return null;
		// The words after the target are joined with single spaces, so runs of spaces in typed
		// text collapse to one.
		string rest = string.Join(" ", w.Skip(2));
		// wait has a number in the second word, not a name, so no lookup is done for it.
		GameObject target = w.Length > 1 && w[0] != "wait" ? Find(w[1]) : null;
		PointerEventData pointer = new PointerEventData();
		string shown = null;
		switch (w[0])
		{
			case "click":
				Button button = target.GetComponent<Button>();
				if (button != null) button.onClick.Invoke();
				foreach (IPointerClickHandler h in target.transform.GetComponentsInChildren<IPointerClickHandler>()) h.OnPointerClick(pointer);
				break;
			case "type": target.GetComponent<InputField>().text = rest; break;
			case "slide": target.GetComponent<Slider>().value = F(w[2]); break;
			case "pick": target.GetComponent<Dropdown>().value = int.Parse(w[2]); break;
			case "toggle": target.GetComponent<Toggle>().isOn = w[2] == "on"; break;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "press": target.GetComponent<ButtonHandler>().OnPointerDown(pointer); break;
			case "release": target.GetComponent<ButtonHandler>().OnPointerUp(pointer); break;
			case "stick":
				CrossPlatformInputManager.SetAxis("Horizontal", F(w[1]));
				CrossPlatformInputManager.SetAxis("Vertical", F(w[2]));
				break;
			case "drag":
				TouchPad pad = GameObject.Find("TouchPad").GetComponent<TouchPad>();
				pad.OnDrag(new PointerEventData { delta = new Vector2(F(w[1]), F(w[2])) });
				EngineHost.Step(frame);
				pad.OnPointerUp(pointer);
				break;
			case "walk": EngineHost.Send(LocalPlayer(), "OnTriggerEnter", target.GetComponent<Collider>()); break;
			case "keyboard": EngineHost.TypeOnKeyboard(string.Join(" ", w.Skip(1))); break;
			case "pause": EngineHost.Pause(true); break;
			case "resume": EngineHost.Pause(false); break;
			// Returns before the final Step, so wait runs exactly the given seconds with no extra
			// frame.
			case "wait": EngineHost.Run(F(w[1]), frame); return null;
			case "show":
				string text = target?.GetComponent<Text>()?.text ?? target?.GetComponent<InputField>()?.text ?? target?.GetComponent<TextMesh>()?.text;
				shown = w[1] + ": " + (target == null ? "not shown" : "shown") + (text != null ? " '" + text + "'" : "");
				break;
			case "room":
				// A password of - stands for the empty password.
				PhotonHost.ListRoom(w[1], int.Parse(w[2]), new Hashtable { { "map", int.Parse(w[3]) }, { "private", w[4] == "private" }, { "password", w[5] == "-" ? "" : w[5] }, { "kill", int.Parse(w[6]) } }, int.Parse(w[7]));
				break;
			case "join":
				PhotonPlayer remote = PhotonHost.Join(w[1], int.Parse(w[2]), int.Parse(w[3]));
				// The remote player's prefab is spawned at height 1 at the given x and z.
				PhotonHost.Spawn(remote, "FPSPlayer4", new Vector3(F(w[4]), 1f, F(w[5])), Quaternion.identity);
				break;
			case "rpc": PhotonHost.Rpc(View(w[1]), w[2], w.Skip(3).Select(Arg).ToArray()); break;
			case "state": PhotonHost.State(View(w[1]), new Vector3(F(w[2]), F(w[3]), F(w[4])), Quaternion.identity, Quaternion.identity, F(w[5]), 0f, false); break;
			case "leave": PhotonHost.Leave(PhotonHost.Find(w[1])); break;
			case "network": PhotonHost.SetNetwork(w[1] == "up"); break;
			default: return "unknown action: " + w[0];
		}
		// One frame runs after each action, so its effects are visible before the next line.
		EngineHost.Step(frame);
		return shown;
	}
}
