// The start: boots the first scene (the loader) and runs the commands read from standard input, one
// a line (see README.md). When the input ends, the application quits.
using System;

GameHost.Boot();
string line;
while ((line = Console.ReadLine()) != null)
{
    string output = GameHost.Execute(line);
    if (output.Length > 0) Console.WriteLine(output);
}
GameHost.Quit();
