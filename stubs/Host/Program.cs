// Stand-in for the Android host's start: zaldeTec.Host DATA_FOLDER starts the app on that data folder and
// prints its start page; zaldeTec.Host --sample FILE writes the sample farm database to FILE;
// zaldeTec.Host --put-sample STORAGE_DIR USER puts it on the server stand-in (stubs/Server) for USER.
using zaldeTec.Host;

if (args.Length == 2 && args[0] == "--sample")
{
    SampleFarm.Write(args[1]);
    Console.WriteLine("Sample farm database: " + args[1]);
    return;
}
if (args.Length == 3 && args[0] == "--put-sample")
{
    Console.WriteLine("Sample farm database for " + args[2] + ": " + SampleFarm.Put(args[1], args[2]));
    return;
}
AppHost.Start(args.Length > 0 ? args[0] : "data");
AppHost.PrintStartPage();
