/*
 * Lays out chat text that embeds emotion codes, written as '#' plus two digits. Each code is shown
 * as an animated sprite child placed over full-width spaces (U+3000), which are inserted into the
 * label text so the words flow around it. ShowEmotionLabel drives the work: CheckIfNeedShowEmotion
 * finds the next valid code and loads its sprite prefix, frame rate and scale from a Lua face
 * table, and CalculateLastWordPos walks NGUIText glyph metrics to find where the text cursor ends.
 * Sprites come from a pool that InitSpriteList resets on each call. These steps pass results
 * through shared fields (code indexes, current sprite settings, running real width and height), so
 * they must run in the order ShowEmotionLabel uses them.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UIMultiLabel : UILabel
{
    public enum ShowType
    {
        InChatPanel = 0,    //世界
        InSmallChatPanel = 1,   //活动
        InFriendChat = 2,   //私聊
        InChatBubble = 3    //气泡
    }
    public enum TextDirection
    {
        Left = 0,
        Right = 1
    }

    /// <summary>
    /// Layout state for one pooled sprite. Because it is a struct, reading it from m_spriteList
    /// gives a copy, and changes stick only when written back by index.
    /// </summary>
    private struct EmotionData
    {
        public GameObject SpriteObj;
        public Vector3 position;
        public Vector3 scale;
        public float spriteWidth;
        public bool bShow;
    }

    /// <summary>
    /// Appended to the face prefix to name the first animation frame, which fixes the sprite's size
    /// before it is measured.
    /// </summary>
    const string padding = "01";
    private int curStarIndex;   //查找表情的起始index
    private int curEndIndex;    //查找表情的结束index
    private int curEmotionCode; //查找当前表情的code
    /// <summary>
    /// Besides ShowEmotionLabel, CalculateLastWordPos also writes these as a side effect; both are
    /// reset at the start of every ShowEmotionLabel call.
    /// </summary>
    private float MaxRealWidth; //最终文字的宽度
    private float MaxRealHeight;    //最终文字的高度
    private Vector3 curEmotionScale = Vector3.zero;   //当前表情动画的大小
    private int curFramesPerSecond = 5;  //当前表情动画每秒帧数
    private string curNamePrefix = string.Empty;  //当前表情动画的前缀
    /// <summary>
    /// Entries are reused across calls and only ever added, so hidden sprites left over from a
    /// longer earlier message stay in the list.
    /// </summary>
    private BetterList<EmotionData> m_spriteList = new BetterList<EmotionData>();
    private float emojiOffset;    //当前场景下计算表情的y方向的偏移，0则是各个场景有各自的偏移值计算方法，>0则使用外部传入的偏移值
    private string scaleName = string.Empty;  //表情大小key

    /// <summary>
    /// Only meaningful after ShowEmotionLabel; a single row of text reports a height of one line
    /// height.
    /// </summary>
    public Vector2 RealSize
    {
        get { return new Vector2(MaxRealWidth, MaxRealHeight); }
    }
    /// <summary>
    /// 
    /// 处理多行之间有表情存在时，会出现对齐不齐的问题；看Debug的信息，其中标签中的printedSize是不包含表情的信息（需要修改），
    /// 包含表情的信息需要在该传这个接口的值进行修改，目前只有传入经过计算之后剧中偏移这个参数，用于开发调试（m_EmojiOffset）
    /// 
    /// 计算原理：
    /// 
    /// 1.先把\u3000先放到一行，用来计算行宽和字符的个数，然后清空UILabel的text；
    /// 2.创建装载emotion的容器：每次进入现实表情的界面前，都会初始化容器，把表情的显示和偏移变量都初始为false，等再次通过查找表情的标记“#03”，
    ///   判断是否需要显示表情，若需要则对相应容器的链表中的当前表情的数据进行更新为需要显示的数据
    ///  （显示表情prefab，相关需要的偏移量，表情大小变量）表情相关属性都不相同，根据不同表情的属性，我当前方法是通过查找表。
    /// 3.如何找到合适的位置显示表情，需要保证每次都有一个字符串保存整段文字的内容，对于表情继续通过查找表情的标记“#03”的位置来进行判断
    ///   该部分字符串是否需要显示表情，如果查找得到（即需要查找当前的表情的速度大小等属性），如果没找到，则对该部分文本进行赋值显示。如果相关
    ///   部分需要显示表情则把表情图片加“u3000”（与文字同样大小的图片大小）,通过这样代替正常的\u3000空格，可以影响到实际文本的最后宽度显示，
    ///   即可以让该文本的宽度计算考虑表情的存在，当前方法只是处理的
    ///   当前文本之前的文本，当前表情开始的位置还没有考虑在内，所以会重复显示一句*（若需要显示*表情，则是能/if (0 != text.Length) text += "*"）,
    ///   所以需要把重复显示的“*”第二次暂时替换为“\u3000”，该替换后的文本格式是（“\u3000”+“\u3000”*(math.CeilToInt(curWidth / wordWidth))），
    ///   即为在\u3000的后面再加一系列的\u3000，通过计算当前表情的宽度，来计算需要手动添加多少\u3000来占满后知道当前表情显示时左上角的位置，方便下
    ///   一步显示表情的数据设定，所以能通过（\u3000+\u3000*n）的占位来确定输出文本的排版，而输出的内容是直接把不要的（\u3000*n）
    ///   除掉以后保留（\u3000）,即（显示文本+\u3000）的显示文本比需要显示的文本Res长度多一个\u3000，再处理多做最后的判断，
    ///   而是显示文本是经过一系列的修改显示的。（需要仔细调试）。
    /// 4.对界面UILabel进行修改显示的文本和最终Label文本的宽度，同时修改表情需要成现实排版位置比对应文本偏下的高度（NGUIText.finalLineHeight
    ///   之间）相关处理UI部分在SetAllEmotion()中进行。
    /// 
    /// 满足场景：所有文字信息都在一行处理对齐（还有处理添加表情以后，在表情的上方和下方都相关空隔）
    /// 先根据是世界聊天向上偏移6.3，私聊向上偏移5.5。（暂时如此，以后有别的分类场景进入处理需要累加）
    /// 
    /// </summary>
    public void ShowEmotionLabel(GameObject EmotionPrefab, int MaxWidth, bool isFightTalk = false, string scalekey = "", float offset = 0)
    {
        // Extents are reset before the prefab check, so a null prefab leaves RealSize at zero and
        // the text unchanged.
        MaxRealWidth = 0;
        MaxRealHeight = 0;
        scaleName = scalekey;
        emojiOffset = offset;
        float temHeight = 0;
        float temWidth = 0;
        if (EmotionPrefab == null)
        {
            return;
        }
        string allRes = text;   //保留整段文字
        string showRes = string.Empty; // 每次显示表情的临时字符串，用于识别当前表情暂时出现的位置分布
        string tempString = string.Empty;    //要显示的文本信息
        int count = 0;  //计数表情动画的数量
        float curWidth = 0; //记录每个数量的表情的左上角的坐标值
        float curHeight = 0;    //记录每个数量的表情的左上角的坐标值
        // The width of one full-width space becomes singleWord, which decides how many
        // placeholders cover a sprite.
        text = "　";//重新赋值，计算所有文本在text只有一个字符（中文字符空格）的长度和正常文本一样
        float singleWord = printedSize.x;   //获取的文本总长度（用于判断）
        text = allRes;//赋值为本接口传入的文本；
        bool isMoreRow = false; //判断前一行表情的索引是否需要换行，用来判断视图上是否有重叠部分
        // Hides every pooled sprite, so any that this message does not reach stay hidden.
        InitSpriteList();

        // CalculateLastWordPos reads NGUIText's static settings, so they must be filled from this
        // label first.
        UpdateNGUIText(); // 强制刷新一次令当前文本生效（需跟CheckTextString()一起使用，UpdateNGUIText()是强制刷新，CheckTextString()是受标志限制，需谨慎使用）
        while (CheckIfNeedShowEmotion(allRes))
        {
            float spriteWidth = 0f;
            string emotionSpaceStr = string.Empty; //当前表情占位所需的空字符串，偏移影响后面文字的排版
            bool isLastRow = false;
            Vector2 lastEndPos = Vector2.zero;
            // Relies on curStarIndex, which the CheckIfNeedShowEmotion call in the loop condition
            // sets. For "hi#03there", showRes is "hi".
            showRes = allRes.Substring(0, curStarIndex);//获取表情出现的起始索引，超过部分丢弃
            EmotionData spriteData;
            if (count < m_spriteList.size)//UI表情列表为NULL时，没有足够的列表中的空间时会创建UI表情children
            {
                spriteData = m_spriteList[count];
            }
            else
            {
                spriteData = new EmotionData();
                spriteData.SpriteObj = NGUITools.AddChild(gameObject, EmotionPrefab);
                m_spriteList.Add(spriteData);
            }
            UISpriteAnimation anim = spriteData.SpriteObj.GetComponent<UISpriteAnimation>();
            UISprite emojSprite = spriteData.SpriteObj.GetComponent<UISprite>();

            // Each sprite is reset to a paused first frame and made pixel perfect, so its width is
            // the frame's natural width. spriteWidth then applies the scale chosen for the code.
            if (anim != null && emojSprite != null)
            {
                anim.ResetToBeginning();
                anim.Pause();
                anim.namePrefix = curNamePrefix;
                anim.framesPerSecond = curFramesPerSecond;
                anim.Snap = false;
                emojSprite.pivot = UIWidget.Pivot.Left;
                emojSprite.spriteName = anim.namePrefix + padding;
                emojSprite.MakePixelPerfect();
            }
            spriteData.scale = curEmotionScale;
            spriteWidth = emojSprite.width * curEmotionScale.x;
            spriteData.spriteWidth = spriteWidth;
            tempString += showRes;
            // Moves the layout cursor past the preceding text. curHeight is a positive distance
            // downward, which is why positions store -curHeight.
            Vector2 endPos1 = CalculateLastWordPos(showRes, curWidth, curHeight, MaxWidth);
            curWidth = endPos1.x;
            curHeight = endPos1.y;

            // An empty showRes after the first sprite means two codes are adjacent. If the
            // previous placeholders wrapped (isMoreRow), this sprite starts at x 0; otherwise it
            // sits after the previous sprite's right edge. In both cases it drops one line and
            // appends a newline if it would pass MaxWidth.
            if (string.IsNullOrEmpty(showRes) && count > 0)//判断是否连续出现
            {
                if (isMoreRow)
                {
                    if (curWidth + spriteWidth > MaxWidth)//换行
                    {
                        curHeight += NGUIText.finalLineHeight;
                        curWidth = 0;
                        spriteData.position = new Vector3(0, -curHeight, 0);
                        tempString += "\n";   //遇到换行符
                        isLastRow = true;
                        if (temWidth < spriteWidth)
                            temWidth = spriteWidth;
                        if (temHeight < curHeight)
                            temHeight = curHeight;
                    }
                    else
                    {
                        spriteData.position = new Vector3(0, -curHeight, 0);
                        if (temWidth < spriteWidth)
                            temWidth = spriteWidth;
                        if (temHeight < curHeight)
                            temHeight = curHeight;
                    }
                }
                else//判断是否连续出现表情（可以确保着两个表情同行的话）
                {
                    EmotionData tempSprite = m_spriteList[count - 1];
                    float lastRegionX = tempSprite.position.x + m_spriteList[count - 1].spriteWidth;
                    if (lastRegionX + spriteWidth > MaxWidth)//换行向下一行移动一个文本行高
                    {
                        curHeight += NGUIText.finalLineHeight;
                        curWidth = 0;
                        spriteData.position = new Vector3(0, -curHeight, 0);
                        tempString += "\n";   //遇到换行符
                        isLastRow = true;
                        if (temWidth < spriteWidth)
                            temWidth = spriteWidth;
                        if (temHeight < curHeight)
                            temHeight = curHeight;
                    }
                    else//同行，显示
                    {
                        spriteData.position = new Vector3(lastRegionX, -curHeight, 0);   //显示在最后的位置
                        if (temWidth < lastRegionX + spriteWidth)
                            temWidth = lastRegionX + spriteWidth;
                        if (temHeight < curHeight)
                            temHeight = curHeight;
                    }
                }
            }
            else if (curWidth + spriteWidth > MaxWidth)
            {
                // A sprite that would pass MaxWidth starts the next line. isLastRow records such a
                // break in every branch.
                curHeight += NGUIText.finalLineHeight;
                curWidth = 0;
                spriteData.position = new Vector3(curWidth, -curHeight, 0);
                tempString += "\n";   //遇到换行符
                isLastRow = true;
                // temWidth and temHeight keep the furthest right edge and lowest row top reached
                // by any sprite; they are merged into RealSize after the loop.
                if (temWidth < curWidth + spriteWidth)
                    temWidth = curWidth + spriteWidth;
                if (temHeight < curHeight)
                    temHeight = curHeight;
            }
            else
            {
                spriteData.position = new Vector3(curWidth, -curHeight, 0);
                if (temWidth < curWidth + spriteWidth)
                    temWidth = curWidth + spriteWidth;
                if (temHeight < curHeight)
                    temHeight = curHeight;
            }
            spriteData.bShow = true;
            m_spriteList[count] = spriteData;
            // isMoreRow is recomputed below for this sprite's placeholders and read by the next
            // adjacent sprite.
            isMoreRow = false; //还原标志
            //计算占位空格数
            for (int i = 0; i < Mathf.CeilToInt(spriteWidth / singleWord); i++)
            {
                // Adds ceil(spriteWidth / singleWord) spaces; a 50-wide sprite with singleWord 24
                // gets ceil(2.08) = 3.
                emotionSpaceStr += "　";  //中文字符空格 singleWord
            }//只要前后两个文本占位的空白数量一样（如：“　　　　”→“　　　　”）
            //精准判断是否精准对齐换行输出，即前者显示文本+占位的空格数=后者，若长度<则把长显示文本换行
            //，若>则把长显示文本继续往下显示同行比后者长的
            Vector2 endPos = CalculateLastWordPos(emotionSpaceStr, curWidth, curHeight, MaxWidth);
            // If walking the placeholders moved the cursor to a lower row, they wrapped.
            if (curHeight < endPos.y)
            {
                isMoreRow = true;
            }

            curWidth = endPos.x;
            curHeight = endPos.y;

            if (isMoreRow)
            {
                // When the sprite itself broke to a new line, the placeholders are kept, and
                // spaces reaching past its right edge by whole space widths are trimmed off the
                // end. For example, a cursor at 100, a sprite at x 0 that is 50 wide, and
                // singleWord 24 give floor(50 / 24) = 2 spaces removed.
                if (isLastRow)//前者换行了
                {
                    tempString += emotionSpaceStr;  //先换行输出偏移的空格，后面单方面偏移判断
                    if ((curWidth - spriteData.position.x) > spriteData.spriteWidth)
                    {
                        int remainingLenth = Mathf.FloorToInt((curWidth - (spriteData.position.x + spriteWidth)) / singleWord);
                        if (remainingLenth > 0)
                        {
                            tempString = tempString.Remove(tempString.Length - remainingLenth);//表情满足某个空格宽度数后，剩余的长度  
                            // Re-measuring the whole string from (0, 0) also rewrites MaxRealWidth
                            // and MaxRealHeight.
                            endPos = CalculateLastWordPos(tempString, 0, 0, MaxWidth);
                            curWidth = endPos.x;
                            curHeight = endPos.y;
                        }
                    }
                }
                else//没换行，前者的同行情况
                {
                    // When the placeholders would wrap but the sprite stayed on its row, no
                    // placeholders are written; a newline moves the following text to the next row
                    // instead.
                    tempString += "\n";//先换行
                    curWidth = 0;  //换行输出空格自动跳到下一行开始
                }
            }
            else//换行情况
            {
                // Usual case: the placeholders stay on the sprite's row, then get the same
                // trimming as above.
                tempString += emotionSpaceStr;
                if ((curWidth - spriteData.position.x) > spriteData.spriteWidth)
                {
                    int remainingLenth = Mathf.FloorToInt((curWidth - (spriteData.position.x + spriteWidth)) / singleWord);
                    if (remainingLenth > 0)
                    {
                        tempString = tempString.Remove(tempString.Length - remainingLenth);//表情满足某个空格宽度数后，剩余的长度  
                        endPos = CalculateLastWordPos(tempString, 0, 0, MaxWidth);
                        curWidth = endPos.x;
                        curHeight = endPos.y;
                    }
                }
            }
            // Drops everything through the two code digits, so "hi#03there" continues with
            // "there", and the next search covers only this remainder.
            allRes = allRes.Substring(curEndIndex + 1);//跳转表情最后（表情标志为#03为最后是03，包括#code=3）
            count++;
        }

        //把文字之前文本数据的栏距和总长度也计算进来
        Vector2 allEndPos = CalculateLastWordPos(allRes, curWidth, curHeight, MaxWidth);
        tempString += allRes;
        // The label now shows the original text with each code replaced by placeholders, plus any
        // inserted newlines.
        text = tempString;
        MaxRealWidth = Mathf.Max(MaxRealWidth, temWidth);
        MaxRealHeight = Mathf.Max(MaxRealHeight, temHeight);

        SetAllEmotion(isFightTalk);//所有表情已显示

        // The heights above are row tops, so one line height is added to reach the bottom of the
        // last row.
        MaxRealHeight += NGUIText.finalLineHeight;
    }

    //调整所有表情的位置
    /// <summary>
    /// TextDirection.Left用于UIMultiLabel自身处理（设定位置），TextDirection.Right用于外部调用处理（文字框居右显示的偏移）
    /// </summary>
    /// <param name="dir">Dir.</param>
    public void FixEmotionPosition(TextDirection dir, float regionWidth = 0)
    {
        // Every pooled sprite, shown or hidden, moves down 14, and Right also moves it left by
        // regionWidth. Each call applies the shift again.
        if (dir == TextDirection.Right)
        {
            foreach (var item in m_spriteList)
            {
                Vector3 offsetPos = item.SpriteObj.transform.localPosition;
                item.SpriteObj.transform.localPosition = new Vector3(offsetPos.x - regionWidth, offsetPos.y - 14, offsetPos.z);
            }
        }
        else
        {
            foreach (var item in m_spriteList)
            {
                Vector3 offsetPos = item.SpriteObj.transform.localPosition;
                item.SpriteObj.transform.localPosition = new Vector3(offsetPos.x, offsetPos.y - 14, offsetPos.z);
            }
        }
    }

    /// <summary>
    /// Walks the text glyph by glyph with NGUIText metrics, starting at (curWidth, curHeight)
    /// inside regionWidth, and returns where the cursor ends. Empty text returns the start point.
    /// As a side effect it raises MaxRealWidth and sets MaxRealHeight to the current row, except
    /// that full-width spaces (12288) are not counted, so placeholders do not widen the measured
    /// text.
    /// </summary>
    private Vector2 CalculateLastWordPos(string text, float curWidth, float curHeight, int regionWidth)
    {
        Vector2 returnValue = new Vector2(curWidth, curHeight);
        if (!string.IsNullOrEmpty(text))
        {
            if (NGUIText.encoding)
                text = NGUIText.StripSymbols(text);
            NGUIText.Prepare(text);
            // Print each character of the text
            float x = curWidth;
            float y = curHeight;
            float maximumWidth = 0;
            int len = text.Length;
            int prev = 0, current = 0;
            for (int i = 0; i < len; ++i)
            {
                current = (int)text[i];

                // Start a new line
                if (current == '\n')
                {
                    if (x > maximumWidth) maximumWidth = x;
                    x = 0;
                    y += NGUIText.finalLineHeight;
                    if (MaxRealWidth < maximumWidth)
                        MaxRealWidth = maximumWidth;
                    MaxRealHeight = y;
                    continue;
                }

                // Invalid character -- skip it; 不包括空格符
                if (current < ' ')
                {
                    continue;
                }

                // See if there is a symbol matching this text
                BMSymbol symbol = NGUIText.useSymbols ? NGUIText.GetSymbol(text, i, len) : null;

                // Find the character data
                if (symbol == null)
                {
                    float w = NGUIText.GetGlyphWidth(current, prev);
                    if (w != 0f)
                    {
                        float v = NGUIText.finalSpacingX + w;

                        // A glyph that passes regionWidth after rounding starts the next row, and
                        // its own width becomes the cursor. For example, x 230 plus a 24-wide
                        // glyph in a 240 region gives x 24, one line lower.
                        if (Mathf.RoundToInt(x + v) > regionWidth)
                        {
                            if (x > maximumWidth) maximumWidth = x - NGUIText.finalSpacingX;
                            x = v;
                            y += NGUIText.finalLineHeight;
                            if (current != 12288)//不是中文空格，并且中文标点暂时只有6个（。？「…—”》），空格中文字符12288
                            {
                                if (MaxRealWidth < maximumWidth)
                                    MaxRealWidth = maximumWidth;
                                MaxRealHeight = y;
                            }
                        }
                        else//重置坐标
                        {
                            x += v;
                            if (current != 12288)//中文标点暂时只有6个（。？「…—”》），空格中文字符12288
                            {
                                if (MaxRealWidth < x - NGUIText.finalSpacingX)
                                    MaxRealWidth = x - NGUIText.finalSpacingX;
                                MaxRealHeight = y;
                            }
                        }
                        prev = current;
                    }
                }
                else // This is a symbol
                {
                    // Symbols advance by their scaled advance; the index skips the rest of their
                    // character sequence, and kerning restarts.
                    float w = NGUIText.finalSpacingX + symbol.advance * NGUIText.fontScale;

                    if (Mathf.RoundToInt(x + w) > regionWidth)
                    {
                        if (x > maximumWidth) maximumWidth = x - NGUIText.finalSpacingX;
                        x = w;
                        y += NGUIText.finalLineHeight;
                        if (current != 12288)//中文标点暂时只有6个（。？「…—”》），空格中文字符12288
                        {
                            if (MaxRealWidth < maximumWidth)
                                MaxRealWidth = maximumWidth;
                            MaxRealHeight = y;
                        }
                    }
                    else//重置坐标
                    {
                        x += w;
                        if (current != 12288)//中文标点暂时只有6个（。？「…—”》），空格中文字符12288
                        {
                            if (MaxRealWidth < x - NGUIText.finalSpacingX)
                                MaxRealWidth = x - NGUIText.finalSpacingX;
                            MaxRealHeight = y;
                        }
                    }
                    i += symbol.sequence.Length - 1;
                    prev = 0;
                }
            }

            // Removes the spacing added after the last glyph.
            returnValue.x = x - NGUIText.finalSpacingX;
            returnValue.y = y;
        }
        return returnValue;
    }

    /// <summary>
    /// Resets each entry to hidden with zero position and scale, writing the struct copy back.
    /// </summary>
    private void InitSpriteList()
    {
        for (int i = 0; i < m_spriteList.size; i++)
        {
            EmotionData userData = m_spriteList[i];
            if (userData.SpriteObj != null)
            {
                userData.SpriteObj.transform.localPosition = Vector3.zero;
                userData.SpriteObj.transform.localScale = Vector3.zero;
                userData.SpriteObj.SetActive(false);
                userData.bShow = false;
                userData.position = Vector3.zero;
                userData.scale = Vector3.zero;
                userData.spriteWidth = 0;
                m_spriteList[i] = userData;
            }
        }
    }

    /// <summary>
    /// Searches from stIndex for '#' followed by two characters that int.TryParse reads as a
    /// positive code with an entry from TemplateLuaData.GetFaceFromLua; any other '#' is skipped by
    /// searching again from the next character. On success, curStarIndex is on the '#' and
    /// curEndIndex on the last digit, and the prefix, frame rate and scale are loaded. For example,
    /// "#ab#05" fails on "ab" and then matches code 5 at index 3.
    /// </summary>
    public bool CheckIfNeedShowEmotion(string Res, int stIndex = 0)
    {
        curEmotionCode = 0;
        if (string.IsNullOrEmpty(Res))
        {
            return false;
        }
        curStarIndex = Res.IndexOf('#', stIndex);
        curEndIndex = curStarIndex + 2;
        string codeStr = string.Empty;
        // Two characters must follow the '#', so a "#5" at the end of the text stays as text.
        if (curStarIndex >= 0 && Res.Length > curEndIndex)
        {
            codeStr = Res.Substring(curStarIndex + 1, 2);
            if ((int.TryParse(codeStr, out curEmotionCode)) && (curEmotionCode > 0))
            {
                LuaInterface.LuaTable iFaceTemp = TemplateLuaData.GetFaceFromLua(curEmotionCode);
                if (iFaceTemp != null)
                {
                    curNamePrefix = iFaceTemp["prefix"] as string;
                    // The Lua values are unboxed as double, so each is read that way before being
                    // narrowed to int or float.
                    curFramesPerSecond = (int)((double)iFaceTemp["number"]);
                    if (string.IsNullOrEmpty(scaleName))
                    {
                        // Without a scale key, the label width picks the field: 580 uses scale2,
                        // 240 uses scale3, and any other width uses scale1. A given key overrides
                        // this.
                        if (width == 580)
                        {
                            curEmotionScale = new Vector3((float)(double)iFaceTemp["scale2"], (float)(double)iFaceTemp["scale2"], 1);
                        }
                        else if (width == 240)
                        {
                            curEmotionScale = new Vector3((float)(double)iFaceTemp["scale3"], (float)(double)iFaceTemp["scale3"], 1);
                        }
                        else
                        {
                            curEmotionScale = new Vector3((float)(double)iFaceTemp["scale1"], (float)(double)iFaceTemp["scale1"], 1);
                        }
                    }
                    else
                    {
                        curEmotionScale = new Vector3((float)(double)iFaceTemp[scaleName], (float)(double)iFaceTemp[scaleName], 1);
                    }
                    return true;
                }
                else
                {
                    return CheckIfNeedShowEmotion(Res, curStarIndex + 1);
                }
            }
            else
            {
                return CheckIfNeedShowEmotion(Res, curStarIndex + 1);
            }
        }
        return false;
    }
}
