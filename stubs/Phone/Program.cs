// Stand-in for the phone (there is none here): `dotnet run --project stubs/Phone -- --api http://127.0.0.1:5080/api/`
// starts the app, then reads one touch a line from standard input and prints the screen on top after each.
using System;
using Phone;

var api = Array.IndexOf(args, "--api") is var i && i >= 0 ? args[i + 1] : "http://127.0.0.1:5080/api/";
var telefone = new Telefone(api);
Console.Write(telefone.Tela());
string linha;
while ((linha = Console.ReadLine()) != null)
{
    if (linha.Trim().Length == 0 || linha.TrimStart().StartsWith("#"))
        continue;
    Console.WriteLine("> " + linha.Trim());
    Console.Write(telefone.Toque(linha));
}
