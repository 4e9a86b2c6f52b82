// Stand-in for the engine's UI (UnityEngine.UI, .Events, .EventSystems): controls hold their values
// and call their listeners; the host's input reaches them as pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent : ICloneable
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
		public object Clone() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.listeners = new List<UnityAction>(listeners); return e; }
	}

	public class UnityEvent<T0> : ICloneable
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
		public object Clone() { UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone(); e.listeners = new List<UnityAction<T0>>(listeners); return e; }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class CanvasRenderer
	{
		float alpha = 1f;
		public float GetAlpha() { return alpha; }
		public void SetAlpha(float a) { alpha = a; }
	}

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		[NonSerialized] CanvasRenderer renderer = new CanvasRenderer();
		public CanvasRenderer canvasRenderer { get { return renderer; } }

		// Moves the alpha to the target over the duration, in scaled time unless told otherwise.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			EngineHost.Fade(renderer, alpha, duration, ignoreTimeScale);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		[SerializeField] float m_Value;

		// Clamped to the range; a change calls the listeners.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] int m_Value;

		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (value == m_IsOn) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public string path { get { return name; } }
	}

	public static class SceneManager
	{
		// Loads at the end of the frame, as the engine does on the next one.
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is dropped, so Additive is not told apart from Single. In Unity, Additive keeps
		/// the scenes already loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.pendingScene = sceneName; }
		/// <summary>
		/// The index is ignored and the current scene is always returned. Unity gives the loaded
		/// scene at that index.
		/// </summary>
		public static Scene GetSceneAt(int index) { return new Scene { name = EngineHost.sceneName }; }
	}
}
