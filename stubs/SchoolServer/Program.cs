// Replacement for the school's web service (api.school.example) and its upload host
// (lms.university.example), which can't be had here. The phone stand-in sends the app's requests
// here as to an HTTP proxy, with absolute URLs; each is served by its path, whatever host it names.
// Start: dotnet run --project stubs/SchoolServer -- --urls http://127.0.0.1:5080
namespace SchoolServer
{
    public static class Program
    {
        public static void Main(string[] args) => Server.Create(args).Run();
    }
}
