// Stand-in for the engine's UI system: UnityEngine.EventSystems (UIBehaviour, IPointerDownHandler, PointerEventData) and the UnityEngine.UI controls (Text, Image, Slider, InputField, Toggle, Dropdown).
using System.Collections.Generic;

namespace UnityEngine.EventSystems {

	// Base of the UI components; the object's transform becomes a RectTransform when one is added.
	public class UIBehaviour : MonoBehaviour {
	}

	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}
}

namespace UnityEngine.UI {
	using UnityEngine.EventSystems;

	// Something drawn on the canvas.
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public Material material;

		public RectTransform rectTransform {
			get { return (RectTransform)transform; }
		}
	}

	public class Text : Graphic {
		public string text = string.Empty;
		public Font font;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	// A control the user works.
	public class Selectable : UIBehaviour {
		public bool interactable = true;
	}

	// value stays within minValue..maxValue (0..1 at first), also when a bound changes.
	public class Slider : Selectable {
		float m_minValue = 0f;
		float m_maxValue = 1f;
		float m_value = 0f;

		public float minValue {
			get { return m_minValue; }
			set {
				m_minValue = value;
				m_value = Clamp(m_value);
			}
		}

		public float maxValue {
			get { return m_maxValue; }
			set {
				m_maxValue = value;
				m_value = Clamp(m_value);
			}
		}

		public float value {
			get { return m_value; }
			set { m_value = Clamp(value); }
		}

		float Clamp(float v) {
			return Mathf.Clamp(v, m_minValue, m_maxValue);
		}
	}

	// isFocused is true only while the user types in the field, which never happens here.
	public class InputField : Selectable {
		public string text = string.Empty;

		public bool isFocused {
			get { return false; }
		}
	}

	public class Toggle : Selectable {
		public bool isOn;
	}

	// value stays an index into options whenever there are any.
	public class Dropdown : Selectable {
		public class OptionData {
			public string text;

			public OptionData() {
			}

			public OptionData(string text) {
				this.text = text;
			}
		}

		List<OptionData> m_options = new List<OptionData>();
		int m_value;

		public List<OptionData> options {
			get { return m_options; }
			set {
				m_options = value ?? new List<OptionData>();
				m_value = Clamp(m_value);
			}
		}

		public int value {
			get { return Clamp(m_value); }
			set { m_value = Clamp(value); }
		}

		public void ClearOptions() {
			m_options.Clear();
		}

		public void AddOptions(List<string> options) {
			foreach (string option in options) {
				m_options.Add(new OptionData(option));
			}
			m_value = Clamp(m_value);
		}

		int Clamp(int v) {
			if (m_options.Count == 0) {
				return v;
			}
			return Mathf.Clamp(v, 0, m_options.Count - 1);
		}
	}
}
