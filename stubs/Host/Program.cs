// Stand-in for the Android host's start: zaldeTec.Host DATA_FOLDER starts the app on that data folder and
// prints its start page; zaldeTec.Host --sample FILE writes the sample farm database to FILE.
using zaldeTec.Host;

if (args.Length == 2 && args[0] == "--sample")
{
    SampleFarm.Write(args[1]);
    Console.WriteLine("Sample farm database: " + args[1]);
    return;
}
AppHost.Start(args.Length > 0 ? args[0] : "data");
AppHost.PrintStartPage();
