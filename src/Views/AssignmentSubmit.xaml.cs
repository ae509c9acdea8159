/*
 * Lets a student pick a PDF and submit it against one assignment. Picking a file builds a
 * multipart form, stores it in a field and enables the submit button. Submitting posts that form
 * and, if the reply text contains "success", sends a second request carrying the registration
 * number, assignment ID and typed answer, then leaves the page. The form and the assignment ID are
 * state shared by the picker and submit handlers, so a file must be picked before submit can run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using TALVANIA.Models;
using System.Linq;

namespace TALVANIA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentSubmit : ContentPage
    {
        FileData filedata = new FileData();
        byte[] data;
        string filename = "";
        string g_assigmentID = "";
        HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Replaced on each pick, so only the most recently picked file is ever posted.
        /// </summary>
        MultipartFormDataContent formData = new MultipartFormDataContent();

        public AssignmentSubmit(string assignmentid)
        {
            InitializeComponent();
            g_assigmentID = assignmentid;
            // Submit stays disabled until PickFileFromPhone has built formData.
            btnSubmit.IsEnabled = false;
        }

        async void OnAttachFile(object sender, EventArgs e)
        {
            try
            {
                PickFileFromPhone();
            }
            catch (Exception ex)
            {
                DisplayAlert("Picking File Error", ex.Message, "OK");
            }
        }

        async void onSubmit(object sender, EventArgs e)
        {
            try
            {
                isloading.IsRunning = true;
                isloading.IsVisible = true;
                var baseUrl = "http://lms.university.example/api_assignment_file.php";
                var response = await httpClient.PostAsync(baseUrl, formData);
                // The reply body overwrites the file path shown in lblPath.
                lblPath.Text = await response.Content.ReadAsStringAsync();
                // Success is judged by a substring in the reply body, not by the HTTP status code.
                if (lblPath.Text.Trim().Contains("success"))
                {
                    // Only the answer is escaped, so an answer like "a&b" is sent as "a%26b" and
                    // cannot split into an extra parameter.
                    string parameter = "regNo=" + GlobalStudent.regNo + "&assignmentID=" + g_assigmentID + "&answer=" + Uri.EscapeDataString(txtDetails.Text ?? "");
                    string insertUrl = "http://lms.university.example/api_assignment_insert?" + parameter;
                    using (WebClient wc = new WebClient())
                    {

                        wc.Encoding = Encoding.UTF8;
                        wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        // The blocking WebClient upload of an empty body runs on a thread-pool
                        // thread so the UI thread keeps responding.
                        await Task.Run(() => wc.UploadString(insertUrl, ""));
                    }


                    isloading.IsRunning = false;
                    isloading.IsVisible = false;
                    // The page is closed only after both requests have completed on the success
                    // path.
                    await Navigation.PopAsync();
                }
                else
                {
                    DisplayAlert("Upload Fail Error", "Sorry,File Could not be uploaded. please try again", "OK");
                    isloading.IsRunning = false;
                    isloading.IsVisible = false;
                }



            }
            catch (Exception ex)
            {

                DisplayAlert("Upload To Server Error", ex.Message, "OK");
                isloading.IsRunning = false;
                isloading.IsVisible = false;

            }

        }


        async void PickFileFromPhone()
        {
            try
            {
                // The picker is limited to the PDF MIME type.
                String[] fileTypes = { "application/pdf" };
                filedata = await CrossFilePicker.Current.PickFile(fileTypes);
                data = filedata.DataArray;
                filename = filedata.FileName;
                lblPath.Text = filedata.FilePath;

                ByteArrayContent fileContent = new ByteArrayContent(data);
                // The part is sent under the field name "file" with a generated name: assignment
                // "12" and regNo "S7" give "12-S7-m.pdf", whatever the picked file was called.
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "file",
                    FileName = g_assigmentID + "-" + GlobalStudent.regNo + "-m.pdf",
                };
                // A new form on each pick keeps a repeated pick from adding a second file part.
                formData = new MultipartFormDataContent();
                formData.Add(fileContent);
                btnSubmit.IsEnabled = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Picking File Error", ex.Message, "OK");
            }

        }
    }

}
