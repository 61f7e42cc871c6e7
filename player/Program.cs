/*
 * Reads the command line as flag and value pairs. It builds StreamingAssets under build/player
 * from the chosen Lua folder, creates the boot scene with the chosen channel and runs frames until
 * quit or the frame limit.
 */
using System;
using System.IO;

/// <summary>
/// dotnet run --project player -- [--lua folder] [--frames n] [--channel ChannelID]
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        string lua = Path.Combine(Boot.AssetsDir, "Lua");
        int frames = 0;
        var channel = ChannelID.Official;
        // Arguments are taken two at a time, so a lone trailing argument is skipped without error.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--lua")
            {
                lua = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--frames")
            {
                frames = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--channel")
            {
                // Enum.Parse takes a member name such as YY and throws on a name it does not know.
                channel = (ChannelID)Enum.Parse(typeof(ChannelID), args[i + 1]);
            }
            else
            {
                Console.Error.WriteLine("usage: player [--lua folder] [--frames n] [--channel ChannelID]");
                return 2;
            }
        }
        Boot.Setup(Path.Combine(Boot.RepoRoot, "build", "player"), lua);
        Boot.CreateScene(c => c._channelID = channel);
        Boot.Run(frames);
        return 0;
    }
}
