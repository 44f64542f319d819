/*
 * Drives the program only through its windows, with each test in a new temporary folder. Start
 * points the process's current directory at that folder and opens a new main window, so a second
 * Start on the same folder reloads what the first one stored. Answer clicks a button that opens a
 * modal window and answers that window from a timer, because the click does not return until the
 * window closes. Find locates controls by their Name, and state is checked through the main
 * window's FPManager, FGenKeys and list rows.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using untBusinessObjects;
using untGenerateKeys;
using untMain;
using untPeopleForm;
using Xunit;

/// <summary>
/// The jobs of ../shared/JOBS.md through the program's own windows, each in a working directory
/// of its own; a restart is a new main window on the same directory.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own random folder.
    /// </summary>
    private readonly string FFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public JobTests()
    {
        Directory.CreateDirectory(FFolder);
    }

    private TWinForm Start()
    {
        // The current directory belongs to the whole process, so it must be set before the window
        // is built; a later Start on the same folder acts as a restart.
        Environment.CurrentDirectory = FFolder;
        TWinForm main = new TWinForm();
        main.Show();
        return main;
    }

    private static T Find<T>(Control parent, string name) where T : Control
    {
        // Searches all descendants and takes the first match; a name that matches nothing throws
        // IndexOutOfRangeException.
        return (T)parent.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Clicks the button and hands the modal window that it opens to answer, which closes it; what
    /// answer throws is thrown again here.
    /// </summary>
    private static void Answer(Control owner, string button, Action<Form> answer)
    {
        // Lists the forms already open, so the timer can tell the new dialog apart from, say, a
        // people form that was open before the click.
        ArrayList before = new ArrayList(Application.OpenForms);
        Exception failure = null;
        bool answered = false;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        // Timer ticks run on the UI thread inside the modal loop that the click enters, so they
        // can reach the dialog while PerformClick is still blocked; the timer checks every 50 ms.
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form dialog = null;
            // If more than one new modal form is open, the last one listed is answered.
            foreach (Form form in Application.OpenForms) if (form.Modal && !before.Contains(form)) dialog = form;
            if (dialog == null) return;
            // Stopped before answer runs, so a tick that arrives while answer pumps messages
            // cannot answer the same dialog a second time.
            timer.Stop();
            answered = true;
            try
            {
                answer(dialog);
            }
            catch (Exception e)
            {
                failure = e;
                // Closing the dialog ends the modal loop, so PerformClick returns and the failure
                // can be thrown instead of the test hanging.
                dialog.Close();
            }
        };
        timer.Start();
        try
        {
            Find<Button>(owner, button).PerformClick();
        }
        finally
        {
            timer.Dispose();
        }
        if (failure != null) throw failure;
        // Fails when the click opened no modal window, for example because PerformClick did
        // nothing on a disabled button.
        Assert.True(answered, button + " opened no window");
    }

    /// <summary>What a MessageBox says; Mono's message box keeps it in this field.</summary>
    private static string Said(Form box)
    {
        // When the box has no such field, GetField returns null and this line throws.
        string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        box.Close();
        return text;
    }

    private static void Fill(Form dialog, string name, string email, int sex, string ok)
    {
        Find<TextBox>(dialog, "TextBox1").Text = name;
        Find<TextBox>(dialog, "TextBox2").Text = email;
        // Every fill uses the same birth date; only name, email and sex change.
        Find<DateTimePicker>(dialog, "DateTimePicker1").Value = new DateTime(1990, 5, 17);
        // 0 is Male and 1 is Female, following the order of the items in TPeopleForm's ComboBox1.
        Find<ComboBox>(dialog, "ComboBox1").SelectedIndex = sex;
        // In TPeopleForm, "Button1" is Ok and "Button2" is Cancel.
        Find<Button>(dialog, ok).PerformClick();
    }

    private static ListViewItem Row(TWinForm main, int index)
    {
        return Find<ListView>(main, "ListView").Items[index];
    }

    [Fact]
    public void StartOpensTheDataFolderAndListsEveryPerson()
    {
        TWinForm main = Start();
        Assert.True(Directory.Exists(Path.Combine(FFolder, "data")));
        Assert.Equal("Prevalent systems load successful....", Find<StatusBar>(main, "StatusBar1").Text);
        // Born 19 years and 7 months ago, the person had a 19th birthday 7 months back and the
        // next is 5 months away, so the age cell reads "19" on any day.
        DateTime born = DateTime.Today.AddYears(-19).AddMonths(-7);
        // The second Start must show Ana in a new window, so this direct call has to reach the
        // stored data and not only this window.
        main.FPManager.AddPeople("7", "Ana", TPeopleSex.psFemale, "ana@example.com", born);

        main = Start();
        ListViewItem row = Row(main, 0);
        string[] cells = Array.ConvertAll(new int[] { 0, 1, 2, 3, 4 }, i => row.SubItems[i].Text);
        // The cells are name, age, birth date via Convert.ToString, email and sex.
        Assert.Equal(new[] { "Ana", "19", Convert.ToString(born), "ana@example.com", "Female" }, cells);
    }

    [Fact]
    public void NewStoresThePersonUnderTheNextKeyAndCancelAddsNothing()
    {
        TWinForm main = Start();
        Answer(main, "Button1", dialog =>
        {
            // The new-person dialog has its phone buttons disabled, because LoadPeople got null.
            Assert.False(Find<Button>(dialog, "Button3").Enabled);
            Fill(dialog, "Ana", "ana@example.com", 1, "Button1");
        });
        // The cancelled dialog draws no key and adds no one, so Ana stays alone with the key "1".
        Answer(main, "Button1", dialog => Fill(dialog, "Bia", "bia@example.com", 1, "Button2"));

        Assert.Equal(1, main.FPManager.PeopleCount);
        Assert.Equal("1", main.FPManager[0].ID);
        Assert.Equal("Ana", Row(main, 0).Text);
        Assert.Equal(TPeopleSex.psFemale, main.FPManager[0].Sex);
        Assert.Single(Find<ListView>(main, "ListView").Items);
    }

    [Fact]
    public void EditWritesTheDialogToThePersonAndItsRowAndCancelLeavesIt()
    {
        TWinForm main = Start();
        main.FPManager.AddPeople("1", "Ana", TPeopleSex.psFemale, "ana@example.com", new DateTime(1990, 5, 17));
        // People added directly do not show in the list until it is reloaded.
        main.LoadPeoples();
        Row(main, 0).Selected = true;

        Answer(main, "Button2", dialog =>
        {
            Assert.Equal("Ana", Find<TextBox>(dialog, "TextBox1").Text);
            Assert.True(Find<Button>(dialog, "Button3").Enabled);
            Fill(dialog, "Ana Maria", "am@example.com", 0, "Button1");
        });
        // Cancel in edit mode leaves both the person and its row as the first edit left them.
        Answer(main, "Button2", dialog => Fill(dialog, "Other", "o@example.com", 1, "Button2"));

        Assert.Equal("Ana Maria", main.FPManager[0].Name);
        Assert.Equal(TPeopleSex.psMale, main.FPManager[0].Sex);
        // SubItems 3 and 4 are the email and sex columns, as in the first test.
        Assert.Equal(new[] { "Ana Maria", "am@example.com", "Male" }, new[] { Row(main, 0).Text, Row(main, 0).SubItems[3].Text, Row(main, 0).SubItems[4].Text });
    }

    [Fact]
    public void EditAndDeleteWithNoRowSelectedAskForOne()
    {
        TWinForm main = Start();
        string edit = null, delete = null;
        // With no row selected, Edit and Delete show a message box instead of a dialog.
        Answer(main, "Button2", box => edit = Said(box));
        Answer(main, "Button3", box => delete = Said(box));
        Assert.Equal("Select a people to edit!", edit);
        Assert.Equal("Select a people to delete!", delete);
    }

    [Fact]
    public void DeleteRemovesThePersonForGood()
    {
        TWinForm main = Start();
        main.FPManager.AddPeople("1", "Ana", TPeopleSex.psFemale, "ana@example.com", DateTime.Today);
        main.FPManager.AddPeople("2", "Bia", TPeopleSex.psFemale, "bia@example.com", DateTime.Today);

        main = Start();
        Row(main, 0).Selected = true;
        // Delete opens no confirmation window, so a plain PerformClick is enough here.
        Find<Button>(main, "Button3").PerformClick();
        Assert.Equal("Bia", Row(main, 0).Text);

        // A third start shows whether the delete was stored, not just removed from the list.
        main = Start();
        Assert.Equal("Bia", Row(main, 0).Text);
        Assert.Equal(1, main.FPManager.PeopleCount);
    }

    [Fact]
    public void APersonsPhonesAreAddedEditedAndDeletedThroughTheDialogs()
    {
        TWinForm main = Start();
        main.FPManager.AddPeople("1", "Ana", TPeopleSex.psFemale, "ana@example.com", DateTime.Today);
        // The dialog is built over the stored person and shown modeless, so its phone buttons are
        // enabled and the phone dialogs it opens are the new modal windows.
        TPeopleForm people = new TPeopleForm(main.FPManager[0], main.FPManager, main.FGenKeys);
        people.Show();
        ListBox phones = Find<ListBox>(people, "ListBox1");

        // Accepting the phone dialog untouched gives the first row checked below, phone key 1 with
        // its default numbers.
        Answer(people, "Button3", dialog => Find<Button>(dialog, "Button1").PerformClick());
        Answer(people, "Button3", dialog =>
        {
            Find<TextBox>(dialog, "TextBox3").Text = "9876543";
            Find<ComboBox>(dialog, "ComboBox1").SelectedIndex = 1;
            Find<Button>(dialog, "Button1").PerformClick();
        });
        // A cancelled phone dialog adds no row, which leaves exactly the two rows checked next.
        Answer(people, "Button3", dialog => Find<Button>(dialog, "Button2").PerformClick());
        Assert.Equal(new[] { "<1> 55-(85) 2345678", "<2> 55-(85) 9876543" }, new[] { phones.Items[0].ToString(), phones.Items[1].ToString() });
        Assert.Equal(TPhoneType.ptMobile, main.FPManager[0][1].PhoneType);

        phones.SelectedIndex = 1;
        Answer(people, "Button4", dialog =>
        {
            Find<TextBox>(dialog, "TextBox2").Text = "11";
            Find<Button>(dialog, "Button1").PerformClick();
        });
        Answer(people, "Button4", dialog =>
        {
            Find<TextBox>(dialog, "TextBox2").Text = "21";
            Find<Button>(dialog, "Button2").PerformClick();
        });
        // Only the accepted area code 11 remains; the cancelled 21 is not applied.
        Assert.Equal("<2> 55-(11) 9876543", phones.Items[1].ToString());

        phones.SelectedIndex = 0;
        // Deleting row 0 removes phone 1 from the person, leaving phone "2" first.
        Find<Button>(people, "Button5").PerformClick();
        Assert.Single(phones.Items);
        Assert.Equal("2", main.FPManager[0][0].ID);
        Assert.Equal(1, main.FPManager[0].PhoneCount);
    }

    [Fact]
    public void ReportPutsEachPersonOnALineOfItsOwnWithItsPhonesUnderIt()
    {
        TWinForm main = Start();
        main.FPManager.AddPeople("1", "Ana", TPeopleSex.psFemale, "ana@example.com", DateTime.Today).AddPhone("3", 55, 85, 2345678, TPhoneType.ptHome);
        main.FPManager.AddPeople("2", "Bia", TPeopleSex.psFemale, "bia@example.com", DateTime.Today);

        string report = null;
        Answer(main, "Button4", box => report = Said(box));
        // Lines are joined with CRLF, each phone is indented by a tab under its person, and
        // TrimEnd drops the final line break before the split.
        Assert.Equal(new[] { "<1> Ana", "\t<3> 55-(85) 2345678", "<2> Bia" }, report.TrimEnd().Split(new[] { "\r\n" }, StringSplitOptions.None));
    }

    [Fact]
    public void OperationsAndKeysLastAcrossRestartsWithAndWithoutASnapshot()
    {
        TWinForm main = Start();
        // Keys for a type start at 1 in a fresh folder and rise by one with each call.
        Assert.Equal(1, main.FGenKeys.NewKey(typeof(TPeople)));
        Assert.Equal(2, main.FGenKeys.NewKey(typeof(TPeople)));
        main.FPManager.AddPeople("1", "Ana", TPeopleSex.psFemale, "ana@example.com", DateTime.Today).AddPhone("1", 55, 85, 2345678, TPhoneType.ptHome);

        main = Start();
        // Getting 3 and not 1 shows the draws made before the restart were stored.
        Assert.Equal(3, main.FGenKeys.NewKey(typeof(TPeople)));
        // Everything after the snapshot, Bia's add and the phone removal, must come back on the
        // next start on top of that snapshot.
        main.FEngine.TakeSnapshot();
        main.FPManager.AddPeople("3", "Bia", TPeopleSex.psFemale, "bia@example.com", DateTime.Today);
        main.FPManager[0].RemovePhone(main.FPManager[0][0]);

        main = Start();
        Assert.Equal(4, main.FGenKeys.NewKey(typeof(TPeople)));
        Assert.Equal(new[] { "<1> Ana", "<3> Bia" }, Array.ConvertAll(main.FPManager.GetAllPeoples().ToArray(), p => p.ToString()));
    }

    [Fact]
    public void KeysOfManyTypesAskedForAtOnceStayInSequence()
    {
        // Every type of the core library gets its own key sequence; thread t asks for types t,
        // t+4, t+8 and so on, so each type is asked for by one thread only and must give 1 and
        // then 2.
        Type[] types = typeof(object).Assembly.GetTypes();
        // A new GenerateKeys each round repeats the race 50 times.
        for (int round = 0; round < 50; round++)
        {
            GenerateKeys keys = new GenerateKeys();
            Thread[] threads = new Thread[4];
            int wrong = 0;
            for (int t = 0; t < threads.Length; t++)
            {
                // A copy of the loop variable, because a for loop shares one variable across
                // iterations and every lambda would otherwise see its last value.
                int first = t;
                threads[t] = new Thread(() =>
                {
                    try
                    {
                        for (int i = first; i < types.Length; i += threads.Length)
                            if (keys.NewKey(types[i]) != 1 || keys.NewKey(types[i]) != 2) Interlocked.Increment(ref wrong);
                    }
                    catch (Exception)
                    {
                        // An exception counts as a wrong key instead of ending the thread
                        // silently.
                        Interlocked.Increment(ref wrong);
                    }
                });
                // Background threads cannot keep the test process alive if NewKey never returns.
                threads[t].IsBackground = true;
                threads[t].Start();
            }
            foreach (Thread thread in threads) Assert.True(thread.Join(10000), "NewKey hung");
            Assert.Equal(0, wrong);
        }
    }
}
