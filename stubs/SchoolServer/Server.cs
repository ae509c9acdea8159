// Part of the school server replacement: loads the seed data (school.json beside it) into memory
// and answers each endpoint from that data and the request's parameters.
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SchoolServer
{
    public static class Server
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var school = new School(Path.Combine(AppContext.BaseDirectory, "school.json"));
            app.Map("/{name}", (string name, HttpRequest request) => school.Answer(name, request));
            return app;
        }
    }

    class School
    {
        readonly JsonObject data;
        readonly object gate = new object();

        public School(string seedFile)
        {
            data = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
        }

        IEnumerable<JsonObject> Table(string name) => data[name].AsArray().Select(r => r.AsObject());

        static string Text(JsonObject record, string field) => record[field]?.ToString() ?? "";

        static string Query(HttpRequest request, string key) => request.Query[key].ToString();

        public async Task<IResult> Answer(string name, HttpRequest request)
        {
            string regNo = Query(request, "regNo");
            lock (gate)
            {
                switch (name)
                {
                    case "student_login":
                        return Xml(Table("students").Where(s => Text(s, "userName") == Query(request, "userName") && Text(s, "password") == Query(request, "password")), StudentFields);
                    case "notice_board":
                        return Json(Table("notices").Where(n => Text(n, "regNo") == regNo), "title", "description", "date");
                }
            }
            return Results.NotFound();
        }

        static readonly string[] StudentFields = { "kankorStudentID", "regNo", "studentName", "fatherName", "grandFatherName", "contact", "email", "tazkera", "dateOfBirth", "picture", "gender", "programID", "programName", "batchID", "shift", "section", "semester" };

        /// <summary>
        /// The XML reply: one root element whose records are named by their index, &lt;0&gt;,
        /// &lt;1&gt; and so on; no record gives an error element.
        /// </summary>
        static IResult Xml(IEnumerable<JsonObject> records, params string[] fields)
        {
            var xml = new StringBuilder("<root>");
            int index = 0;
            foreach (var record in records)
            {
                xml.Append('<').Append(index).Append('>');
                foreach (var field in fields)
                    xml.Append('<').Append(field).Append('>').Append(SecurityElement.Escape(Text(record, field))).Append("</").Append(field).Append('>');
                xml.Append("</").Append(index++).Append('>');
            }
            if (index == 0)
                xml.Append("<error>no record found</error>");
            return Results.Text(xml.Append("</root>").ToString(), "text/xml");
        }

        /// <summary>The JSON reply: {"output":[records]}; no record gives {"error":…}.</summary>
        static IResult Json(IEnumerable<JsonObject> records, params string[] fields)
        {
            var output = new JsonArray(records.Select(r => (JsonNode)Pick(r, fields)).ToArray());
            var reply = output.Count == 0 ? new JsonObject { ["error"] = "no record found" } : new JsonObject { ["output"] = output };
            return Results.Text(reply.ToJsonString(), "application/json");
        }

        static JsonObject Pick(JsonObject record, string[] fields)
        {
            var picked = new JsonObject();
            foreach (var field in fields)
                picked[field] = Text(record, field);
            return picked;
        }
    }
}
