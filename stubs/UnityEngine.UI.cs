// Stand-in for the Unity engine: UI components and events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEventBase {
		internal List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() { calls.Clear(); }
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
		/// <summary>
		/// SetNativeSize does nothing here, while Unity resizes the image to its sprite's pixel
		/// size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable {
		bool state;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn {
			get { return state; }
			set { if (state == value) return; state = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return current; }
			// Values are clamped to 0..1, which is Unity's default range; this stub has no
			// minValue, maxValue or wholeNumbers.
			set { value = Mathf.Clamp01(value); if (current == value) return; current = value; onValueChanged.Invoke(value); }
		}
	}

	// The engine's layout pass puts the active children in a row or a column, spacing apart.
	public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour {
		public float spacing;
		internal abstract bool vertical { get; }
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool vertical { get { return false; } } }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool vertical { get { return true; } } }
}
