/*
 * Runs the ODBC authentication module once from the command line, taking the first argument as the
 * user, the second as the password and the rest as requested attribute names. It then prints the
 * module's name, description and result code, followed by the values the module wrote back into
 * the same dictionary and any log messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solbetec.AuthModules
{
    public class Program
    {
        public static void Main(string[] args)
        {
            IComtAuthSrvMModule module = new AuthModule_ODBC();
            Dictionary<string, string[]> values = new Dictionary<string, string[]>
            {
                ["user"] = args.Take(1).ToArray(),
                ["password"] = args.Skip(1).Take(1).ToArray(),
                ["userAttributeRequest"] = args.Skip(2).ToArray()
            };
            AuthCode authCode = module.auth(values, out string[] logMessages);
            Console.WriteLine(module.getName() + ": " + module.getDescription());
            Console.WriteLine(authCode.code);
            // Prepend puts groups first, Except drops password so it is never printed even if
            // requested, and Where skips names the module added no value for.
            foreach (string key in values["userAttributeRequest"].Prepend("groups").Except(new[] { "password" }).Where(values.ContainsKey))
            {
                Console.WriteLine(key + ": " + string.Join(",", values[key]));
            }
            // A null logMessages prints nothing.
            foreach (string message in logMessages ?? new string[0])
            {
                Console.WriteLine(message);
            }
        }
    }
}
