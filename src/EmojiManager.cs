/// <summary>
/// Lua-exposed stubs: the mute check always returns false and its listener hooks do nothing, while
/// the emoji key lookup forwards to EmojiManager.Shared.
/// </summary>
[SLua.CustomLuaClass]
public class IosMutex
{
	public static bool IsMute 
	{ 
		get
		{
			return false;
		}
	}

	public static void StartListeningForMuteChange()
	{
	}

	public static void StopListeningForMuteChange()
	{
	}
}

[SLua.CustomLuaClass]
public class NativeEmoji {

	public static string L2N_EmojiFindWordByKey (string emojiKey) {
		return EmojiManager.Shared.EmojiFindWordByKey(emojiKey);
	}
}
