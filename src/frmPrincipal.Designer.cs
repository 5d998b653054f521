namespace MimeLor
{
    partial class frmPrincipal
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblINSTALADO;
        private System.Windows.Forms.Label lblNAOINSTALADO;
        private System.Windows.Forms.Button btINSTALAR;
        private System.Windows.Forms.Button btREMOVER;
        private System.Windows.Forms.Button btSAIR;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrincipal));
            groupBox1 = new System.Windows.Forms.GroupBox();
            lblINSTALADO = new System.Windows.Forms.Label();
            lblNAOINSTALADO = new System.Windows.Forms.Label();
            btINSTALAR = new System.Windows.Forms.Button();
            btREMOVER = new System.Windows.Forms.Button();
            btSAIR = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lblINSTALADO);
            groupBox1.Controls.Add(lblNAOINSTALADO);
            groupBox1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(349, 54);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "Status do Certificado:";
            // 
            // lblINSTALADO
            // 
            lblINSTALADO.AutoSize = true;
            lblINSTALADO.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblINSTALADO.ForeColor = System.Drawing.Color.Green;
            lblINSTALADO.Location = new System.Drawing.Point(125, 20);
            lblINSTALADO.Name = "lblINSTALADO";
            lblINSTALADO.Size = new System.Drawing.Size(79, 19);
            lblINSTALADO.TabIndex = 4;
            lblINSTALADO.Text = "Instalado";
            lblINSTALADO.Visible = false;
            // 
            // lblNAOINSTALADO
            // 
            lblNAOINSTALADO.AutoSize = true;
            lblNAOINSTALADO.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblNAOINSTALADO.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            lblNAOINSTALADO.Location = new System.Drawing.Point(112, 20);
            lblNAOINSTALADO.Name = "lblNAOINSTALADO";
            lblNAOINSTALADO.Size = new System.Drawing.Size(114, 19);
            lblNAOINSTALADO.TabIndex = 3;
            lblNAOINSTALADO.Text = "Não Instalado";
            lblNAOINSTALADO.Visible = false;
            // 
            // btINSTALAR
            // 
            btINSTALAR.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            btINSTALAR.Location = new System.Drawing.Point(37, 82);
            btINSTALAR.Name = "btINSTALAR";
            btINSTALAR.Size = new System.Drawing.Size(75, 23);
            btINSTALAR.TabIndex = 4;
            btINSTALAR.Text = "&Instalar";
            btINSTALAR.UseVisualStyleBackColor = false;
            btINSTALAR.Click += new System.EventHandler(this.btINSTALAR_Click);
            // 
            // btREMOVER
            // 
            btREMOVER.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            btREMOVER.Location = new System.Drawing.Point(163, 82);
            btREMOVER.Name = "btREMOVER";
            btREMOVER.Size = new System.Drawing.Size(75, 23);
            btREMOVER.TabIndex = 5;
            btREMOVER.Text = "R&emover";
            btREMOVER.UseVisualStyleBackColor = false;
            btREMOVER.Click += new System.EventHandler(this.btREMOVER_Click);
            // 
            // btSAIR
            // 
            btSAIR.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            btSAIR.Location = new System.Drawing.Point(285, 82);
            btSAIR.Name = "btSAIR";
            btSAIR.Size = new System.Drawing.Size(75, 23);
            btSAIR.TabIndex = 6;
            btSAIR.Text = "Sai&r";
            btSAIR.UseVisualStyleBackColor = false;
            btSAIR.Click += new System.EventHandler(this.btSAIR_Click);
            // 
            // frmPrincipal
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ButtonHighlight;
            ClientSize = new System.Drawing.Size(372, 117);
            Controls.Add(btSAIR);
            Controls.Add(btREMOVER);
            Controls.Add(btINSTALAR);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "frmPrincipal";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "MITEVEX-Firewall - Certificado";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPrincipal_FormClosed);
            Load += new System.EventHandler(this.frmPrincipal_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
