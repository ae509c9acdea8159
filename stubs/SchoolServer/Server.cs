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
            app.MapGet("/uploads/{file}", (string file) => school.Upload(file));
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

        /// <summary>Files uploaded to the upload host, by their name.</summary>
        readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>();

        public IResult Upload(string file)
        {
            lock (gate)
                return uploads.TryGetValue(file, out var bytes) ? Results.File(bytes, "application/pdf", file) : Results.NotFound();
        }

        public async Task<IResult> Answer(string name, HttpRequest request)
        {
            string regNo = Query(request, "regNo");
            string subjectID = Query(request, "subjectID");
            if (name == "api_assignment_file.php")
            {
                var file = request.HasFormContentType ? (await request.ReadFormAsync()).Files["file"] : null;
                if (file == null || file.Length == 0)
                    return Results.Text("error: no file was sent", "text/plain");
                using var bytes = new MemoryStream();
                await file.CopyToAsync(bytes);
                lock (gate)
                    uploads[Path.GetFileName(file.FileName)] = bytes.ToArray();
                return Results.Text("success", "text/plain");
            }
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
                        return Xml(InClass("schedule", regNo).Where(c => Text(c, "day") == Query(request, "day")), "day", "class_number", "subjectName", "empName");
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
                    case "subject_info":
                        return Json(InClass("subjects", regNo), "subjectID", "subjectName", "empID", "empName", "classID");
                    case "subject_contents":
                        return Json(Table("subjects").Where(c => Text(c, "subjectID") == subjectID), "subjectID", "subjectName", "subjectCode", "creditHours", "subjectContents");
                    case "assignment_view":
                        return Json(Table("assignments").Where(a => Text(a, "subjectID") == subjectID), "assignmentID", "assignmentNo", "fileName", "description", "deadline", "date");
                    case "assignment_answer":
                        var answers = Table("answers").Where(a => Text(a, "regNo") == regNo && Text(a, "assignmentID") == Query(request, "assignmentID")).ToList();
                        if (answers.Count == 0)
                            return Results.Text("{\"submitStatus\":\"No\"}", "application/json");
                        return Json(answers, "answerID", "assignmentID", "description", "subjectName", "answer_date", "answer", "fileName", "answer_status", "feedback", "marks", "submitStatus");
                    case "api_assignment_insert":
                        return InsertAnswer(regNo, Query(request, "assignmentID"), Query(request, "answer"));
                    case "student_attendance":
                        return Attendance(regNo, subjectID);
                    case "materials_study":
                    case "materials_course_policy":
                    case "materials_slides":
                    case "materials_videos":
                    case "materials_podcast":
                        return Xml(Materials(name.Substring("materials_".Length), subjectID), "date", "title", "fileName");
                    case "materials_links":
                        return Xml(Materials(Query(request, "type"), subjectID), "date", "title", "URL");
                    case "result":
                        return Xml(Table("results").Where(r => Text(r, "regNo") == regNo), "semester", "resultDate", "fileName");
                    case "gdb_topic":
                        return Json(Table("topics").Where(t => Text(t, "subjectID") == subjectID), "gdbID", "empID", "startDate", "endDate", "title", "description");
                    case "gdb_live":
                        return Json(Table("comments").Where(c => Text(c, "gdbID") == Query(request, "gdbID")), "description", "date", "userType", "userID", "userName");
                    case "gdb_insert":
                        var writer = Student(regNo);
                        bool topic = Table("topics").Any(t => Text(t, "gdbID") == Query(request, "gdbID"));
                        return Insert("comments", writer != null && topic && Query(request, "d").Trim() != "", new JsonObject
                        {
                            ["gdbID"] = Query(request, "gdbID"), ["description"] = Query(request, "d"), ["date"] = Today,
                            ["userType"] = "Student", ["userID"] = regNo, ["userName"] = writer == null ? "" : Text(writer, "studentName"),
                        });
                    case "question_view":
                        return Xml(Table("questions").Where(q => Text(q, "regNo") == regNo && Text(q, "subjectID") == subjectID && Text(q, "empID") == Query(request, "empID")),
                            "regNo", "question_date", "question_details", "question_status", "response_date", "response", "empID", "subjectID");
                    case "question_insert":
                        return Insert("questions", Student(regNo) != null && Query(request, "q").Trim() != "", new JsonObject
                        {
                            ["regNo"] = regNo, ["question_date"] = Today, ["question_details"] = Query(request, "q"), ["question_status"] = "Pending",
                            ["response_date"] = "", ["response"] = "", ["empID"] = Query(request, "empID"), ["subjectID"] = subjectID,
                        });
                }
            }
            return Results.NotFound();
        }

        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        JsonObject Student(string regNo) => Table("students").FirstOrDefault(s => Text(s, "regNo") == regNo);

        /// <summary>The records of a table that belong to the student's class; none for an unknown regNo.</summary>
        IEnumerable<JsonObject> InClass(string table, string regNo)
        {
            string classID = Student(regNo) is JsonObject student ? Text(student, "classID") : null;
            return Table(table).Where(r => Text(r, "classID") == classID);
        }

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

        /// <summary>A subject's materials of one kind: study, course_policy, slides, videos, podcast, or a link type 5 to 9.</summary>
        IEnumerable<JsonObject> Materials(string kind, string subjectID) =>
            Table("materials").Where(m => Text(m, "kind") == kind && Text(m, "subjectID") == subjectID);

        /// <summary>The student's totals in a subject, counted from the attendance records.</summary>
        IResult Attendance(string regNo, string subjectID)
        {
            var subject = Table("subjects").FirstOrDefault(c => Text(c, "subjectID") == subjectID);
            var records = Table("attendance").Where(a => Text(a, "regNo") == regNo && Text(a, "subjectID") == subjectID).ToList();
            if (subject == null || records.Count == 0)
                return Results.Text("{\"error\":\"no attendance recorded\"}", "application/json");
            int present = records.Count(a => Text(a, "status") == "present");
            var totals = new JsonObject
            {
                ["subjectName"] = Text(subject, "subjectName"),
                ["totalClass"] = records.Count.ToString(),
                ["present"] = present.ToString(),
                ["absent"] = records.Count(a => Text(a, "status") == "absent").ToString(),
                ["leave"] = records.Count(a => Text(a, "status") == "leave").ToString(),
                ["percentage"] = (100.0 * present / records.Count).ToString("F2", System.Globalization.CultureInfo.InvariantCulture),
            };
            return Results.Text(totals.ToJsonString(), "application/json");
        }

        /// <summary>
        /// Records the student's answer to an assignment with the address of the file that the
        /// app uploaded for it, which it names "assignmentID-regNo-m.pdf".
        /// </summary>
        IResult InsertAnswer(string regNo, string assignmentID, string answer)
        {
            var assignment = Table("assignments").FirstOrDefault(a => Text(a, "assignmentID") == assignmentID);
            string file = assignmentID + "-" + regNo + "-m.pdf";
            bool valid = Student(regNo) != null && assignment != null && uploads.ContainsKey(file);
            var subject = valid ? Table("subjects").First(c => Text(c, "subjectID") == Text(assignment, "subjectID")) : null;
            return Insert("answers", valid, valid ? new JsonObject
            {
                ["answerID"] = (Table("answers").Count() + 1).ToString(), ["regNo"] = regNo, ["assignmentID"] = assignmentID,
                ["description"] = Text(assignment, "description"), ["subjectName"] = Text(subject, "subjectName"),
                ["answer_date"] = Today, ["answer"] = answer, ["fileName"] = "http://lms.university.example/uploads/" + file,
                ["answer_status"] = "Submitted", ["feedback"] = "", ["marks"] = "", ["submitStatus"] = "Yes",
            } : null);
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
