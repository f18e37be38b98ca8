/// <summary>
/// The screen a friend list request was made for, so its reply goes there.
/// </summary>
public enum eFriendsUIType
{
    FriendsView,
    RoomMatching,
    Entertainment,
    GetFriendToBattle,
}
