// The host: starts the game at its first scene, Loading, then reads one command a line.
Host.Start();
for (string line; (line = System.Console.ReadLine()) != null;) Host.Run(line);
