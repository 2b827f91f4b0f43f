// Stand-in for the phone: starts the app on the Android stand-in (stubs/Mono.Android) and reads
// one command a line from standard input. The saved files go to the folder named on the command
// line, else to a "files" folder beside this program.
using System;
using System.IO;

string files = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "files");
Phone.Boot(files);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Phone.Execute(line);
Environment.Exit(0);
