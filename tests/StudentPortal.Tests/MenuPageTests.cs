/*
 * Signs in as seeded students and opens each menu page that shows the student's own data. Each
 * test checks exact row text on the printed page, and usually one row that belongs to no one
 * signed in and must be absent.
 */
using System;
using Xunit;
using static StudentPortal.Tests.PhoneSession;

namespace StudentPortal.Tests
{
    public class MenuPageTests
    {
        [Fact]
        public void PersonalInfoShowsTheStudentsRecord()
        {
            // Each row prints captions and values separated by bars, so the whole record is
            // matched as one string. The absent name shows that only the signed-in student's
            // record is listed.
            string page = LastPage(SignedIn("sara", "sara456", "menu Personal Info"));
            Assert.Contains("1. StudentID : | K-2417 | Student Name : | Sara Ahmadi | Father Name : | Jawad", page);
            Assert.Contains("programName: | Business Administration | shift: | Evening | section : | B | semester : | 5", page);
            Assert.DoesNotContain("Ahmad Karimi", page);
        }

        [Fact]
        public void FeeInfoListsTheStudentsVouchers()
        {
            // Vouchers are numbered from 1 in the order shown. Voucher 5101 must not appear among
            // them.
            string page = LastPage(SignedIn("sara", "sara456", "menu Fee Info"));
            Assert.Contains("label: BA-2002", page);
            Assert.Contains("1. Voucher# : 6201 | Date:2026-10-07 | Details :  Tuition fee, semester 5, full", page);
            Assert.Contains("2. Voucher# : 6202", page);
            Assert.DoesNotContain("5101", page);
        }

        [Fact]
        public void ScheduleDayShowsTheClassesOfTheStudentsClass()
        {
            // Tapping a day opens a detail page titled with that day. Row 2 shows class number 3,
            // so the class number is the stored one, not the row count.
            string page = LastPage(SignedIn("ahmad", "ahmad123", "menu My Schedule", "tap MONDAY"));
            Assert.StartsWith("== Master > ScheduleDetail", page);
            Assert.Contains("label lblTitle: MONDAY", page);
            Assert.Contains("1. Class Number : 1 | Database Systems | Dr. Nasir Popal", page);
            Assert.Contains("2. Class Number : 3 | Data Structures | Prof. Hamid Azizi", page);
            Assert.DoesNotContain("Financial Accounting", page);
        }

        [Fact]
        public void LibraryCountsBooksAndSearchesTitleIsbnAndAuthor()
        {
            // The title is typed in lower case and the author in upper case, so the search must
            // ignore case. The ISBN text is only the start of a number. After each search, back
            // returns to the library page so the next field can be typed there.
            string screen = SignedIn("ahmad", "ahmad123", "menu Online Library",
                "type txtTitle database", "tap Search By Title", "tap Download 1", "back",
                "type txtISBN 978020", "tap Search By ISBN", "back",
                "type txtAuthorName KOTLER", "tap Search By AuthorName");
            // The trailing newline keeps this header from matching the LibrarySearch pages.
            var library = Pages(screen, "Master > Library\n");
            Assert.Contains("1. Title : Computer Science | Total Books : 3", library[0]);
            Assert.Contains("3. Title : Mathematics | Total Books : 1", library[0]);
            // The ISBN search's list is looked for at index 2. So one more results page is
            // expected between it and the title search, around the download and back.
            var results = Pages(screen, "Master > LibrarySearch\n");
            Assert.Contains("1. bookID | 102 | title | Database System Concepts | authorName | Abraham Silberschatz", results[0]);
            Assert.DoesNotContain("2. ", results[0]);
            Assert.Contains("OPEN http://library.school.example/books/database-system-concepts.pdf\n", screen);
            Assert.Contains("1. bookID | 301 | title | Concrete Mathematics", results[2]);
            Assert.DoesNotContain("2. ", results[2]);
            Assert.Contains("1. bookID | 201 | title | Marketing Management | authorName | Philip Kotler", LastPage(screen));
        }

        [Fact]
        public void LibrarySearchThatMatchesNothingShowsAnEmptyList()
        {
            string page = LastPage(SignedIn("ahmad", "ahmad123", "menu Online Library", "type txtTitle C++", "tap Search By Title"));
            Assert.StartsWith("== Master > LibrarySearch", page);
            Assert.Contains("list lvBooks: (empty)", page);
        }

        [Fact]
        public void ComplaintsListTheStudentsOwnAndTakeANewOne()
        {
            // The text carries & and =, and the exact match below proves it arrives whole. The
            // GUID keeps it apart from complaints added by earlier tests on the shared server.
            string text = "Fees & fines = error in my account " + Guid.NewGuid().ToString("N");
            string screen = SignedIn("ahmad", "ahmad123", "menu Complaints", "tap Add New", "type txtComplaint " + text, "tap Submit Compalint");
            string page = LastPage(screen);
            Assert.StartsWith("== Master > Complaint\n", page);
            Assert.Contains("1. Comp.Date: 2026-11-20 | Status:Resolved | Complaint :The projector in room 12 does not work.", page);
            // After Submit, the phone is back on the list, where the new complaint has today's
            // date and Pending status.
            Assert.Contains("Comp.Date: " + DateTime.Today.ToString("yyyy-MM-dd") + " | Status:Pending | Complaint :" + text, page);
            Assert.DoesNotContain("evening bus", page);
        }

        [Fact]
        public void FaqOpensTheQuestionWithItsAnswer()
        {
            // The list rows are checked in the whole screen, because the last page is the detail
            // page of question 3.
            string screen = SignedIn("omid", "omid789", "menu FAQs", "select 3");
            Assert.Contains("2. When are the fee vouchers due?", screen);
            Assert.Contains("4. What if the portal shows an error?", screen);
            string page = LastPage(screen);
            Assert.StartsWith("== Master > FAQDetails", page);
            Assert.Contains("label: How many absences are allowed?", page);
            Assert.Contains("label: A student with attendance below 75 percent in a subject may not sit its final exam.", page);
        }
    }
}
