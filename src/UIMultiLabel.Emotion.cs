// Places the emotion sprites that ShowEmotionLabel laid out.
using UnityEngine;

public partial class UIMultiLabel
{
    const float defaultEmojiOffset = 6.3f;

    /// <summary>
    /// Shows or hides each laid-out emotion sprite and positions, scales and animates the visible
    /// ones.
    /// </summary>
    private void SetAllEmotion(bool isFightTalk)
    {
        // A non-positive emojiOffset falls back to the default. For example, 0 gives an offset of
        // 6.3.
        float offsetY = emojiOffset > 0 ? emojiOffset : defaultEmojiOffset;
        for (int i = 0; i < m_spriteList.size; i++)
        {
            EmotionData data = m_spriteList[i];
            if (data.SpriteObj == null)
            {
                continue;
            }
            // The active state is set before the bShow test, so hidden entries are turned off
            // rather than left as they were.
            data.SpriteObj.SetActive(data.bShow);
            if (!data.bShow)
            {
                continue;
            }
            // y is lowered by half the final line height, then raised by the offset. For example,
            // y -10 with line height 20 gives -10 - 10 + 6.3 = -13.7.
            data.SpriteObj.transform.localPosition = new Vector3(data.position.x, data.position.y - NGUIText.finalLineHeight / 2f + offsetY, 0f);
            data.SpriteObj.transform.localScale = data.scale;
            UISpriteAnimation anim = data.SpriteObj.GetComponent<UISpriteAnimation>();
            // Animations are started only when isFightTalk is false.
            if (anim != null && !isFightTalk)
            {
                anim.Play();
            }
        }
    }
}
