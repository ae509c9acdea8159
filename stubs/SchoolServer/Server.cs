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
                    case "student_info":
                        return Xml(Table("students").Where(s => Text(s, "regNo") == regNo), StudentFields);
                    case "student_monthly_fee":
                        return Xml(Table("fees").Where(f => Text(f, "regNo") == regNo), "feeMasterID", "regNo", "feeDate", "description", "month", "year", "sequence");
                    case "class_schedule":
                        string classID = Student(regNo) is JsonObject student ? Text(student, "classID") : null;
                        return Xml(Table("schedule").Where(c => Text(c, "classID") == classID && Text(c, "day") == Query(request, "day")), "day", "class_number", "subjectName", "empName");
                    case "library":
                        var fields = Table("fields").Select(f => new JsonObject
                        {
                            ["fieldID"] = Text(f, "fieldID"),
                            ["fieldName"] = Text(f, "fieldName"),
                            ["total_books"] = Table("books").Count(b => Text(b, "fieldID") == Text(f, "fieldID")).ToString(),
                        });
                        return Json(fields, "fieldID", "fieldName", "total_books");
                    case "library_search_title":
                        return Books("title", Query(request, "title"));
                    case "library_search_isbn":
                        return Books("isbn", Query(request, "isbn"));
                    case "library_search_author":
                        return Books("authorName", Query(request, "author"));
                    case "complaint_view":
                        return Xml(Table("complaints").Where(c => Text(c, "regNo") == regNo), "regNo", "complaint_date", "complaint_details", "complaint_status", "response_date", "response");
                    case "complaint_insert":
                        return Insert("complaints", Student(regNo) != null && Query(request, "details").Trim() != "", new JsonObject
                        {
                            ["regNo"] = regNo, ["complaint_date"] = Today, ["complaint_details"] = Query(request, "details"),
                            ["complaint_status"] = "Pending", ["response_date"] = "", ["response"] = "",
                        });
                    case "faq":
                        return Xml(Table("faqs"), "faqID", "question", "answer");
                }
            }
            return Results.NotFound();
        }

        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        JsonObject Student(string regNo) => Table("students").FirstOrDefault(s => Text(s, "regNo") == regNo);

        /// <summary>The books whose field (title, isbn or authorName) contains the typed text, any case.</summary>
        IResult Books(string field, string text)
        {
            var books = Table("books").Where(b => Text(b, field).Contains(text.Trim(), StringComparison.OrdinalIgnoreCase)).Select(b =>
            {
                var book = b.DeepClone().AsObject();
                book["fieldName"] = Text(Table("fields").First(f => Text(f, "fieldID") == Text(b, "fieldID")), "fieldName");
                return book;
            });
            return Json(books, "bookID", "title", "authorName", "isbn", "fieldName", "fileName");
        }

        /// <summary>Stores a new record when the request is valid; the reply says success or error.</summary>
        IResult Insert(string table, bool valid, JsonObject record)
        {
            if (!valid)
                return Results.Text("<root><error>the record was not stored</error></root>", "text/xml");
            data[table].AsArray().Add(record);
            return Results.Text("<root><result>success</result></root>", "text/xml");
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
