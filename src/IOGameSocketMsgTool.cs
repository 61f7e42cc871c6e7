/// <summary>
/// The game's frame head: the length (u32, counting what follows it) and the message id (u16).
/// A frame is sizeof(uint) + its length bytes long.
/// </summary>
public class IOGameSocketMsgTool : SocketMsgTool
{
    public override int GetMsgHeadLength()
    {
        return sizeof(uint) + sizeof(ushort);
    }
}
