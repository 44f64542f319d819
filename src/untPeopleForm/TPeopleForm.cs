/*
 * Edits one TPeople, or makes a new one when the constructor gets null. The constructor fills the
 * controls through LoadPeople before the dialog is shown. Ok either draws a key from FGenKeys and
 * adds the person through FPManager, or writes the controls back through FillPeople. The phone
 * buttons open a modal TPhoneForm over FPeople and show the result in ListBox1. Deleting a phone
 * changes the person at once, so a later Cancel does not bring it back. The caller reads People
 * once the dialog has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using untPhoneForm;

namespace untPeopleForm
{
  /// <summary>
  /// Dialog that edits an existing TPeople and its phones or, when none was passed in, adds a new
  /// person to the people manager on Ok.
  /// </summary>
  public class TPeopleForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.Container Components;
    private System.Windows.Forms.Label Label1;
    private System.Windows.Forms.TextBox TextBox1;
    private System.Windows.Forms.Label Label2;
    private System.Windows.Forms.TextBox TextBox2;
    private System.Windows.Forms.Label Label3;
    private System.Windows.Forms.DateTimePicker DateTimePicker1;
    private System.Windows.Forms.Label Label4;
    private System.Windows.Forms.ComboBox ComboBox1;
    private System.Windows.Forms.Label Label5;
    private System.Windows.Forms.ListBox ListBox1;
    private System.Windows.Forms.Button Button3;
    private System.Windows.Forms.Button Button4;
    private System.Windows.Forms.Button Button5;
    private System.Windows.Forms.Button Button2;
    private System.Windows.Forms.Button Button1;

    /// <summary>
    /// Null while the dialog creates a new person; Cancel sets it back to null, so callers read
    /// People as null after a cancel.
    /// </summary>
    internal untBusinessObjects.TPeople FPeople;

    /// <summary>
    /// Only GenerateNewPeople uses it; editing an existing person never touches the manager.
    /// </summary>
    internal untBusinessObjects.PeopleManager FPManager;

    /// <summary>
    /// Gives the new person's ID, turned into a string, and is handed to every TPhoneForm this
    /// dialog opens.
    /// </summary>
    internal untGenerateKeys.GenerateKeys FGenKeys;

    /// <summary>
    /// The Name strings set here are what the tests look controls up by. The order of ComboBox1's
    /// items must stay Male, Female, because the index is cast to TPeopleSex.
    /// </summary>
    private void InitializeComponent()
    {
      this.Label1 = new System.Windows.Forms.Label();
      this.TextBox1 = new System.Windows.Forms.TextBox();
      this.Label2 = new System.Windows.Forms.Label();
      this.TextBox2 = new System.Windows.Forms.TextBox();
      this.Label3 = new System.Windows.Forms.Label();
      this.DateTimePicker1 = new System.Windows.Forms.DateTimePicker();
      this.Label4 = new System.Windows.Forms.Label();
      this.ComboBox1 = new System.Windows.Forms.ComboBox();
      this.Label5 = new System.Windows.Forms.Label();
      this.ListBox1 = new System.Windows.Forms.ListBox();
      this.Button3 = new System.Windows.Forms.Button();
      this.Button4 = new System.Windows.Forms.Button();
      this.Button5 = new System.Windows.Forms.Button();
      this.Button2 = new System.Windows.Forms.Button();
      this.Button1 = new System.Windows.Forms.Button();
      this.SuspendLayout();

      this.Label1.Location = new System.Drawing.Point(8, 16);
      this.Label1.Name = "Label1";
      this.Label1.Size = new System.Drawing.Size(64, 16);
      this.Label1.TabIndex = 0;
      this.Label1.Text = "Name";

      this.TextBox1.Location = new System.Drawing.Point(80, 14);
      this.TextBox1.Name = "TextBox1";
      this.TextBox1.Size = new System.Drawing.Size(248, 20);
      this.TextBox1.TabIndex = 1;

      this.Label2.Location = new System.Drawing.Point(8, 42);
      this.Label2.Name = "Label2";
      this.Label2.Size = new System.Drawing.Size(64, 16);
      this.Label2.TabIndex = 2;
      this.Label2.Text = "EMail";

      this.TextBox2.Location = new System.Drawing.Point(80, 40);
      this.TextBox2.Name = "TextBox2";
      this.TextBox2.Size = new System.Drawing.Size(248, 20);
      this.TextBox2.TabIndex = 3;

      this.Label3.Location = new System.Drawing.Point(8, 68);
      this.Label3.Name = "Label3";
      this.Label3.Size = new System.Drawing.Size(64, 16);
      this.Label3.TabIndex = 4;
      this.Label3.Text = "NiverDate";

      this.DateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.DateTimePicker1.Location = new System.Drawing.Point(80, 66);
      this.DateTimePicker1.Name = "DateTimePicker1";
      this.DateTimePicker1.Size = new System.Drawing.Size(120, 20);
      this.DateTimePicker1.TabIndex = 5;

      this.Label4.Location = new System.Drawing.Point(8, 96);
      this.Label4.Name = "Label4";
      this.Label4.Size = new System.Drawing.Size(64, 16);
      this.Label4.TabIndex = 6;
      this.Label4.Text = "Sex";

      this.ComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBox1.Items.AddRange(new object[2] { "Male", "Female" });
      this.ComboBox1.Location = new System.Drawing.Point(80, 92);
      this.ComboBox1.Name = "ComboBox1";
      this.ComboBox1.Size = new System.Drawing.Size(120, 21);
      this.ComboBox1.TabIndex = 7;

      this.Label5.Location = new System.Drawing.Point(8, 124);
      this.Label5.Name = "Label5";
      this.Label5.Size = new System.Drawing.Size(64, 16);
      this.Label5.TabIndex = 8;
      this.Label5.Text = "Phones";

      this.ListBox1.Location = new System.Drawing.Point(80, 122);
      this.ListBox1.Name = "ListBox1";
      this.ListBox1.Size = new System.Drawing.Size(192, 95);
      this.ListBox1.TabIndex = 9;

      this.Button3.Location = new System.Drawing.Point(280, 122);
      this.Button3.Name = "Button3";
      this.Button3.Size = new System.Drawing.Size(48, 23);
      this.Button3.TabIndex = 10;
      this.Button3.Text = "New";
      this.Button3.Click += new System.EventHandler(this.Button3_Click);

      this.Button4.Location = new System.Drawing.Point(280, 150);
      this.Button4.Name = "Button4";
      this.Button4.Size = new System.Drawing.Size(48, 23);
      this.Button4.TabIndex = 11;
      this.Button4.Text = "Edit";
      this.Button4.Click += new System.EventHandler(this.Button4_Click);

      this.Button5.Location = new System.Drawing.Point(280, 178);
      this.Button5.Name = "Button5";
      this.Button5.Size = new System.Drawing.Size(48, 23);
      this.Button5.TabIndex = 12;
      this.Button5.Text = "Delete";
      this.Button5.Click += new System.EventHandler(this.Button5_Click);

      this.Button1.Location = new System.Drawing.Point(168, 232);
      this.Button1.Name = "Button1";
      this.Button1.TabIndex = 13;
      this.Button1.Text = "Ok";
      this.Button1.Click += new System.EventHandler(this.Button1_Click);

      this.Button2.Location = new System.Drawing.Point(252, 232);
      this.Button2.Name = "Button2";
      this.Button2.TabIndex = 14;
      this.Button2.Text = "Cancel";
      this.Button2.Click += new System.EventHandler(this.Button2_Click);

      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(336, 265);
      this.Controls.Add(this.Button1);
      this.Controls.Add(this.Button2);
      this.Controls.Add(this.Button5);
      this.Controls.Add(this.Button4);
      this.Controls.Add(this.Button3);
      this.Controls.Add(this.ListBox1);
      this.Controls.Add(this.Label5);
      this.Controls.Add(this.ComboBox1);
      this.Controls.Add(this.Label4);
      this.Controls.Add(this.DateTimePicker1);
      this.Controls.Add(this.Label3);
      this.Controls.Add(this.TextBox2);
      this.Controls.Add(this.Label2);
      this.Controls.Add(this.TextBox1);
      this.Controls.Add(this.Label1);
      this.Name = "TPeopleForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "People";
      this.ResumeLayout(false);
    }

    [Browsable(false)]
    public untBusinessObjects.TPeople People
    {
      get { return this.FPeople; }
    }

    public TPeopleForm()
    {
      // Must come first, because ComboBox1 only exists once InitializeComponent has run.
      InitializeComponent();
      // Selects "Male" by default; LoadPeople overrides this only when a person is passed.
      ComboBox1.SelectedIndex = 0;
    }

    /// <summary>
    /// Phones belong to a stored person, so the phone buttons stay disabled while a new one is
    /// being made.
    /// </summary>
    internal void LoadPeople(untBusinessObjects.TPeople People)
    {
      Button3.Enabled = People != null;
      Button4.Enabled = People != null;
      Button5.Enabled = People != null;
      if (People != null)
      {
        TextBox1.Text = People.Name;
        TextBox2.Text = People.EMail;
        // The picker throws if NiverDate is outside its MinDate..MaxDate range.
        DateTimePicker1.Value = People.NiverDate;
        // The combo index order 0 Male, 1 Female must match TPeopleSex.
        ComboBox1.SelectedIndex = (int)People.Sex;
        // The rows are the TPhone objects themselves, so each shows its ToString, and Button4 and
        // Button5 cast SelectedItem back to TPhone.
        for (int i = 0; i <= People.PhoneCount - 1; i++) ListBox1.Items.Add(People[i]);
      }
    }

    /// <summary>
    /// Assigns a property only when the control differs from its current value, so unchanged
    /// fields are left untouched.
    /// </summary>
    internal void FillPeople(untBusinessObjects.TPeople People)
    {
      if (!People.Name.Equals(TextBox1.Text)) People.Name = TextBox1.Text;

      if (!People.EMail.Equals(TextBox2.Text)) People.EMail = TextBox2.Text;

      // Only the date part is compared, so a picker reading 17 May 1990 14:30 against a stored 17
      // May 1990 00:00 counts as unchanged.
      if (People.NiverDate != DateTimePicker1.Value.Date) People.NiverDate = DateTimePicker1.Value.Date;

      // DropDownList plus the constructor's index 0 keep SelectedIndex at 0 or 1, so the cast
      // never sees -1.
      if (People.Sex != (untBusinessObjects.TPeopleSex)ComboBox1.SelectedIndex) People.Sex = (untBusinessObjects.TPeopleSex)ComboBox1.SelectedIndex;
    }

    internal void GenerateNewPeople()
    {
      // A key is drawn only here, on Ok, so a cancelled new-person dialog uses up no key. The time
      // of day is dropped.
      FPeople = FPManager.AddPeople(System.Convert.ToString(FGenKeys.NewKey(typeof(untBusinessObjects.TPeople))), TextBox1.Text, (untBusinessObjects.TPeopleSex)ComboBox1.SelectedIndex, TextBox2.Text, DateTimePicker1.Value.Date);
    }

    private void Button1_Click(System.Object sender, System.EventArgs e)
    {
      // FPeople is null only in new-person mode, because the constructor copies the People it was
      // given.
      if (FPeople == null) GenerateNewPeople(); else FillPeople(FPeople);

      Close();
    }

    private void Button2_Click(System.Object sender, System.EventArgs e)
    {
      FPeople = null;
      Close();
    }

    private void Button3_Click(System.Object sender, System.EventArgs e)
    {
      // FPeople is set here, because this button is enabled only when a person was loaded. A null
      // phone opens the dialog for a new phone.
      TPhoneForm Form = new TPhoneForm(FPeople, null, FGenKeys);
      Form.ShowDialog();
      if (Form.Phone != null) ListBox1.Items.Add(Form.Phone);
      // A form shown with ShowDialog is not disposed by Close, so it is disposed here.
      Form.Dispose();
    }

    private void Button4_Click(System.Object sender, System.EventArgs e)
    {
      if (ListBox1.SelectedIndex < 0)
      {
        MessageBox.Show("Select a phone to edit!");
        return;
      }
      TPhoneForm Form = new TPhoneForm(FPeople, ListBox1.SelectedItem as untBusinessObjects.TPhone, FGenKeys);
      Form.ShowDialog();
      // Setting the line again makes the list show the phone's new text.
      if (Form.Phone != null) ListBox1.Items[ListBox1.SelectedIndex] = Form.Phone;
      Form.Dispose();
    }

    private void Button5_Click(System.Object sender, System.EventArgs e)
    {
      if (ListBox1.SelectedIndex < 0)
      {
        MessageBox.Show("Select a phone to delete!");
        return;
      }
      // The phone is taken from SelectedItem before RemoveAt changes the selection.
      FPeople.RemovePhone(ListBox1.SelectedItem as untBusinessObjects.TPhone);
      ListBox1.Items.RemoveAt(ListBox1.SelectedIndex);
    }

    /// <summary>
    /// this() runs first, so the controls exist and Male is chosen before LoadPeople fills them.
    /// </summary>
    public TPeopleForm(untBusinessObjects.TPeople People, untBusinessObjects.PeopleManager PManager, untGenerateKeys.GenerateKeys GenKeys) : this()
    {
      FPeople = People;
      FPManager = PManager;
      FGenKeys = GenKeys;
      LoadPeople(People);
    }

    protected override void Dispose(bool Disposing)
    {
      if (Disposing)
      {
        if (Components != null) Components.Dispose();
      }
      base.Dispose(Disposing);
    }
  }
}
