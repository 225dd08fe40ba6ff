// Stand-in for Unity's engine: UnityEngine.UI (Graphic, Text, Image, Selectable, Button, Toggle, InputField, layout components).
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// Keyboard focus; nothing here takes keys but the console's `type`.
		public virtual void Select() { }

		// True when a tap on it would be taken: active, enabled and interactable.
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A tap on the button (the console's `click`); ignored when it cannot be pressed.
		public void Press()
		{
			if (IsInteractable())
				onClick.Invoke();
		}

		protected internal override void OnCloned() { onClick = new ButtonClickedEvent(); }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_isOn;

		// Fires onValueChanged only on a change.
		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value)
					return;
				m_isOn = value;
				onValueChanged.Invoke(value);
			}
		}

		// A tap on the toggle (the console's `click`).
		public void Press()
		{
			if (IsInteractable())
				isOn = !isOn;
		}

		protected internal override void OnCloned() { onValueChanged = new ToggleEvent(); }
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public ContentType contentType;
		public SubmitEvent onEndEdit = new SubmitEvent();

		// Ends the edit: onEndEdit gets the text.
		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (IsInteractable())
				onEndEdit.Invoke(text);
		}

		// The console's `type`: replaces the text with the typed characters the content type accepts, then submits.
		public void TypeAndSubmit(string typed)
		{
			if (!IsInteractable())
				return;
			StringBuilder sb = new StringBuilder();
			foreach (char c in typed)
				if (Accepts(sb.ToString(), c))
					sb.Append(c);
			text = sb.ToString();
			OnSubmit(new BaseEventData(EventSystem.current));
		}

		bool Accepts(string s, char c)
		{
			switch (contentType)
			{
				case ContentType.IntegerNumber:
					return char.IsDigit(c) && c < 128 || c == '-' && s.Length == 0;
				case ContentType.DecimalNumber:
					return char.IsDigit(c) && c < 128 || c == '-' && s.Length == 0 || c == '.' && !s.Contains(".");
				case ContentType.Pin:
					return char.IsDigit(c) && c < 128;
				case ContentType.Alphanumeric:
					return char.IsLetterOrDigit(c) && c < 128;
				default:
					return true;
			}
		}

		// What the field shows: a password as asterisks.
		public string shownText { get { return contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', text.Length) : text; } }

		protected internal override void OnCloned() { onEndEdit = new SubmitEvent(); }
	}

	public class LayoutElement : MonoBehaviour
	{
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
	}
}
