namespace Framework
{
    /// <summary>
    /// The Driver's services as the scripts call them: resource preloading on the ResourceModule.
    /// </summary>
    public static class DriverLuaAPI
    {
        public static void PreloadResources(string path, bool isAsync, System.Action finish)
        {
            Driver.Query<ResourceModule>().PreloadResources(path, isAsync, finish);
        }

        public static void UnPreloadResources(string path)
        {
            Driver.Query<ResourceModule>().UnPreloadResources(path);
        }
    }
}
