/*
 * Builds the screen with ten blank name rows bound to an adapter that edits the same
 * Addparentsitem objects, so the list read at Save holds what was typed. Save drops empty rows,
 * checks the network, turns each name into a first and last name pair, and posts them all in one
 * addStudents request for the class id taken from the intent. Only after the server answers with
 * JSON does it fetch the roster again, toast the count and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The "Add students" screen of a class ("Title", "GroupId"): one editable name row each
    /// (AddWithoutChildParentAdapter); Save sends the rows that hold a name, split into first and
    /// last name at the first space, and reloads the class's roster.
    /// </summary>
    [Activity(Label = "Add students", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddStudentsActivity : BaseSolderelFragmentActivity
    {
        string GroupId;
        List<Addparentsitem> lstStudents = new List<Addparentsitem>();
        AddWithoutChildParentAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.AddStudentsLayout);
                GroupId = Intent.GetStringExtra("GroupId");
                FindViewById<TextView>(Resource.Id.txtAddStudentsTitle).Text = Intent.GetStringExtra("Title") ?? string.Empty;
                // Ten fixed rows; this screen never adds or removes rows.
                for (int i = 0; i < 10; i++)
                {
                    lstStudents.Add(new Addparentsitem());
                }
                adapter = new AddWithoutChildParentAdapter(this, lstStudents);
                var rvAddStudents = FindViewById<RecyclerView>(Resource.Id.rvAddStudents);
                rvAddStudents.SetLayoutManager(new LinearLayoutManager(this));
                rvAddStudents.SetAdapter(adapter);
                FindViewById<Button>(Resource.Id.btnSaveStudents).Click += BtnSaveStudents_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        async void BtnSaveStudents_Click(object sender, EventArgs e)
        {
            try
            {
                // Blank rows are skipped. If every row is blank, a toast asks for names and
                // nothing is sent.
                var names = lstStudents.Where(x => !string.IsNullOrEmpty(x.ChildName)).ToList();
                if (names.Count == 0)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.add_students_none));
                    return;
                }
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.alertNetwork));
                    return;
                }
                var students = new JArray();
                foreach (var item in names)
                {
                    // Trimmed first, so leading spaces can't put the split at position 0. Example:
                    // "Ana Maria Lopez" splits at index 3 into "Ana" and "Maria Lopez"; "Cher" has
                    // no space and gives "Cher" with an empty last name.
                    var name = item.ChildName.Trim();
                    int space = name.IndexOf(' ');
                    // The adapter's fname and lname fields hold each name in turn before it is
                    // copied into the JSON.
                    adapter.fname = space > 0 ? name.Substring(0, space) : name;
                    adapter.lname = space > 0 ? name.Substring(space + 1).Trim() : string.Empty;
                    students.Add(new JObject { { "firstName", adapter.fname }, { "lastName", adapter.lname } });
                }
                // Body sent for GroupId:
                // {"action":"addStudents","students":[{"firstName":..,"lastName":..},...]}.
                var result = await APIClient.Instance.AddStudentsAndParents(GroupId, new JObject { { "action", "addStudents" }, { "students", students } }, Util.IsDemo);
                // Any answer not starting with "{" counts as an error message and is shown as is,
                // or the common error text when empty. The screen stays open so the names can be
                // sent again.
                if (!result.StartsWith("{"))
                {
                    Util.CustomToastShort(this, string.IsNullOrEmpty(result) ? Resources.GetString(Resource.String.commonerrormsg) : result);
                    return;
                }
                // Awaited before the toast and Finish, so the roster reload is done by the time
                // this screen closes.
                await APIClient.Instance.GetAllClassStudentAsync(GroupId, Util.IsDemo);
                // The number shown is the count of rows sent, not a count reported by the server.
                Util.CustomToastShort(this, string.Format(Resources.GetString(Resource.String.add_students_saved), names.Count));
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnSaveStudents_Click", ex);
            }
        }
    }
}
