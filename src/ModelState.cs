/// <summary>
/// Where a model unit is in its life: loading its prefab, then its skin, then loaded; a destroy
/// asked for while loading waits for the load to finish.
/// </summary>
public enum ModelState
{
    None,
    LoadingModel,
    LoadingSkin,
    Loaded,
    DestroyWhenLoading,
    WaitForDestroy,
}
