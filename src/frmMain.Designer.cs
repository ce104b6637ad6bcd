using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WhatsMyIP {
	partial class frmMain {
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
		this.dgvAddresses = new DataGridView();
		this.butClear = new Button();
		this.labChanges = new Label();
		this.tbDetails = new TextBox();
		this.butCheckNow = new Button();
		((System.ComponentModel.ISupportInitialize)(this.dgvAddresses)).BeginInit();
		this.SuspendLayout();
		// 
		// dgvAddresses
		// 
		this.dgvAddresses.AllowUserToAddRows = false;
		this.dgvAddresses.AllowUserToDeleteRows = false;
		this.dgvAddresses.AllowUserToResizeColumns = false;
		this.dgvAddresses.AllowUserToResizeRows = false;
		this.dgvAddresses.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
		            | AnchorStyles.Left) 
		            | AnchorStyles.Right;
		this.dgvAddresses.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.dgvAddresses.ColumnHeadersVisible = false;
		this.dgvAddresses.Location = new Point(13, 13);
		this.dgvAddresses.Name = "dgvAddresses";
		this.dgvAddresses.RowHeadersVisible = false;
		this.dgvAddresses.Size = new Size(259, 178);
		this.dgvAddresses.TabIndex = 0;
		// 
		// butClear
		// 
		this.butClear.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.butClear.Location = new Point(197, 291);
		this.butClear.Name = "butClear";
		this.butClear.Size = new Size(75, 23);
		this.butClear.TabIndex = 1;
		this.butClear.Text = "Clear";
		this.butClear.UseVisualStyleBackColor = true;
		this.butClear.Click += new System.EventHandler(this.butClear_Click);
		// 
		// labChanges
		// 
		this.labChanges.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.labChanges.AutoSize = true;
		this.labChanges.Location = new Point(12, 296);
		this.labChanges.Name = "labChanges";
		this.labChanges.Size = new Size(0, 13);
		this.labChanges.TabIndex = 2;
		// 
		// tbDetails
		// 
		this.tbDetails.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Left) 
		            | AnchorStyles.Right));
		this.tbDetails.Location = new Point(13, 198);
		this.tbDetails.Multiline = true;
		this.tbDetails.Name = "tbDetails";
		this.tbDetails.ReadOnly = true;
		this.tbDetails.Size = new Size(259, 87);
		this.tbDetails.TabIndex = 3;
		// 
		// butCheckNow
		// 
		this.butCheckNow.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.butCheckNow.Location = new Point(116, 291);
		this.butCheckNow.Name = "butCheckNow";
		this.butCheckNow.Size = new Size(75, 23);
		this.butCheckNow.TabIndex = 4;
		this.butCheckNow.Text = "Check Now";
		this.butCheckNow.UseVisualStyleBackColor = true;
		this.butCheckNow.Click += new System.EventHandler(this.butCheckNow_Click);
		// 
		// frmMain
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(284, 326);
		this.Controls.Add(this.butCheckNow);
		this.Controls.Add(this.tbDetails);
		this.Controls.Add(this.labChanges);
		this.Controls.Add(this.butClear);
		this.Controls.Add(this.dgvAddresses);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "frmMain";
		this.Text = "Initializing...";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
		this.Load += new System.EventHandler(this.frmMain_Load);
		this.Shown += new System.EventHandler(this.frmMain_Shown);
		((System.ComponentModel.ISupportInitialize)(this.dgvAddresses)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private DataGridView dgvAddresses;
		private Button butClear;
		private Label labChanges;
		private TextBox tbDetails;
		private Button butCheckNow;
	}
}
