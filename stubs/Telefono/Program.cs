// Start of the phone stand-in: prints the app's screen once it settles and reads the user's
// input from standard input, a number to tap that item, or a number and text to type it there.
using System;
using System.Text.RegularExpressions;

namespace DorvaBex.Dispositivo
{
    static class Program
    {
        static void Main()
        {
            Telefono telefono = new Telefono();
            Console.WriteLine(telefono.Pantalla());

            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                Match orden = Regex.Match(linea.Trim(), @"^(\d+)(?:\s+(.*))?$");
                int numero = orden.Success ? int.Parse(orden.Groups[1].Value) : 0;
                if (numero < 1 || numero > telefono.Numerados)
                {
                    Console.WriteLine("? Escriba el número de un elemento, o el número y el texto a escribir en él.");
                    continue;
                }

                Console.WriteLine("> " + linea);
                if (orden.Groups[2].Success)
                {
                    telefono.Escribe(numero, orden.Groups[2].Value);
                }
                else
                {
                    telefono.Pulsa(numero);
                }
                Console.WriteLine(telefono.Pantalla());
            }
        }
    }
}
