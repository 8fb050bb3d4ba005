/*
 * Shows a page position, either by activating only the transform at index active or as a label
 * string.
 */
using UnityEngine;

public class LitSlideViewIndicator : MonoBehaviour
{
    public UILabel lblIndicator;
    public Transform[] transIndicator;

    public void Indicate( int active, int max )
    {
        if (transIndicator != null  && transIndicator.Length > 0)
        {
            for (int i = 0; i < transIndicator.Length; ++i)
            {
                transIndicator[i].gameObject.SetActive(i == active);
            }
        }

        if( lblIndicator != null )
        {
            string txt = string.Empty;
            if( active > 0 ) txt = txt.PadLeft( active, '1' );
            txt += '2';
            // For example, active 2 and max 5 give "11" + "2" = "112", padded to "11211". If max
            // does not exceed the length, nothing is added.
            txt = txt.PadRight( max, '1' );

            lblIndicator.text = txt;
        }
    }
}
