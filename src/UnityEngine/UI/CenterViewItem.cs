/*
 * Restores a centered-list item's opened state from PlayerPrefs and turns clicks into scrolling or
 * selection on the parent CenterView. Items sort by index. Opening hides the cost display.
 */
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Center View Item", 1351)]
	[RequireComponent(typeof(RectTransform))]
	public class CenterViewItem : MonoBehaviour, IPointerClickHandler, IComparable
	{
		protected internal int index;
		public int cost = 0;
		public bool open = false;
		public GameObject CostGO;

		[HideInInspector]
		public bool clickToCenter = false;

		private void Awake()
		{
			// Only the presence of a key named after this GameObject is checked. Its stored value
			// is not read.
			if (PlayerPrefs.HasKey(name))
			{
				Open();
			}
		}

		public void Open()
		{
			CostGO.SetActive(false);
			open = true;
		}

		#region IPointerClickHandler implementation

		/// <summary>
		/// Raises the pointer click event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerClick(PointerEventData eventData)
		{
			// Taps while more than one finger is down are ignored, so multi-touch gestures don't
			// select.
			if (Input.touchCount > 1)
			{
				return;
			}
			var recipient = GetComponentInParent<CenterView>();
			if (clickToCenter)
			{
				// With clickToCenter, clicking another item scrolls to its page, and clicking the
				// centered item fires onSelect.
				if (recipient.CenterItem.GetComponent<CenterViewItem>().index != index)
				{
					recipient.GotoPage(index, true);
				}
				else
				{
					recipient.onSelect.Invoke();
				}
			}
			else
			{
				// Without clickToCenter, only the item already at the center responds to clicks.
				if (recipient.CenterItem.GetComponent<CenterViewItem>().index == index)
				{
					recipient.onSelect.Invoke();
				}
			}
		}

		#endregion

		public int CompareTo(object other)
		{
			// Ordering is ascending by index. The argument is expected to be a CenterViewItem.
			var item = other as CenterViewItem;
			if (index > item.index)
			{
				return 1;
			}
			else if (index < item.index)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
}
