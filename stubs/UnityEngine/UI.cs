// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A drawn UI element: its colour, stored.</summary>
	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;

		public void SetAllDirty()
		{
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	/// <summary>A label: the text it shows.</summary>
	public class Text : MaskableGraphic
	{
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	/// <summary>An image: sprite and fill amount, stored.</summary>
	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}

		public void SetNativeSize()
		{
		}

		// The absent scene's images show some sprite.
		internal override void OnBlank()
		{
			if (sprite == null)
			{
				sprite = new Sprite();
				sprite.name = name;
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	/// <summary>A button: onClick's listeners run when it is clicked (by the start or a test).</summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return clicked; }
		}

		// Listeners added at run time are not copied by Instantiate, as in Unity.
		internal override void AfterClone(Component original)
		{
			clicked = new ButtonClickedEvent();
		}
	}

	/// <summary>A text entry: the text typed.</summary>
	public class InputField : Selectable
	{
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	public class Slider : Selectable
	{
		public float value { get; set; }
	}

	/// <summary>A scroll view: content and position, stored.</summary>
	public class ScrollRect : UIBehaviour
	{
		RectTransform contentRect;

		/// <summary>The scrolled content; a blank child when the absent scene held it.</summary>
		public RectTransform content
		{
			get
			{
				if (contentRect == null)
				{
					GameObject c = new GameObject("Content");
					c.transform.SetParent(transform, false);
					contentRect = (RectTransform)c.transform;
				}
				return contentRect;
			}
		}

		public float verticalNormalizedPosition { get; set; }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		public void StopMovement()
		{
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; }
		public Vector2 spacing { get; set; }
	}
}
