/*
 * One line of tip text on a sized background; ExecuteInEditMode also runs it in the editor.
 * Setting Text trims it, turns literal backslash-n pairs into line breaks, reapplies the colour
 * and sends OnItemChanged upward so the owning UITips re-lays out.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TipsTextItem : MonoBehaviour
{
    public UILabel Label;
    public UISprite Background;
    public RectOffset Margin;

    private string text;
    private Color textColor = Color.white;

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            Refresh();
        }
    }

    public Color TextColor
    {
        get
        {
            return textColor;
        }
        set
        {
            textColor = value;
            Label.color = textColor;
        }
    }

    public int LineWidth
    {
        get
        {
            return Label.width;
        }
        set
        {
            // Setting a new width also switches the label to ResizeHeight, so the text wraps at
            // that width and the label grows taller.
            if (Label.width != value)
            {
                Label.width = value;
                Label.overflowMethod = UILabel.Overflow.ResizeHeight;
            }
        }
    }

    private void Awake()
    {
        // Seeds the cached text and colour from the label so reading them before any set returns
        // the label's values.
        text = Label.text;
        textColor = Label.color;
    }

    private void UpdateSize()
    {
        // Called by UITips.Reposition through SendMessage. It sizes the background to the label
        // plus the margins and moves the label to the background's left edge plus the left margin.
        Label.MakePixelPerfect();
        Background.width = Label.width + (Margin.left + Margin.right);
        Background.height = Label.height + (Margin.top + Margin.bottom);
        Vector3 pos = Label.gameObject.transform.localPosition;
        pos.x = Mathf.Round(-Background.width / 2 + Margin.left);
        pos.y = Mathf.Round(Background.height / 2 - Margin.top - Label.height / 2);
        Label.gameObject.transform.localPosition = pos;
    }

    private void Refresh()
    {
        Label.text = text.Trim().Replace("\\n", "\n");
        Label.color = textColor;
        SendMessageUpwards("OnItemChanged", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
