/*
 * Main window that lists people held by a prevalence engine, plus the program entry point. On Load
 * the engine is created over two prevalent system types, stored under a "data" folder in the
 * current directory, and the list is filled from the people manager. New and Edit open a modal
 * people form and copy its result into the list. Delete removes the selected person from both the
 * manager and the list, and Report shows all people in a message box. Closing the window can take
 * a snapshot.
 */
using System;
using Borland.Delphi.System;
using System.Windows.Forms;

namespace untMain {
	public class TWinForm : Form {
		private System.ComponentModel.Container Components;
		
		#region component:System.Windows.Forms.Panel
		
		private System.Windows.Forms.Panel Panel1;
		private System.Windows.Forms.Button Button1;
		private System.Windows.Forms.ListView ListView;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.Button Button2;
		private System.Windows.Forms.Button Button3;
		private System.Windows.Forms.ColumnHeader ColumnHeader1;
		private System.Windows.Forms.ColumnHeader ColumnHeader2;
		private System.Windows.Forms.ColumnHeader ColumnHeader3;
		private System.Windows.Forms.ColumnHeader ColumnHeader4;
		private System.Windows.Forms.StatusBar StatusBar1;
		private System.Windows.Forms.ColumnHeader ColumnHeader5;
		private System.Windows.Forms.Button Button4;

		#endregion

		#region Windows Form Designer generated code 
		
		/// <summary>
		/// The buttons are anchored Top|Right, so they stay against the right edge when the window
		/// is resized. The list fills whatever space the top panel and status bar leave.
		/// </summary>
		private void InitializeComponent() {
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Button4 = new System.Windows.Forms.Button();
			this.Button3 = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.Button1 = new System.Windows.Forms.Button();
			this.ListView = new System.Windows.Forms.ListView();
			this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.StatusBar1 = new System.Windows.Forms.StatusBar();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();

			this.Panel1.BackColor = System.Drawing.Color.SkyBlue;

			this.Panel1.Controls.Add(this.Button4);
			this.Panel1.Controls.Add(this.Button3);
			this.Panel1.Controls.Add(this.Button2);
			this.Panel1.Controls.Add(this.Label1);
			this.Panel1.Controls.Add(this.Button1);
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.Panel1.Location = new System.Drawing.Point(0, 0);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(648, 32);
			this.Panel1.TabIndex = 0;

			this.Button4.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Button4.Location = new System.Drawing.Point(368, 4);
			this.Button4.Name = "Button4";
			this.Button4.Size = new System.Drawing.Size(100, 23);
			this.Button4.TabIndex = 4;
			this.Button4.Text = "Report";
			this.Button4.Click += new System.EventHandler(Button4_Click);

			this.Button3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Button3.Location = new System.Drawing.Point(592, 4);
			this.Button3.Name = "Button3";
			this.Button3.Size = new System.Drawing.Size(48, 23);
			this.Button3.TabIndex = 3;
			this.Button3.Text = "Delete";
			this.Button3.Click += new System.EventHandler(Button3_Click);

			this.Button2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Button2.Location = new System.Drawing.Point(536, 4);
			this.Button2.Name = "Button2";
			this.Button2.Size = new System.Drawing.Size(48, 23);
			this.Button2.TabIndex = 2;
			this.Button2.Text = "Edit";
			this.Button2.Click += new System.EventHandler(Button2_Click);

			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label1.Location = new System.Drawing.Point(8, 9);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(100, 15);
			this.Label1.TabIndex = 1;
			this.Label1.Text = "Peoples";

			this.Button1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Button1.Location = new System.Drawing.Point(480, 4);
			this.Button1.Name = "Button1";
			this.Button1.Size = new System.Drawing.Size(48, 23);
			this.Button1.TabIndex = 0;
			this.Button1.Text = "New";
			this.Button1.Click += new System.EventHandler(Button1_Click);

			this.ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ColumnHeader1, this.ColumnHeader2, this.ColumnHeader3, this.ColumnHeader4, this.ColumnHeader5 });
			this.ListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ListView.FullRowSelect = true;
			this.ListView.Location = new System.Drawing.Point(0, 32);
			this.ListView.MultiSelect = false;
			this.ListView.Name = "ListView";
			this.ListView.Size = new System.Drawing.Size(648, 357);
			this.ListView.TabIndex = 1;
			this.ListView.View = System.Windows.Forms.View.Details;

			this.ColumnHeader1.Text = "Name";
			this.ColumnHeader1.Width = 158;

			this.ColumnHeader2.Text = "Age";
			this.ColumnHeader2.Width = 65;

			this.ColumnHeader3.Text = "NiverDate";
			this.ColumnHeader3.Width = 85;

			this.ColumnHeader4.Text = "Email";
			this.ColumnHeader4.Width = 240;

			this.ColumnHeader5.Text = "Sex";
			this.ColumnHeader5.Width = 80;

			this.StatusBar1.Location = new System.Drawing.Point(0, 367);
			this.StatusBar1.Name = "StatusBar1";
			this.StatusBar1.Size = new System.Drawing.Size(648, 22);
			this.StatusBar1.TabIndex = 2;
			this.StatusBar1.Text = "StatusBar";

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 389);
			this.Controls.Add(this.StatusBar1);
			this.Controls.Add(this.ListView);
			this.Controls.Add(this.Panel1);
			this.Name = "TWinForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "XPrevail - Business Object GUI Application (sample)";
			this.Load += new System.EventHandler(TWinForm_Load);
			this.Closed += new System.EventHandler(TWinForm_Closed);
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		
		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaClass : TClass {
			public static MetaClass Instance = new MetaClass();
			static MetaClass() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TWinForm).TypeHandle); }
			/// <summary>
			/// Binds this metaclass to TWinForm's type handle. The static constructor above makes
			/// sure TWinForm's own static initializer has run first.
			/// </summary>
			public MetaClass() { this.FInstanceTypeHandle = typeof(TWinForm).TypeHandle; }
			public virtual object Create() { return new TWinForm(); }
		}
		#endregion

		#region overridden event handlers

		/// <summary>
		/// LoadPrevalence must come first, because it assigns FPManager, which LoadPeoples reads.
		/// </summary>
		private void TWinForm_Load(object sender, EventArgs e) {
			LoadPrevalence();
			LoadPeoples();
		}

		private void Button3_Click(object sender, EventArgs e) {
			if (ListView.SelectedItems.Count > 0) {
				for (int i = 0; i <= ListView.SelectedItems.Count - 1; i ++) {
					// Tag holds the person object that LoadPeople stored on the row.
					FPManager.RemovePeople(ListView.SelectedItems[i].Tag as untBusinessObjects.TPeople);
					ListView.Items.RemoveAt(ListView.SelectedItems[i].Index);
				}
			} else MessageBox.Show("Select a people to delete!");
		}

		private void Button1_Click(object sender, EventArgs e) {
			NewPeople();
		}

		private void Button2_Click(object sender, EventArgs e) {
			// Only the first selected row is edited; its index lets RefreshPeople update the same
			// row.
			if (ListView.SelectedItems.Count > 0) EditPeople(ListView.SelectedItems[0].Index, ListView.SelectedItems[0].Tag as untBusinessObjects.TPeople); else MessageBox.Show("Select a people to edit!");
		}

		private void TWinForm_Closed(object sender, EventArgs e) {
			DialogResult R = MessageBox.Show("Deseja fazer um snapshot do sistema?", "BusinessObjectGUIApp", MessageBoxButtons.YesNo);
			if (R == DialogResult.Yes) {
				StatusBar1.Text = "Taking snapshot...";
				// Snapshots happen only when the user answers Yes; otherwise nothing is saved
				// here.
				FEngine.TakeSnapshot();
			}
		}
		
		private void Button4_Click(object sender, EventArgs e) {
			System.Collections.ArrayList Peoples = FPManager.GetAllPeoples();
			string S = "";
			// TPeople.ToString puts line breaks only before its phones, so each entry is ended
			// with one here and the next person starts a line of its own.
			for (int i = 0; i <= Peoples.Count - 1; i ++) S += Peoples[i].ToString() + "\r\n";
			MessageBox.Show(S, "BusinessObject report");
		}
		#endregion
		
		#region methods

		protected override void Dispose(bool Disposing) {
			if (Disposing) if (Components != null) Components.Dispose();
			base.Dispose(Disposing);
		}
		#endregion
		#region Designer form support code region

		public TWinForm() {
			InitializeComponent();
		}

		static TWinForm() {
			// Within this namespace, Unit means untMain.Unit, whose initializer runs the units
			// this form depends on.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
		#endregion

		/// <summary>
		/// These three fields stay null until LoadPrevalence runs during Load.
		/// </summary>
		internal FernandoVM.XPrevail.Engines.ExtremePrevalenceEngine FEngine;
		internal untGenerateKeys.GenerateKeys FGenKeys;
		internal untBusinessObjects.PeopleManager FPManager;

		/// <summary>
		/// Sub-items are added in column order: Age, NiverDate, Email, Sex. RefreshPeople relies on
		/// indices 1 to 4 matching that order. The Sex text is set only for the two listed enum
		/// values.
		/// </summary>
		internal void LoadPeople(untBusinessObjects.TPeople People) {
			System.Windows.Forms.ListViewItem Item = ListView.Items.Add(People.Name);
			Item.SubItems.Add(Convert.ToString(People.Age));
			Item.SubItems.Add(Convert.ToString(People.NiverDate));
			Item.SubItems.Add(People.EMail);
			switch(People.Sex) {
				case untBusinessObjects.TPeopleSex.psMale :
					Item.SubItems.Add("Male");
					break;
				case untBusinessObjects.TPeopleSex.psFemale :
					Item.SubItems.Add("Female");
					break;
			}
			Item.Tag = People;
		}

		/// <summary>
		/// Index must be the row's current position in the list.
		/// </summary>
		internal void RefreshPeople(int Index, untBusinessObjects.TPeople People) {
			System.Windows.Forms.ListViewItem Item = ListView.Items[Index];
			Item.Text = People.Name;
			Item.SubItems[1].Text = Convert.ToString(People.Age);
			Item.SubItems[2].Text = Convert.ToString(People.NiverDate);
			Item.SubItems[3].Text = People.EMail;
			switch(People.Sex) {
				case untBusinessObjects.TPeopleSex.psMale :
					Item.SubItems[4].Text = "Male";
					break;
				case untBusinessObjects.TPeopleSex.psFemale :
					Item.SubItems[4].Text = "Female";
					break;
			}
		}

		internal void LoadPeoples() {
			// Reads people through the manager's indexer from 0 to PeopleCount - 1; with zero
			// people no rows are added.
			for (int i = 0; i <= FPManager.PeopleCount - 1; i ++) LoadPeople(FPManager[i]);
		}

		internal void NewPeople() {
			untPeopleForm.TPeopleForm Form = new untPeopleForm.TPeopleForm(null, FPManager, FGenKeys);
			Form.ShowDialog();
			// The result is read before Dispose. A null result leaves the list unchanged.
			untBusinessObjects.TPeople People = Form.People;
			Form.Dispose();
			if (People != null) LoadPeople(People);
		}

		internal void EditPeople(int Index, untBusinessObjects.TPeople aPeople) {
			untPeopleForm.TPeopleForm Form = new untPeopleForm.TPeopleForm(aPeople, FPManager, FGenKeys);
			Form.ShowDialog();
			untBusinessObjects.TPeople People = Form.People;
			Form.Dispose();
			if (People != null) RefreshPeople(Index, People);
		}

		internal void LoadPrevalence() {
			StatusBar1.Text = "Initializing engine...";

			// The folder is built from the working directory, so starting the program from another
			// directory uses a different data store.
			FEngine = FernandoVM.XPrevail.XPrevailServices.Factory.NewExtremePrevalenceEngine(new Type[2] { typeof(untGenerateKeys.GenerateKeys), typeof(untBusinessObjects.PeopleManager) }, System.IO.Path.Combine(System.Environment.CurrentDirectory, "data"));
			StatusBar1.Text = "Engine created....";

			// Each prevalent system is fetched by the same type it was registered with, then cast
			// to that type.
			FGenKeys = (untGenerateKeys.GenerateKeys)FEngine.PrevalentSystems(typeof(untGenerateKeys.GenerateKeys)); 
			StatusBar1.Text = "GenerateKeys loaded....";

			FPManager = (untBusinessObjects.PeopleManager)FEngine.PrevalentSystems(typeof(untBusinessObjects.PeopleManager));
			StatusBar1.Text = "PeopleManager loaded....";

			StatusBar1.Text = "Prevalent systems load successful....";
		}
	}
}

namespace untBusinessObjects {
	using untGenerateKeys;

	#region Type Declarations

	public enum TPeopleSex : byte {
		psMale, psFemale
	}

	public enum TPhoneType : byte {
		ptHome, ptMobile, ptJob
	}
	#endregion
}


namespace BusinessObjectGUIApp {
	using System;
	using System.Runtime.InteropServices;
	using Borland.Delphi.System;
	using System.Windows.Forms;
	public class Unit {
		/// <summary>
		/// Runs each unit's initializer in the listed order; each initializer also runs its own
		/// dependencies. A type already initialized is not run again.
		/// </summary>
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untMain.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untGenerateKeys.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untBusinessObjects.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untPeopleForm.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untPhoneForm.Unit).TypeHandle);
		}

		/// <summary>
		/// Calling Main triggers the static constructor above first. STAThread gives the UI thread
		/// the single-threaded apartment that Windows Forms needs.
		/// </summary>
		[STAThread]
		public static void Main() {
			BusinessObjectGUIApp();
		}

		[STAThread]
		public static void BusinessObjectGUIApp(){
			// Blocks until the main window closes.
			Application.Run(new untMain.TWinForm());
		}
	}
}
