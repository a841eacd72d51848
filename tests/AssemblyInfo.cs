// The engine stand-in's state is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    /// <summary>
    /// The tests keep their saves and settings in a folder of their own, apart from the program's.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseOwnDataFolder()
    {
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests");
        System.IO.Directory.CreateDirectory(folder);
        System.Environment.SetEnvironmentVariable("TMPDIR", folder);
    }
}
