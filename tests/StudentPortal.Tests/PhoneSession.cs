using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

// The app keeps its state in statics (GlobalStudent, Application.Current), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StudentPortal.Tests
{
    /// <summary>
    /// Drives the app through the phone stand-in, from new App(), against the school server
    /// replacement started once on a free loopback port.
    /// </summary>
    static class PhoneSession
    {
        static readonly Lazy<string> server = new Lazy<string>(() => StartServer().Urls.First());

        static WebApplication StartServer()
        {
            var app = SchoolServer.Server.Create(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>Types the commands (and file-picker answers), one a line; returns all the phone printed.</summary>
        public static string Run(params string[] lines) => RunOn(server.Value, null, lines);

        /// <summary>Signs in as ahmad on a server of its own, which stops just before the given command is typed.</summary>
        public static string ServerStopsBefore(string command, params string[] lines)
        {
            var app = StartServer();
            return RunOn(app.Urls.First(), line => { if (line == command) Task.Run(() => app.StopAsync()).GetAwaiter().GetResult(); },
                SignIn("ahmad", "ahmad123", lines));
        }

        static string RunOn(string address, Action<string> typed, string[] lines)
        {
            var input = Console.In;
            var output = Console.Out;
            var screen = new StringWriter();
            try
            {
                Console.SetIn(new Keyboard(string.Join("\n", lines.Append("quit")) + "\n", typed));
                Console.SetOut(screen);
                int code = Phone.Program.Main(new[] { address });
                Assert.True(code == 0, screen.ToString());
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return screen.ToString();
        }

        /// <summary>Signs in as the given seeded student, then types the commands.</summary>
        public static string SignedIn(string user, string password, params string[] lines) => Run(SignIn(user, password, lines));

        static string[] SignIn(string user, string password, string[] lines) =>
            new[] { "type txtUserName " + user, "type txtPassword " + password, "tap Login" }.Concat(lines).ToArray();

        /// <summary>The typed lines; each is shown to the given action before the phone reads it.</summary>
        class Keyboard : StringReader
        {
            readonly Action<string> typed;

            public Keyboard(string text, Action<string> typed) : base(text) => this.typed = typed;

            public override string ReadLine()
            {
                string line = base.ReadLine();
                typed?.Invoke(line);
                return line;
            }
        }

        /// <summary>Every page printed whose header starts with the given text, in order.</summary>
        public static string[] Pages(string screen, string header) => screen.Split("== ").Where(p => p.StartsWith(header)).ToArray();

        /// <summary>The last page printed: from its last "== " header to the end.</summary>
        public static string LastPage(string screen) => screen.Substring(screen.LastIndexOf("== ", StringComparison.Ordinal));
    }
}
