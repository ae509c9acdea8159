/*
 * Opens one of the signed-in student's subjects and checks every page reached from its detail
 * buttons. The Subject helper puts the menu and row choice before each test's own commands, so
 * every run starts on the subject's detail page. Tests that post or upload use a unique text or
 * file, then look for it where the phone returns. One test runs against a server stopped
 * mid-session to check the alert.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static StudentPortal.Tests.PhoneSession;

namespace StudentPortal.Tests
{
    public class SubjectTests
    {
        /// <summary>
        /// Rows are chosen by the number printed in the list, so row 1 is the first subject shown.
        /// </summary>
        static string[] Subject(int row, params string[] lines) => new[] { "menu My Subjects", "select " + row }.Concat(lines).ToArray();

        [Fact]
        public void MySubjectsListsTheStudentsSubjectsAndOpensOne()
        {
            // The subject list is printed exactly once. Each button label is matched with its
            // trailing newline, so a longer label would fail.
            string screen = SignedIn("sara", "sara456", Subject(2));
            string list = Pages(screen, "Master > Courses\n").Single();
            Assert.Contains("1. Principles of Marketing | Dr. Farida Sultani", list);
            Assert.Contains("2. Financial Accounting | Prof. Wahid Rahimi", list);
            Assert.DoesNotContain("Data Structures", list);
            string details = LastPage(screen);
            Assert.StartsWith("== Master > CourseDetails", details);
            foreach (var button in new[] { "Assignments And Quizes", "Attandance", "Course Contents", "Course Meterials", "Results", "Discussion Boards", "Ask Question" })
                Assert.Contains("button: " + button + "\n", details);
        }

        [Fact]
        public void AssignmentsShowTheirStateAndOpenTheSubmittedAnswer()
        {
            // Row 1 shows three states: open for submitting while its deadline lies ahead, locked,
            // and already submitted. Download 2 opens the locked assignment's file, and View
            // Assignment 3 opens the stored answer with its marks.
            string screen = SignedIn("ahmad", "ahmad123", Subject(1, "tap Assignments And Quizes", "tap Download 2", "tap View Assignment 3", "tap Download Assignment"));
            string list = Pages(screen, "Master > Assignment\n").First();
            Assert.Contains("1. Assig No:1 | Submit (tap) | Date: 2026-12-01 | Deadline: 2035-06-30", list);
            Assert.Contains("2. Assig No:2 | Assignment Locked (tap)", list);
            Assert.Contains("3. Assig No:3 | View Assignment (tap)", list);
            Assert.Contains("OPEN http://lms.university.example/assignments/ds-assignment-2.pdf\n", screen);
            string answer = LastPage(screen);
            Assert.StartsWith("== Master > AssignmentView", answer);
            Assert.Contains("label: The tree keeps its keys sorted; an in-order walk prints them.\n", answer);
            Assert.Contains("label: 9/10\n", answer);
            // EndsWith proves the uploaded file was the last thing opened, the answer page was
            // printed right after it, and nothing followed.
            Assert.EndsWith("OPEN http://lms.university.example/uploads/3-CS-1001-m.pdf\n" + answer, screen);
            Assert.Contains("1. Assig No:1 | Submit (tap) | Date: 2026-12-05 | Deadline: 2035-06-30 | Description: Design the tables of a small library and fix the error",
                LastPage(SignedIn("ahmad", "ahmad123", Subject(2, "tap Assignments And Quizes"))));
        }

        [Fact]
        public void LockedAssignmentRefusesTheUpload()
        {
            // Tapping a locked assignment only raises the deadline alert. The last page is still
            // the assignment list.
            string screen = SignedIn("ahmad", "ahmad123", Subject(1, "tap Assignments And Quizes", "tap Assignment Locked 2"));
            Assert.Contains("ALERT Alert: The Deadline has already crossed, you cannot upload the assignment.", screen);
            Assert.StartsWith("== Master > Assignment\n", LastPage(screen));
        }

        [Fact]
        public void SubmittedAssignmentIsUploadedAndThenViewed()
        {
            // Two temporary files are made, one with PDF text and one empty. ChangeExtension turns
            // answer-GUID.pdf into answer-GUID.empty.pdf, so both share the unique name.
            string pdf = Path.Combine(Path.GetTempPath(), "answer-" + Guid.NewGuid().ToString("N") + ".pdf");
            string empty = Path.ChangeExtension(pdf, ".empty.pdf");
            File.WriteAllText(pdf, "%PDF-1.4 linked list answer");
            File.WriteAllText(empty, "");
            // The line after each Attach PDF Only is read as the file picker's answer. The empty
            // file is tried first and must fail. Then the real one is attached, details are typed,
            // and the assignment is submitted.
            string screen = SignedIn("omid", "omid789", Subject(1, "tap Assignments And Quizes", "tap Submit 1", "tap Attach PDF Only", empty, "tap Submit Assignment",
                "tap Attach PDF Only", pdf, "type txtDetails Nodes are inserted and deleted in one walk", "tap Submit Assignment", "tap View Assignment 1", "tap Download Assignment"));
            // After the failed upload, the alert is followed at once by the submit page again.
            Assert.Contains("ALERT Upload Fail Error: Sorry,File Could not be uploaded. please try again\n== Master > AssignmentSubmit", screen);
            Assert.Contains("file to attach:\n", screen);
            Assert.Contains("label lblPath: " + pdf + "\n", screen);
            // The last assignment list, printed after the upload, must show row 1 as submitted.
            Assert.Contains("1. Assig No:1 | View Assignment (tap)", Pages(screen, "Master > Assignment\n").Last());
            string answer = LastPage(screen);
            Assert.Contains("label: Nodes are inserted and deleted in one walk\n", answer);
            Assert.Contains("label: " + DateTime.Today.ToString("yyyy-MM-dd") + "\n", answer);
            Assert.Contains("OPEN http://lms.university.example/uploads/1-CS-1003-m.pdf\n", screen);
        }

        [Fact]
        public void AttendanceCountsTheStudentsRecords()
        {
            // With 10 classes, 6 present, 3 absent and 1 leave, the percentage is 6 / 10 = 60.00
            // %. So leave does not count as present.
            string page = LastPage(SignedIn("omid", "omid789", Subject(1, "tap Attandance")));
            Assert.Contains("label: CS-1003", page);
            Assert.Contains("1. Data Structures | Total Classes : | 10 | Present : | 6 | Absent : | 3 | Leave : | 1 | Percentage | 60.00 %", page);

            // A separate server stops just before Attandance is read. The page still opens, but
            // loading its rows ends in an alert whose text is not pinned down.
            string offline = ServerStopsBefore("tap Attandance", Subject(1, "tap Attandance"));
            Assert.Contains("ALERT Alert: ", offline);
            Assert.StartsWith("== Master > SubjectAttendance", LastPage(offline));
        }

        [Fact]
        public void CourseContentsShowTheSubject()
        {
            // The contents are printed in an editor, and the & in the seeded text must come
            // through unchanged.
            string page = LastPage(SignedIn("ahmad", "ahmad123", Subject(2, "tap Course Contents")));
            Assert.Contains("Subject Code : | CS-211 | Subject Name : | Database Systems | Credit Hours : | 3", page);
            Assert.Contains("editor: Week 1: the relational model.", page);
            Assert.Contains("Week 4: transactions & error recovery. Week 5: indexes.", page);
        }

        [Fact]
        public void CourseMaterialsOfEachKindOpenTheirLinks()
        {
            var kinds = new[]
            {
                ("Study Meterials", "db-relational-model.pdf", "OPEN http://mis.university.example//study-files//db-relational-model.pdf"),
                ("Course Policy", "db-policy.pdf", "OPEN http://mis.campus.example//study-files//db-policy.pdf"),
                ("Slides", "db-slides-4.pptx", "OPEN http://portal.example//study-files//db-slides-4.pptx"),
                ("Videos", "http://lms.example/study-files/db-transactions.mp4", "OPEN http://lms.example/study-files/db-transactions.mp4"),
                ("Drop Box", "dropbox/db-sample.sql", "OPEN http://mis.campus.example//study-files//dropbox/db-sample.sql"),
                ("Google Drive", "gdrive/db-schemas.pdf", "OPEN http://mis.campus.example//study-files//gdrive/db-schemas.pdf"),
                ("One Drive", "onedrive/db-queries.pdf", "OPEN http://mis.university.example//study-files//onedrive/db-queries.pdf"),
                ("Slide Share", "slideshare/db-indexes", "OPEN http://mis.university.example//study-files//slideshare/db-indexes"),
                ("Podcasts(Audio)", "db-keys-podcast.mp3", "OPEN http://lms-portal.example//study-files//db-keys-podcast.mp3"),
                ("Youtube Links", "db-index-demo", "web: https://www.youtube.com/watch?v=db-index-demo"),
            };
            // For each kind, the test opens materials, picks the kind, taps the link, then goes
            // back twice to the detail page. This lets all ten kinds run in one session.
            string screen = SignedIn("ahmad", "ahmad123", Subject(2, kinds.SelectMany(k => new[] { "tap Course Meterials", "tap " + k.Item1, "tap " + k.Item2, "back", "back" }).ToArray()));
            foreach (var (_, link, opened) in kinds)
            {
                // A bare file name opens under a server address with a study-files folder, and the
                // address differs by kind. A full address opens unchanged. A Youtube id is shown
                // as a web page instead of being opened.
                Assert.Contains("| Link | " + link + " (tap)", screen);
                Assert.Contains(opened + "\n", screen);
            }
            Assert.DoesNotContain("ds-", screen);
        }

        [Fact]
        public void ResultsListTheStudentsSemestersAndOpenTheFile()
        {
            // Only one semester's result is listed for this student, and Download Result 1 opens
            // its file.
            string screen = SignedIn("sara", "sara456", Subject(1, "tap Results", "tap Download Result 1"));
            Assert.Contains("1. Semester : | 4 | Date : | 2026-07-14 | Link : | Download Result (tap)", LastPage(screen));
            Assert.DoesNotContain("2. Semester", LastPage(screen));
            Assert.Contains("OPEN http://mis.university.example/results/BA-2002-semester-4.pdf\n", screen);
        }

        [Fact]
        public void DiscussionBoardShowsTopicsCommentsAndTakesAComment()
        {
            // The comment holds & and = plus a GUID. So the exact match shows it arrives whole,
            // and it finds this run's entry among earlier ones.
            string comment = "Q&A: my output = error " + Guid.NewGuid().ToString("N");
            string screen = SignedIn("ahmad", "ahmad123", Subject(1, "tap Discussion Boards", "select 1", "tap Add New Comment", "type txtComment " + comment, "tap Submit Comment"));
            // The second topic's row ends with its description. select 1 then opens the first
            // topic's comments.
            string board = Pages(screen, "Master > DiscussionBoard\n").Single();
            Assert.Contains("1. StartDate: 2026-12-01 | EndDate: 2026-12-20 | Arrays or linked lists?", board);
            Assert.Contains("2. StartDate: 2026-12-05 | EndDate: 2026-12-24 | Stack output & errors | Description :Post the output of your stack program and any error you met.", board);
            string comments = LastPage(screen);
            Assert.StartsWith("== Master > DiscussionBoardComments", comments);
            Assert.Contains("label: When would you pick a linked list over an array?", comments);
            Assert.Contains("1. CS-1003:Omid Noori - 2026-12-02 | Linked lists win when we insert in the middle often.", comments);
            // The new comment shows the student's code and name, then today's date, after the
            // seeded comments.
            Assert.Contains("CS-1001:Ahmad Karimi - " + DateTime.Today.ToString("yyyy-MM-dd") + " | " + comment, comments);
            Assert.DoesNotContain("Why keys matter", screen);
        }

        [Fact]
        public void QuestionsListOpenAndTakeANewOne()
        {
            string question = "Is 2+2 & 3=3 an error " + Guid.NewGuid().ToString("N");
            // The test opens question 1, goes back, then adds a question and submits it. So the
            // first Questions page is the list before the new entry.
            string screen = SignedIn("ahmad", "ahmad123", Subject(1, "tap Ask Question", "select 1", "back", "tap Add New", "type txtQuestion " + question, "tap Submit Question"));
            string list = Pages(screen, "Master > Questions\n").First();
            Assert.Contains("1. Q. Date: | 2026-12-04 | Teacher : | E-21 | Question | Is recursion allowed in assignment 1?", list);
            Assert.DoesNotContain("pairs", list);
            string details = Pages(screen, "Master > QuestionDetails").Single();
            Assert.Contains("label: Yes, recursion is fine.", details);
            // The picker lists the student's subjects with the current one in brackets, which
            // matches the subject opened from row 1.
            Assert.Contains("picker pkr: [Data Structures] | Database Systems | Discrete Mathematics", Pages(screen, "Master > QuestionAdd").First());
            Assert.Contains("Question | " + question + " | Q. Status | Pending", LastPage(screen));
        }
    }
}
