/// <summary>
/// Distribution channel the player runs as; Program picks it by member name.
/// </summary>
public enum ChannelID
{
    Official,
    Qihoo360,
    HeyiJoy,
    YY,
}

public enum ChannelIDSuffix
{
    None,
}
