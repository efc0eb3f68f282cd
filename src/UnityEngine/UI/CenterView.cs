using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Carousel of the CenterViewItem children of content; GotoPage moves content so that the chosen
	/// item stands at the centre.
	/// </summary>
	[AddComponentMenu("UI/Center View", 1350)]
	public class CenterView : MonoBehaviour
	{
		public RectTransform content;
		public bool clickToCenter = true;
		public float tweenTime = 0.3f;
		public UnityEvent onSelect = new UnityEvent();

		private readonly List<CenterViewItem> _items = new List<CenterViewItem>();
		private int _current;

		public GameObject CenterItem
		{
			get { return _items[_current].gameObject; }
		}

		private void Awake()
		{
			// index counts only CenterViewItem children, in sibling order; other children are
			// skipped.
			foreach (Transform child in content)
			{
				var item = child.GetComponent<CenterViewItem>();
				if (item != null)
				{
					item.index = _items.Count;
					item.clickToCenter = clickToCenter;
					_items.Add(item);
				}
			}
			// Throws when content holds no CenterViewItem.
			GotoPage(0, false);
		}

		public void GotoPage(int index, bool animate)
		{
			_current = index;
			// Negated so the item lands on the origin of content's parent, as long as content is
			// unscaled and unrotated.
			Vector3 target = -_items[index].transform.localPosition;
			if (animate)
			{
				DOTween.To(() => content.localPosition, x => content.localPosition = x, target, tweenTime);
			}
			else
			{
				content.localPosition = target;
			}
		}
	}
}
