/// <summary>
/// What the block calculator does with a task: merge the cells into squares, or lay out the
/// blocks the server chose.
/// </summary>
public enum TaskType
{
    CombineBlock,
    ChooseBlock,
}
