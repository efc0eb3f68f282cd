using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Shows one page of content's children at a time; PrevPage and NextPage stop at the ends.
	/// </summary>
	[AddComponentMenu("UI/Page View", 1352)]
	public class PageView : MonoBehaviour
	{
		public RectTransform content;
		public UnityEvent onPageChange = new UnityEvent();

		private int _page;

		private void Awake()
		{
			ShowPage(0);
		}

		public bool HasPrevPage()
		{
			return _page > 0;
		}

		public bool HasNextPage()
		{
			return _page < content.childCount - 1;
		}

		public void PrevPage()
		{
			if (HasPrevPage())
			{
				ShowPage(_page - 1);
				onPageChange.Invoke();
			}
		}

		public void NextPage()
		{
			if (HasNextPage())
			{
				ShowPage(_page + 1);
				onPageChange.Invoke();
			}
		}

		private void ShowPage(int page)
		{
			_page = page;
			for (int i = 0; i < content.childCount; i++)
			{
				content.GetChild(i).gameObject.SetActive(i == page);
			}
		}
	}
}
