/// <summary>
/// Declares enums for GK match, player and leaderboard options and states, iOS dialog results,
/// image picking and formats, purchase states, music playback and ad placement. GK_CollectionType
/// puts FRIENDS at 0, so its default value is FRIENDS.
/// </summary>
public enum GK_CollectionType
{
    GLOBAL = 1,
    FRIENDS = 0,
}

public enum GK_InviteRecipientResponse
{
    Accepted,
    Declined,
    Failed,
    Incompatible,
    UnableToConnect,
    NoAnswer,
}

public enum GK_MatchSendDataMode
{
    RELIABLE,
    UNRELIABLE,
}

public enum GK_MatchType
{
    TurnBased,
    RealTime,
}

public enum GK_PhotoSize
{
    GKPhotoSizeSmall,
    GKPhotoSizeNormal,
}

public enum GK_PlayerConnectionState
{
    Unknown,
    Connected,
    Disconnected,
}

/// <summary>
/// Values count down from ALL_TIME at 2 to TODAY at 0, so the zero default is TODAY.
/// </summary>
public enum GK_TimeSpan
{
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0,
}

public enum GK_TurnBasedMatchStatus
{
    Unknown,
    Open,
    Ended,
    Matching,
}

public enum GK_TurnBasedParticipantStatus
{
    Unknown,
    Invited,
    Declined,
    Matching,
    Active,
    Done,
}

/// <summary>
/// Numbering starts at 1, so 0 matches no mode.
/// </summary>
public enum IOSDateTimePickerMode
{
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4,
}

public enum IOSDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
}

public enum IOSGalleryLoadImageFormat
{
    PNG,
    JPEG,
}

public enum ISN_ImageSource
{
    Library,
    Album,
    Camera,
}

public enum InAppPurchaseState
{
    Purchased,
    Failed,
    Deferred,
    Restored,
}

public enum MP_MusicPlaybackState
{
    Stopped,
    Playing,
    Paused,
    MPMInterrupted,
    SeekingForward,
    SeekingBackward,
}

public enum MP_MusicRepeatMode
{
    Default,
    None,
    One,
    All,
}

public enum MP_MusicShuffleMode
{
    Default,
    Off,
    Songs,
    Albums,
}

public enum iAdGravity
{
    TOP,
    BOTTOM,
}
