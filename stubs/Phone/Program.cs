// Phone stand-in: the console phone. Starts the app, prints its screen, then reads typed commands.
using Phone;

var host = PhoneHost.Start(PhoneSettings.FromEnvironment());
Console.WriteLine(host.Show());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "quit") break;
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    Console.WriteLine(host.Run(line));
}
