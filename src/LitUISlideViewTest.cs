/*
 * Awake, which Unity runs before Start, turns off the slide view's refresh-on-start and caps it at
 * 10 items before Start repositions it to data index 3; labels show each data index and a button
 * logs the showing item's data index.
 */
using UnityEngine;

public class LitUISlideViewTest : MonoBehaviour {
    public LitUISlideView slideView;
	// Use this for initialization
	void Awake () {
        this.slideView.isRefreshOnStart = false;
        this.slideView.maxItemSize = 10;
    }

    void Start() {
        this.slideView.RepositionWithDataIndex(3);
    }

    // Update is called once per frame
    void Update () {
	
	}
    void OnSlideViewUpdate(LitUISlideViewItem item) {
        item.FillUserData((int idx, GameObject go) => {
            go.transform.FindRecursively("LblLv").GetComponent<UILabel>().text = idx.ToString();
        }) ;
    }
    void OnGUI() {
        if(GUILayout.Button("Get dataIdx")) {
            Debug.Log("D index " + this.slideView.GetDataIndexWithShowIndex(this.slideView.showingItemIndex));
        }
    }
}
