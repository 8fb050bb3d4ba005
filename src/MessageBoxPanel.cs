// The resident panel for message boxes and short messages.
using System.Collections.Generic;
using UnityEngine;

public class MessageBoxPanel : PanelLogic
{
    public delegate void MessageBoxHandle(MessageBoxResultTypes result);

    /// <summary>
    /// These references are wired in the scene; Awake and the Show methods read them without null
    /// checks.
    /// </summary>
    public GameObject goBox;
    public UILabel lblTitle;
    public UILabel lblText;
    public GameObject goMessage;
    public UILabel lblMessage;
    /// <summary>
    /// Default display time in seconds, used only while a panel instance exists; otherwise
    /// NextMessage falls back to a literal 2.
    /// </summary>
    public float messageDuration = 2f;

    class BoxInfo
    {
        public string text;
        public string title;
        public MessageBoxButtonTypes buttons;
        public MessageBoxHandle handle;
    }

    class MessageInfo
    {
        public string text;
        public float duration;
        public bool atPosition;
        public Vector3 position;
    }

    /// <summary>
    /// The queues and current entries are static, so Show and ShowMessage work while no panel
    /// exists. Refresh then does nothing, and OnOpen draws the pending state later.
    /// </summary>
    static MessageBoxPanel instance;
    static BoxInfo currentBox;
    static Queue<BoxInfo> boxQueue = new Queue<BoxInfo>();
    static MessageInfo currentMessage;
    static Queue<MessageInfo> messageQueue = new Queue<MessageInfo>();
    static float messageLeftTime;

    /// <summary>
    /// Filled in Awake with only those results that have a matching button child.
    /// </summary>
    Dictionary<MessageBoxResultTypes, GameObject> buttonMap = new Dictionary<MessageBoxResultTypes, GameObject>();
    Vector3 messageOrigin;

    public static void Show(string text, string title, MessageBoxButtonTypes buttons, MessageBoxHandle handle = null)
    {
        BoxInfo info = new BoxInfo();
        info.text = text;
        info.title = title;
        info.buttons = buttons;
        info.handle = handle;
        // The box goes into the queue first and is taken out at once only if none is showing. For
        // example, Show(A) then Show(B) leaves A showing and B waiting for a button click.
        boxQueue.Enqueue(info);
        if (currentBox == null)
        {
            currentBox = boxQueue.Dequeue();
        }
        Refresh();
    }

    public static bool IsShowing()
    {
        return currentBox != null;
    }

    // Closes the box showing and drops those waiting, with no handler called.
    public static void Hide()
    {
        currentBox = null;
        boxQueue.Clear();
        Refresh();
    }

    public static void ShowMessage(string text)
    {
        ShowMessage(text, 0f);
    }

    // A duration of 0 or less takes the panel's messageDuration.
    public static void ShowMessage(string text, float duration)
    {
        AddMessage(text, duration, true, false, Vector3.zero);
    }

    // queue false replaces the message showing instead of waiting behind it.
    public static void ShowMessage(string text, bool queue)
    {
        AddMessage(text, 0f, queue, false, Vector3.zero);
    }

    // Shows the message at a world position of the UI.
    public static void ShowMessage(string text, Vector3 position)
    {
        AddMessage(text, 0f, true, true, position);
    }

    static void AddMessage(string text, float duration, bool queue, bool atPosition, Vector3 position)
    {
        MessageInfo info = new MessageInfo();
        info.text = text;
        info.duration = duration;
        info.atPosition = atPosition;
        info.position = position;
        // Dropping both the queue and the current message lets NextMessage show the new one
        // immediately.
        if (!queue)
        {
            messageQueue.Clear();
            currentMessage = null;
        }
        messageQueue.Enqueue(info);
        NextMessage();
    }

    static void NextMessage()
    {
        // While a message is showing, a new one only waits in the queue; Update advances it when
        // time runs out.
        if (currentMessage == null && messageQueue.Count > 0)
        {
            currentMessage = messageQueue.Dequeue();
            // A duration of 1.5 counts down 1.5 seconds, while 0 takes messageDuration, or 2
            // seconds when no instance exists.
            messageLeftTime = currentMessage.duration > 0f ? currentMessage.duration : (instance != null ? instance.messageDuration : 2f);
        }
        Refresh();
    }

    static void Refresh()
    {
        if (instance != null)
        {
            instance.ShowBox();
            instance.ShowCurrentMessage();
        }
    }

    static MessageBoxResultTypes[] ResultsOf(MessageBoxButtonTypes buttons)
    {
        switch (buttons)
        {
            case MessageBoxButtonTypes.OKCancel: return new[] { MessageBoxResultTypes.OK, MessageBoxResultTypes.Cancel };
            case MessageBoxButtonTypes.AbortRetryIgnore: return new[] { MessageBoxResultTypes.Abort, MessageBoxResultTypes.Retry, MessageBoxResultTypes.Ignore };
            case MessageBoxButtonTypes.YesNoCancel: return new[] { MessageBoxResultTypes.Yes, MessageBoxResultTypes.No, MessageBoxResultTypes.Cancel };
            case MessageBoxButtonTypes.YesNo: return new[] { MessageBoxResultTypes.Yes, MessageBoxResultTypes.No };
            case MessageBoxButtonTypes.RetryCancel: return new[] { MessageBoxResultTypes.Retry, MessageBoxResultTypes.Cancel };
            case MessageBoxButtonTypes.Retry: return new[] { MessageBoxResultTypes.Retry };
            case MessageBoxButtonTypes.OKPay: return new[] { MessageBoxResultTypes.OK, MessageBoxResultTypes.Pay };
            case MessageBoxButtonTypes.JoinCancel: return new[] { MessageBoxResultTypes.Join, MessageBoxResultTypes.Cancel };
            case MessageBoxButtonTypes.CancelOpen: return new[] { MessageBoxResultTypes.Cancel, MessageBoxResultTypes.Open };
            case MessageBoxButtonTypes.GoClub: return new[] { MessageBoxResultTypes.GoClub };
            case MessageBoxButtonTypes.GoBag: return new[] { MessageBoxResultTypes.GoBag };
            // Any other button type, including a plain OK, shows only the OK button.
            default: return new[] { MessageBoxResultTypes.OK };
        }
    }

    void Awake()
    {
        instance = this;
        messageOrigin = lblMessage.transform.localPosition;
        foreach (MessageBoxResultTypes result in System.Enum.GetValues(typeof(MessageBoxResultTypes)))
        {
            // Children are looked up by "btn" plus the enum name, such as "btnOK"; results with no
            // such child get no button.
            Transform t = NGUITools.FindChild(goBox, "btn" + result);
            if (t == null)
            {
                continue;
            }
            buttonMap[result] = t.gameObject;
            // Each click delegate keeps its own copy of the result it reports.
            MessageBoxResultTypes chosen = result;
            t.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickButton(chosen)));
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference, so destroying another copy
        // leaves the live panel in place.
        if (instance == this)
        {
            instance = null;
        }
    }

    protected override void OnOpen()
    {
        Refresh();
    }

    void Update()
    {
        if (currentMessage == null)
        {
            return;
        }
        // Unscaled time keeps the countdown running while Time.timeScale is 0.
        messageLeftTime -= Time.unscaledDeltaTime;
        if (messageLeftTime <= 0f)
        {
            currentMessage = null;
            NextMessage();
        }
    }

    void ShowBox()
    {
        goBox.SetActive(currentBox != null);
        if (currentBox == null)
        {
            return;
        }
        lblTitle.text = currentBox.title;
        lblText.text = currentBox.text;
        List<MessageBoxResultTypes> results = new List<MessageBoxResultTypes>(ResultsOf(currentBox.buttons));
        foreach (KeyValuePair<MessageBoxResultTypes, GameObject> kv in buttonMap)
        {
            // Mapped buttons outside the box's result set are hidden.
            kv.Value.SetActive(results.Contains(kv.Key));
        }
    }

    void ShowCurrentMessage()
    {
        goMessage.SetActive(currentMessage != null);
        if (currentMessage == null)
        {
            return;
        }
        lblMessage.text = currentMessage.text;
        if (currentMessage.atPosition)
        {
            // A positioned message sets the world position; other messages go back to the local
            // position saved in Awake.
            lblMessage.transform.position = currentMessage.position;
        }
        else
        {
            lblMessage.transform.localPosition = messageOrigin;
        }
    }

    // The box closes before its handler runs, so the handler may show the next one.
    public void OnClickButton(MessageBoxResultTypes result)
    {
        BoxInfo box = currentBox;
        if (box == null)
        {
            // A click with no box showing is ignored.
            return;
        }
        // The next waiting box becomes current before the handler runs. If the handler calls
        // Show(C) while B waits, B shows and C queues behind it; with nothing waiting, C shows at
        // once.
        currentBox = boxQueue.Count > 0 ? boxQueue.Dequeue() : null;
        if (box.handle != null)
        {
            box.handle(result);
        }
        Refresh();
    }
}
