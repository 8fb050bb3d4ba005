// Counts a number on a label towards a target over duration seconds.
using UnityEngine;

public class UILabelNumberAnimation : MonoBehaviour
{
    public UILabel numberLabel;
    public float duration = 0.5f;

    /// <summary>
    /// Only a format of 1 selects short-number text through GameLocalization.ConvertToShortNum; any
    /// other value shows plain digits.
    /// </summary>
    int format;
    int fromNumber;
    int nowNumber;
    int finalNumber;
    float elapsed;
    bool counting;

    public void SetToNumber(int number)
    {
        // Counts from the number currently shown, so a new target set mid-count continues from the
        // display.
        StartCount(nowNumber, number);
    }

    public void SetNumber2(int number)
    {
        // Counts from the previous target instead, so the display first jumps to that target.
        StartCount(finalNumber, number);
    }

    public void SetNowNumber(int number)
    {
        counting = false;
        Show(number);
    }

    public void SetNumber(int number)
    {
        finalNumber = number;
        SetNowNumber(number);
    }

    public void SetFormat(int format)
    {
        this.format = format;
        Show(nowNumber);
    }

    public int GetLastFinalNumber()
    {
        return finalNumber;
    }

    void StartCount(int from, int to)
    {
        fromNumber = from;
        finalNumber = to;
        elapsed = 0f;
        counting = true;
        Show(from);
    }

    void Update()
    {
        if (!counting)
        {
            return;
        }
        elapsed += Time.deltaTime;
        // A duration of 0 or less gives t = 1, so the first Update shows the target at once. For
        // example, counting 0 to 100 over 0.5 s, after 0.2 s t is 0.4 and the label shows 40.
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Show(Mathf.RoundToInt(Mathf.Lerp(fromNumber, finalNumber, t)));
        // Counting stops on the frame where t reaches 1, which shows exactly finalNumber.
        counting = t < 1f;
    }

    void Show(int number)
    {
        nowNumber = number;
        if (numberLabel != null)
        {
            numberLabel.text = format == 1 ? GameLocalization.ConvertToShortNum(number.ToString()) : number.ToString();
        }
    }
}
