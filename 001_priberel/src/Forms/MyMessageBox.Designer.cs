namespace priberel.Forms
{
	partial class MyMessageBox
	{
		/// <summary> 
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Pulire le risorse in uso.
		/// </summary>
		/// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Codice generato da Progettazione componenti

		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyMessageBox));
			this.labelText = new System.Windows.Forms.Label();
			this.panelBox = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.PictureBox();
			this.panelBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
			this.SuspendLayout();
			// 
			// labelText
			// 
			this.labelText.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelText, "labelText");
			this.labelText.ForeColor = System.Drawing.Color.White;
			this.labelText.Name = "labelText";
			this.labelText.Click += new System.EventHandler(this.labelText_Click);
			// 
			// panelBox
			// 
			resources.ApplyResources(this.panelBox, "panelBox");
			this.panelBox.BackColor = System.Drawing.Color.Black;
			this.panelBox.Controls.Add(this.btnOK);
			this.panelBox.Controls.Add(this.labelText);
			this.panelBox.Name = "panelBox";
			this.panelBox.Click += new System.EventHandler(this.panelBox_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.Image = global::priberel.Properties.Resources.ok;
			this.btnOK.Name = "btnOK";
			this.btnOK.TabStop = false;
			this.btnOK.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// MyMessageBox
			// 
			this.BackColor = System.Drawing.Color.LightGray;
			this.Controls.Add(this.panelBox);
			this.Name = "MyMessageBox";
			resources.ApplyResources(this, "$this");
			this.panelBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.Panel panelBox;
		private System.Windows.Forms.PictureBox btnOK;
	}
}
