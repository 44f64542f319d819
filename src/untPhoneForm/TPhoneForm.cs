/*
 * Dialog that either creates a phone for a person or edits an existing one. The three-argument
 * constructor stores the person, the key generator and the phone, then copies the phone into the
 * controls with LoadPhone. On Ok, a null phone means create: GenerateNewPhone takes a new key and
 * calls TPeople.AddPhone. Otherwise FillPhone writes the edited values back. Cancel clears the
 * phone, so once the dialog closes, Phone is null after a cancel and holds the created or edited
 * phone after Ok.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace untPhoneForm
{
  public class TPhoneForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.Container Components;
    private System.Windows.Forms.Label Label1;
    private System.Windows.Forms.TextBox TextBox1;
    private System.Windows.Forms.TextBox TextBox2;
    private System.Windows.Forms.Label Label2;
    private System.Windows.Forms.TextBox TextBox3;
    private System.Windows.Forms.Label Label3;
    private System.Windows.Forms.Button Button2;
    private System.Windows.Forms.Button Button1;
    private System.Windows.Forms.Label Label4;
    private System.Windows.Forms.ComboBox ComboBox1;

    internal untBusinessObjects.TPeople FPeople;

    internal untGenerateKeys.GenerateKeys FGenKeys;

    internal untBusinessObjects.TPhone FPhone;

    /// <summary>
    /// Combo items are added in the order Home, Mobile, Job, and LoadPhone, FillPhone and
    /// GenerateNewPhone rely on indexes 0, 1 and 2 matching that order. The text boxes start as
    /// "55", "85" and "2345678", which are the values a new phone gets if the user leaves them
    /// unchanged.
    /// </summary>
    private void InitializeComponent()
    {
      this.Label1 = new System.Windows.Forms.Label();
      this.TextBox1 = new System.Windows.Forms.TextBox();
      this.TextBox2 = new System.Windows.Forms.TextBox();
      this.Label2 = new System.Windows.Forms.Label();
      this.TextBox3 = new System.Windows.Forms.TextBox();
      this.Label3 = new System.Windows.Forms.Label();
      this.Button2 = new System.Windows.Forms.Button();
      this.Button1 = new System.Windows.Forms.Button();
      this.Label4 = new System.Windows.Forms.Label();
      this.ComboBox1 = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();

      this.Label1.Location = new System.Drawing.Point(8, 16);
      this.Label1.Name = "Label1";
      this.Label1.Size = new System.Drawing.Size(40, 16);
      this.Label1.TabIndex = 0;
      this.Label1.Text = "DDI";

      this.TextBox1.Location = new System.Drawing.Point(56, 14);
      this.TextBox1.Name = "TextBox1";
      this.TextBox1.Size = new System.Drawing.Size(72, 20);
      this.TextBox1.TabIndex = 1;
      this.TextBox1.Text = "55";

      this.TextBox2.Location = new System.Drawing.Point(56, 40);
      this.TextBox2.Name = "TextBox2";
      this.TextBox2.Size = new System.Drawing.Size(72, 20);
      this.TextBox2.TabIndex = 3;
      this.TextBox2.Text = "85";

      this.Label2.Location = new System.Drawing.Point(8, 40);
      this.Label2.Name = "Label2";
      this.Label2.Size = new System.Drawing.Size(40, 16);
      this.Label2.TabIndex = 2;
      this.Label2.Text = "DDD";

      this.TextBox3.Location = new System.Drawing.Point(56, 64);
      this.TextBox3.Name = "TextBox3";
      this.TextBox3.Size = new System.Drawing.Size(168, 20);
      this.TextBox3.TabIndex = 5;
      this.TextBox3.Text = "2345678";

      this.Label3.Location = new System.Drawing.Point(8, 66);
      this.Label3.Name = "Label3";
      this.Label3.Size = new System.Drawing.Size(40, 16);
      this.Label3.TabIndex = 4;
      this.Label3.Text = "Phone";

      this.Button2.Location = new System.Drawing.Point(160, 120);
      this.Button2.Name = "Button2";
      this.Button2.TabIndex = 7;
      this.Button2.Text = "Cancel";
      this.Button2.Click += new System.EventHandler(this.Button2_Click);

      this.Button1.Location = new System.Drawing.Point(80, 120);
      this.Button1.Name = "Button1";
      this.Button1.TabIndex = 6;
      this.Button1.Text = "Ok";
      this.Button1.Click += new System.EventHandler(this.Button1_Click);

      this.Label4.Location = new System.Drawing.Point(8, 92);
      this.Label4.Name = "Label4";
      this.Label4.Size = new System.Drawing.Size(72, 16);
      this.Label4.TabIndex = 13;
      this.Label4.Text = "PhoneType";

      this.ComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBox1.Items.AddRange(new object[3] { "Home", "Mobile", "Job" });
      this.ComboBox1.Location = new System.Drawing.Point(80, 88);
      this.ComboBox1.Name = "ComboBox1";
      this.ComboBox1.Size = new System.Drawing.Size(144, 21);
      this.ComboBox1.TabIndex = 12;

      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(240, 149);
      this.Controls.Add(this.Label4);
      this.Controls.Add(this.ComboBox1);
      this.Controls.Add(this.Button2);
      this.Controls.Add(this.Button1);
      this.Controls.Add(this.TextBox3);
      this.Controls.Add(this.TextBox2);
      this.Controls.Add(this.TextBox1);
      this.Controls.Add(this.Label3);
      this.Controls.Add(this.Label2);
      this.Controls.Add(this.Label1);
      this.Name = "TPhoneForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Phone";
      this.Load += new System.EventHandler(this.TPhoneForm_Load);
      this.ResumeLayout(false);
    }

    [Browsable(false)]
    public untBusinessObjects.TPhone Phone
    {
      get { return this.FPhone; }
    }

    public TPhoneForm()
    {
      InitializeComponent();
      // Home is preselected so some type is always chosen; LoadPhone may change it when an
      // existing phone is loaded.
      ComboBox1.SelectedIndex = 0;
    }

    internal void LoadPhone(untBusinessObjects.TPhone Phone)
    {
      // When the phone is null, the controls keep their defaults.
      if (Phone != null)
      {
        TextBox1.Text = System.Convert.ToString(Phone.DDI);
        TextBox2.Text = System.Convert.ToString(Phone.DDD);
        TextBox3.Text = System.Convert.ToString(Phone.Phone);
        switch (Phone.PhoneType)
        {
          case untBusinessObjects.TPhoneType.ptHome:
            ComboBox1.SelectedIndex = 0;
            break;

          case untBusinessObjects.TPhoneType.ptMobile:
            ComboBox1.SelectedIndex = 1;
            break;

          case untBusinessObjects.TPhoneType.ptJob:
            ComboBox1.SelectedIndex = 2;
            break;
        }
      }
    }

    internal void FillPhone(untBusinessObjects.TPhone Phone)
    {
      // Each field is parsed and written in turn, and only when its text differs from the current
      // value. Convert.ToInt32 throws FormatException on non-numeric text. So an invalid number in
      // the phone box leaves DDI and DDD already written, and the exception stops Button1_Click
      // before Close.
      if (!System.Convert.ToString(Phone.DDI).Equals(TextBox1.Text)) Phone.DDI = System.Convert.ToInt32(TextBox1.Text);

      if (!System.Convert.ToString(Phone.DDD).Equals(TextBox2.Text)) Phone.DDD = System.Convert.ToInt32(TextBox2.Text);

      if (!System.Convert.ToString(Phone.Phone).Equals(TextBox3.Text)) Phone.Phone = System.Convert.ToInt32(TextBox3.Text);

      switch (ComboBox1.SelectedIndex)
      {
        case 0:
          if (Phone.PhoneType != untBusinessObjects.TPhoneType.ptHome)
          {
            Phone.PhoneType = untBusinessObjects.TPhoneType.ptHome;
          }
          break;
        case 1:
          if (Phone.PhoneType != untBusinessObjects.TPhoneType.ptMobile)
          {
            Phone.PhoneType = untBusinessObjects.TPhoneType.ptMobile;
          }
          break;
        case 2:
          if (Phone.PhoneType != untBusinessObjects.TPhoneType.ptJob) Phone.PhoneType = untBusinessObjects.TPhoneType.ptJob;
          break;
      }
    }

    internal void GenerateNewPhone()
    {
      untBusinessObjects.TPhoneType type = untBusinessObjects.TPhoneType.ptHome;
      switch (ComboBox1.SelectedIndex)
      {
        case 0:
          type = untBusinessObjects.TPhoneType.ptHome;
          break;
        case 1:
          type = untBusinessObjects.TPhoneType.ptMobile;
          break;
        case 2:
          type = untBusinessObjects.TPhoneType.ptJob;
          break;
      }
      // Arguments are evaluated left to right, so NewKey runs before the text boxes are parsed. If
      // the text is non-numeric, the exception comes after a key has been taken, and no phone is
      // added.
      FPhone = FPeople.AddPhone(System.Convert.ToString(FGenKeys.NewKey(typeof(untBusinessObjects.TPhone))), System.Convert.ToInt32(TextBox1.Text), System.Convert.ToInt32(TextBox2.Text), System.Convert.ToInt32(TextBox3.Text), type);
    }

    private void Button1_Click(System.Object sender, System.EventArgs e)
    {
      if (FPhone == null) GenerateNewPhone(); else FillPhone(FPhone);

      Close();
    }

    private void Button2_Click(System.Object sender, System.EventArgs e)
    {
      // Clearing FPhone signals to the caller, through Phone, that nothing was saved; in edit mode
      // the phone object itself is left unchanged.
      FPhone = null;
      Close();
    }

    public TPhoneForm(untBusinessObjects.TPeople People, untBusinessObjects.TPhone Phone, untGenerateKeys.GenerateKeys GenKeys) : this()
    {
      FPeople = People;
      FGenKeys = GenKeys;
      FPhone = Phone;
      LoadPhone(Phone);
    }

    private void TPhoneForm_Load(System.Object sender, System.EventArgs e)
    {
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
