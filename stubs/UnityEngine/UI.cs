// Stand-in for the Unity engine's UI: UnityEngine.UI (Text, Image, Button), CanvasGroup,
// UnityEngine.Events and the UnityEngine.EventSystems namespace. Nothing is drawn; the host
// presses buttons by name through Button.Press.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();

		/// <summary>Interactable itself and inside no group that blocks interaction.</summary>
		public bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.gameObject.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}

		/// <summary>A click: runs onClick when the button is active and interactable.</summary>
		public bool Press()
		{
			if (!isActiveAndEnabled || !IsInteractable()) return false;
			onClick.Invoke();
			return true;
		}
	}
}
