/*
 * One row of the notice list, bound by index to the static notice data; a click while its toggle
 * is checked asks the owning panel to show that entry.
 */
using UnityEngine;

public class PostGridItem : MonoBehaviour
{
	private PostPanel panel;
	private PostPanel.Content data;
	
	public GameObject objNew;
	public GameObject objHot;
	public UILabel lblName;
	public UIToggle check;
	int mIndex;
	
	public PostGridItem()
	{
	}

	public void SetData(int num, PostPanel _panel, bool needClick)
	{
		mIndex = num;
		data = PostPanel.data.list[num];
		panel = _panel;
		lblName.text = data.title;
		objNew.SetActive(data.bNew==1);
		objHot.SetActive(data.bHot==1);
		if (needClick)
		{
			check.value = true;
		}
	}

	public void OnClickItem()
	{
		if (!check.value)
		{
			return;
		}
		panel.UpdateText(mIndex);
	}
}
