/*
 * Shows a tabbed About dialog. The constructor sets the icon and fonts and records whether the
 * Help tab should open first. When the form is shown, it focuses the tabs and, if asked, switches
 * to Help. Link clicks and the Donate button hand off to PELRIMEX.Env.Run, and Dispose frees the
 * fonts the constructor made.
 */
namespace FLM
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormAbout : Form
    {
        private readonly bool ShowHelp;

        private IContainer components;
        private Button btnOk;
        private LinkLabel linkWeb;
        private LinkLabel linkMail;
        private ToolTip tipAbout;
        private TabControl tabAbout;
        private TabPage pageAbout;
        private TabPage pageLicense;
        private TabPage pageChanges;
        private RichTextBox rtboxAbout;
        private RichTextBox rtboxChanges;
        private RichTextBox rtboxLicense;
        private Button btnDonate;
        private TabPage pageHelp;
        private RichTextBox rtboxHelp;
        private TabPage pageCredits;
        private RichTextBox rtboxCredits;
        
        public FormAbout(bool showHelp)
        {
            this.InitializeComponent();

            this.Icon = FLM.Properties.Resources.flm64;
            this.Font = SystemFonts.MessageBoxFont;
            // The link font is two points larger than the message box font. When bold is
            // available, the using block disposes the regular font after the bold copy is built
            // from it.
            var font = new Font(this.Font.FontFamily.Name, this.Font.SizeInPoints + 2);

            if (font.FontFamily.IsStyleAvailable(FontStyle.Bold))
                using (var regular = font)
                    font = new Font(regular, FontStyle.Bold);

            // Both links share one Font object, so Dispose frees it once, through linkWeb.
            this.linkWeb.Font = this.linkMail.Font = font;
            this.ShowHelp = showHelp;
        }

        private void FormAbout_Shown(object sender, EventArgs e)
        {
            this.tabAbout.Focus();

            // Index 1 is the Help page, because pageHelp is the second page added to tabAbout.
            if (this.ShowHelp)
                this.tabAbout.SelectedIndex = 1;
        }

        #region Events

        private void linkWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PELRIMEX.Env.Run.Web(true);
        }

        private void linkMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PELRIMEX.Env.Run.Mail(true);
        }

        private void rtboxAbout_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Opens the link text that the rich text box reports, not a fixed address.
            PELRIMEX.Env.Run.Web(e.LinkText, true);
        }

        private void btnDonate_Click(object sender, EventArgs e)
        {
            PELRIMEX.Env.Run.Donation(true);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();

            base.Dispose(disposing);

            // The form's system font and the links' font are made in the constructor.
            if (disposing)
            {
                this.Font.Dispose();
                this.linkWeb.Font.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FormAbout));
            this.btnOk = new Button();
            this.btnDonate = new Button();
            this.tabAbout = new TabControl();
            this.pageAbout = new TabPage();
            this.rtboxAbout = new RichTextBox();
            this.linkWeb = new LinkLabel();
            this.linkMail = new LinkLabel();
            this.pageHelp = new TabPage();
            this.rtboxHelp = new RichTextBox();
            this.pageChanges = new TabPage();
            this.rtboxChanges = new RichTextBox();
            this.pageCredits = new TabPage();
            this.rtboxCredits = new RichTextBox();
            this.pageLicense = new TabPage();
            this.rtboxLicense = new RichTextBox();
            this.tipAbout = new ToolTip(this.components);
            this.tabAbout.SuspendLayout();
            this.pageAbout.SuspendLayout();
            this.pageHelp.SuspendLayout();
            this.pageChanges.SuspendLayout();
            this.pageCredits.SuspendLayout();
            this.pageLicense.SuspendLayout();
            this.SuspendLayout();

            // btnOk
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(538, 355);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(133, 32);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;

            // btnDonate
            this.btnDonate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDonate.Location = new Point(11, 355);
            this.btnDonate.Name = "btnDonate";
            this.btnDonate.Size = new Size(133, 32);
            this.btnDonate.TabIndex = 0;
            this.btnDonate.Text = "Donate";
            this.btnDonate.UseCompatibleTextRendering = true;
            this.btnDonate.UseVisualStyleBackColor = true;
            this.btnDonate.Click += new EventHandler(this.btnDonate_Click);

            // tabAbout
            this.tabAbout.Controls.Add(this.pageAbout);
            this.tabAbout.Controls.Add(this.pageHelp);
            this.tabAbout.Controls.Add(this.pageChanges);
            this.tabAbout.Controls.Add(this.pageCredits);
            this.tabAbout.Controls.Add(this.pageLicense);
            this.tabAbout.Dock = DockStyle.Fill;
            this.tabAbout.Location = new Point(7, 6);
            this.tabAbout.Name = "tabAbout";
            this.tabAbout.Padding = new Point(30, 12);
            this.tabAbout.SelectedIndex = 0;
            this.tabAbout.Size = new Size(668, 335);
            this.tabAbout.TabIndex = 2;

            // pageAbout
            this.pageAbout.BackColor = Color.White;
            this.pageAbout.Controls.Add(this.rtboxAbout);
            this.pageAbout.Controls.Add(this.linkWeb);
            this.pageAbout.Controls.Add(this.linkMail);
            this.pageAbout.Location = new Point(4, 43);
            this.pageAbout.Name = "pageAbout";
            this.pageAbout.Padding = new Padding(7, 12, 7, 6);
            this.pageAbout.Size = new Size(660, 288);
            this.pageAbout.TabIndex = 0;
            this.pageAbout.Text = "About";

            // rtboxAbout
            this.rtboxAbout.BackColor = Color.White;
            this.rtboxAbout.BorderStyle = BorderStyle.None;
            this.rtboxAbout.Dock = DockStyle.Fill;
            this.rtboxAbout.ForeColor = Color.Black;
            this.rtboxAbout.Location = new Point(7, 12);
            this.rtboxAbout.Margin = new Padding(4);
            this.rtboxAbout.Name = "rtboxAbout";
            this.rtboxAbout.ReadOnly = true;
            this.rtboxAbout.Size = new Size(646, 206);
            this.rtboxAbout.TabIndex = 0;
            this.rtboxAbout.Text = resources.GetString("rtboxAbout.Text");
            this.rtboxAbout.LinkClicked += new LinkClickedEventHandler(this.rtboxAbout_LinkClicked);

            // linkWeb
            this.linkWeb.Dock = DockStyle.Bottom;
            this.linkWeb.LinkBehavior = LinkBehavior.HoverUnderline;
            this.linkWeb.LinkColor = Color.Blue;
            this.linkWeb.Location = new Point(7, 218);
            this.linkWeb.Margin = new Padding(4, 0, 4, 0);
            this.linkWeb.Name = "linkWeb";
            this.linkWeb.Size = new Size(646, 32);
            this.linkWeb.TabIndex = 1;
            this.linkWeb.TabStop = true;
            this.linkWeb.Text = "devsite.example";
            this.linkWeb.TextAlign = ContentAlignment.MiddleLeft;
            this.tipAbout.SetToolTip(this.linkWeb, "Visit devsite.example");
            this.linkWeb.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkWeb_LinkClicked);

            // linkMail
            this.linkMail.Dock = DockStyle.Bottom;
            this.linkMail.LinkBehavior = LinkBehavior.HoverUnderline;
            this.linkMail.LinkColor = Color.Blue;
            this.linkMail.Location = new Point(7, 250);
            this.linkMail.Margin = new Padding(4, 0, 4, 0);
            this.linkMail.Name = "linkMail";
            this.linkMail.Size = new Size(646, 32);
            this.linkMail.TabIndex = 2;
            this.linkMail.TabStop = true;
            this.linkMail.Text = "author@devsite.example";
            this.linkMail.TextAlign = ContentAlignment.MiddleLeft;
            this.tipAbout.SetToolTip(this.linkMail, "Send email to author@devsite.example");
            this.linkMail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkMail_LinkClicked);

            // pageHelp
            this.pageHelp.BackColor = Color.White;
            this.pageHelp.Controls.Add(this.rtboxHelp);
            this.pageHelp.Location = new Point(4, 43);
            this.pageHelp.Name = "pageHelp";
            this.pageHelp.Padding = new Padding(7, 12, 7, 6);
            this.pageHelp.Size = new Size(660, 288);
            this.pageHelp.TabIndex = 1;
            this.pageHelp.Text = "Help";

            // rtboxHelp
            this.rtboxHelp.BackColor = Color.White;
            this.rtboxHelp.BorderStyle = BorderStyle.None;
            this.rtboxHelp.Dock = DockStyle.Fill;
            this.rtboxHelp.ForeColor = Color.Black;
            this.rtboxHelp.Location = new Point(7, 12);
            this.rtboxHelp.Margin = new Padding(4);
            this.rtboxHelp.Name = "rtboxHelp";
            this.rtboxHelp.ReadOnly = true;
            this.rtboxHelp.Size = new Size(646, 270);
            this.rtboxHelp.TabIndex = 0;
            this.rtboxHelp.Text = resources.GetString("rtboxHelp.Text");

            // pageChanges
            this.pageChanges.BackColor = Color.White;
            this.pageChanges.Controls.Add(this.rtboxChanges);
            this.pageChanges.Location = new Point(4, 43);
            this.pageChanges.Name = "pageChanges";
            this.pageChanges.Padding = new Padding(7, 12, 7, 6);
            this.pageChanges.Size = new Size(660, 288);
            this.pageChanges.TabIndex = 2;
            this.pageChanges.Text = "Changes";

            // rtboxChanges
            this.rtboxChanges.BackColor = Color.White;
            this.rtboxChanges.BorderStyle = BorderStyle.None;
            this.rtboxChanges.Dock = DockStyle.Fill;
            this.rtboxChanges.ForeColor = Color.Black;
            this.rtboxChanges.Location = new Point(7, 12);
            this.rtboxChanges.Margin = new Padding(4);
            this.rtboxChanges.Name = "rtboxChanges";
            this.rtboxChanges.ReadOnly = true;
            this.rtboxChanges.Size = new Size(646, 270);
            this.rtboxChanges.TabIndex = 0;
            this.rtboxChanges.Text = resources.GetString("rtboxChanges.Text");
            this.rtboxChanges.WordWrap = false;

            // pageCredits
            this.pageCredits.Controls.Add(this.rtboxCredits);
            this.pageCredits.Location = new Point(4, 43);
            this.pageCredits.Name = "pageCredits";
            this.pageCredits.Padding = new Padding(7, 12, 7, 6);
            this.pageCredits.Size = new Size(660, 288);
            this.pageCredits.TabIndex = 4;
            this.pageCredits.Text = "Credits";
            this.pageCredits.UseVisualStyleBackColor = true;

            // rtboxCredits
            this.rtboxCredits.BackColor = Color.White;
            this.rtboxCredits.BorderStyle = BorderStyle.None;
            this.rtboxCredits.Dock = DockStyle.Fill;
            this.rtboxCredits.ForeColor = Color.Black;
            this.rtboxCredits.Location = new Point(7, 12);
            this.rtboxCredits.Margin = new Padding(4);
            this.rtboxCredits.Name = "rtboxCredits";
            this.rtboxCredits.ReadOnly = true;
            this.rtboxCredits.Size = new Size(646, 270);
            this.rtboxCredits.TabIndex = 1;
            this.rtboxCredits.Text = "Developer:\n- Jane D.\n\nTesters:\n- John S.\n\nDonors:\n- Alex P. (USA)";
            this.rtboxCredits.WordWrap = false;

            // pageLicense
            this.pageLicense.BackColor = Color.White;
            this.pageLicense.Controls.Add(this.rtboxLicense);
            this.pageLicense.Location = new Point(4, 43);
            this.pageLicense.Name = "pageLicense";
            this.pageLicense.Padding = new Padding(7, 12, 7, 6);
            this.pageLicense.Size = new Size(660, 288);
            this.pageLicense.TabIndex = 3;
            this.pageLicense.Text = "License";

            // rtboxLicense
            this.rtboxLicense.BackColor = Color.White;
            this.rtboxLicense.BorderStyle = BorderStyle.None;
            this.rtboxLicense.Dock = DockStyle.Fill;
            this.rtboxLicense.ForeColor = Color.Black;
            this.rtboxLicense.Location = new Point(7, 12);
            this.rtboxLicense.Margin = new Padding(4);
            this.rtboxLicense.Name = "rtboxLicense";
            this.rtboxLicense.ReadOnly = true;
            this.rtboxLicense.Size = new Size(646, 270);
            this.rtboxLicense.TabIndex = 0;
            this.rtboxLicense.Text = resources.GetString("rtboxLicense.Text");

            // FormAbout
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Gray;
            this.ClientSize = new Size(682, 403);
            this.Controls.Add(this.btnDonate);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabAbout);
            this.ForeColor = Color.Black;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimumSize = new Size(700, 450);
            this.Name = "FormAbout";
            this.Padding = new Padding(7, 6, 7, 62);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.Shown += new EventHandler(this.FormAbout_Shown);
            this.tabAbout.ResumeLayout(false);
            this.pageAbout.ResumeLayout(false);
            this.pageHelp.ResumeLayout(false);
            this.pageChanges.ResumeLayout(false);
            this.pageCredits.ResumeLayout(false);
            this.pageLicense.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
