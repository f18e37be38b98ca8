/// <summary>
/// Event type identifiers, numbered from 0 in declaration order.
/// </summary>
public enum EEventType
{
    EEventType_LaterUpdateMsg,
    EEventType_LoginMsg,
    EEventType_DealFrame,

    EEventType_DealFrame1,
    /// <summary>
    /// Value 4, equal to the number of entries above it.
    /// </summary>
    EEventType_Max,

}
