// Stand-in for the Unity engine's UI module (UnityEngine.UI) and its events (UnityEngine.Events),
// with only the members the scripts in src/ call. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) {
			listeners.Add(call);
		}
		public void Invoke() {
			foreach (Action call in listeners.ToArray()) call();
		}
	}

	public class UnityEvent<T0> {
		readonly List<Action<T0>> listeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call) {
			listeners.Add(call);
		}
		public void RemoveListener(Action<T0> call) {
			listeners.Remove(call);
		}
		public void Invoke(T0 arg0) {
			foreach (Action<T0> call in listeners.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.UI {

	// A drag is the host's: it moves the content and invokes onValueChanged.
	public class ScrollRect : Behaviour {
		public RectTransform content;
		public float elasticity = 0.1f;
		public Vector2 velocity;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

		// 0 shows the content's bottom and 1 its top, over the ScrollRect's own height. Setting it
		// moves the content and sends no event.
		public float verticalNormalizedPosition {
			get { return -content.localPosition.y / HiddenHeight; }
			set { content.localPosition = new Vector3(content.localPosition.x, -value * HiddenHeight, content.localPosition.z); }
		}
		float HiddenHeight {
			get { return content.rect.height - GetComponent<RectTransform>().rect.height; }
		}
	}

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Mask : Behaviour {
	}

	public class GridLayoutGroup : Behaviour {
		public Vector2 cellSize;
	}
}
