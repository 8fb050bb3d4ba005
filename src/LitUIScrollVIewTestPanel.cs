/*
 * Drives a test scroll view: each sub-item label shows its index and counts as valid only while
 * that index is below data.Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class LitUIScrollVIewTestPanel : MonoBehaviour {
    public LitUIScrollView scrollView;

    public List<bool> data = new List<bool>();
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnUpdateScrollData(LitUIScrollViewItem item) {
        item.FillUserItems((int index, GameObject go) => {
            go.transform.FindRecursively("LblLv").gameObject.GetComponent<UILabel>().text = index.ToString();
            return index < this.data.Count;
        });
    }

    void OnGUI() {
        if(GUILayout.Button("Scroll2End")) {
            // Passes the last index before appending, so with 3 entries ScrollToEnd gets 2 and
            // data then holds 4.
            this.scrollView.ScrollToEnd(this.data.Count - 1);
            data.Add(true);
        }
    }
}
