using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;


namespace PointingMagnifier
{
    /// <summary>
	/// Shows information about the program in an embedded web browser.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Every AboutForm uses this name in the user's temp folder, after the number of its
        /// process, so that closing one running copy's box does not delete another's page.
        /// </summary>
        private static readonly string AboutFileName = "AboutPM3.html";
        private readonly string AboutFilePath;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webAbout;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Button cmdOK;
        private AlreNor.Controls.PositionableTextButton cmdBack;
        private AlreNor.Controls.PositionableTextButton cmdFwd;
        private AlreNor.Controls.PositionableTextButton cmdRefresh;
        private AlreNor.Controls.PositionableTextButton cmdHome;

		public AboutForm()
		{
            InitializeComponent();
            // GetTempPath returns a path ending in a separator, so plain concatenation gives a
            // valid file path.
            AboutFilePath = Path.GetTempPath() + System.Diagnostics.Process.GetCurrentProcess().Id + "_" + AboutFileName;
        }


        /// <summary>
        /// Writes the page to the temp file and shows it from there, or shows it from memory when
        /// the file can't be written.
        /// </summary>
        private void AboutForm_Load(object sender, System.EventArgs e)
        {
            SetButtonLabels();

            // The page is built once so the same string can go to the file or, on failure,
            // straight into the browser.
            string Html = BuildHTML();

            // save the HTML if possible so we can use it
            StreamWriter AboutWriter = null;
            try
            {
                // Overwrites any file left from an earlier run; UTF-8 keeps non-ASCII characters
                // from the assembly attributes intact.
                AboutWriter = new StreamWriter(AboutFilePath, false, System.Text.Encoding.UTF8);
                AboutWriter.Write(Html);
            }
            catch (System.IO.IOException ex)
            {
                System.Console.WriteLine(ex);
                // The null below keeps finally from closing the file, so it is closed here. The
                // close flushes and fails again, but it releases the file first.
                try { AboutWriter?.Close(); } catch (System.IO.IOException) { }
                // A null writer tells the display step below that the file is unusable.
                AboutWriter = null;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                try { AboutWriter?.Close(); } catch (System.IO.IOException) { }
                AboutWriter = null;
            }
            finally
            {
                if (AboutWriter != null)
                {
                    AboutWriter.Close();
                }
            }

            // display the HTML in the web browser
            if (AboutWriter != null && File.Exists(AboutFilePath))
            {
                // Loading from the file gives the page a real path, which the navigation, logo and
                // scroll handlers compare against AboutFilePath.
                webAbout.Navigate(AboutFilePath);
            }
            else
            {
                // The page now exists only in memory with no path to return to, so the navigation
                // buttons would have nothing to do.
                webAbout.DocumentText = Html;
                cmdBack.Visible = false;
                cmdFwd.Visible = false;
                cmdRefresh.Visible = false;
                cmdHome.Visible = false;
            }
        }


        private void AboutForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // clean up temporary HTML file if it exists
            if (File.Exists(AboutFilePath))
            {
                File.Delete(AboutFilePath);
            }
        }


        /// <summary>
        /// Sets the fonts, symbols and symbol positions of the navigation buttons.
        /// </summary>
        private void SetButtonLabels()
        {
            // is the Wingdings 3 font available?
            if (AlreNor.Windows.FontEx.Exists("Wingdings 3", 16.25f, FontStyle.Regular))
            {
                // yes--remove the old basic font
                cmdBack.Font.Dispose();
                cmdFwd.Font.Dispose();
                cmdRefresh.Font.Dispose();

                // use the new fancier font
                cmdBack.Font  = new Font("Wingdings 3", 16.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
                // Styles follow the designer fonts: back and forward bold, refresh regular.
                cmdFwd.Font = new Font("Wingdings 3", 16.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
                cmdRefresh.Font = new Font("Wingdings 3", 16.25f, FontStyle.Regular, GraphicsUnit.Point, 0);

                // specify icons and requisite positions
                cmdBack.Text = "¡";
                cmdFwd.Text = "¢";
                cmdRefresh.Text = "Q";
                // These offsets belong to the font chosen above; changing the font or its size
                // means retuning them.
                cmdBack.TextPosition = new Point(6, 0);
                cmdFwd.TextPosition = new Point(9, 0);
                cmdRefresh.TextPosition = new Point(7, 1);
            }
            else
            {
                // no
                cmdBack.Text = "←";
                cmdFwd.Text = "→";
                cmdRefresh.Text = "∂";
                // These offsets suit the designer's Microsoft Sans Serif fonts, which stay in
                // place on this branch.
                cmdBack.TextPosition = new Point(4, -5);
                cmdFwd.TextPosition = new Point(4, -5);
                cmdRefresh.TextPosition = new Point(11, 0);
            }

            // Home keeps its designer font in both branches, so its designer TextPosition still
            // applies.
            cmdHome.Text = "⌂";
        }


        /// <summary>
        /// Creates the HTML-formatted string used in the About Box.
        /// </summary>
        /// <returns>An HTML-formatted string.</returns>
        private String BuildHTML()
        {
            StringBuilder Html = new StringBuilder();

            // No DOCTYPE is written, so the page renders in quirks mode, where BODY carries the
            // scroll offset that webAbout_Scroll reads.
            Html.AppendLine("<HTML><HEAD><STYLE>");
            Html.AppendLine("    BODY { margin:6px; font-size:12pt; font-family:'Arial','sans serif'; }");
            Html.AppendLine("   P.REF { margin-left:1em; font-size:11pt; font-family:'Times New Roman','serif'; }");
            Html.AppendLine("</STYLE></HEAD><BODY>");
            // AssemblyTitle falls back to the executable's file name when the title attribute is
            // missing or empty.
            Html.AppendLine("<P><B>" + AssemblyTitle + "</B><BR/>");
            Html.AppendLine("Program: " + AssemblyProduct + "<BR/>");
            Html.AppendLine("Version: " + AssemblyVersion + "<BR/>");
            Html.AppendLine(AssemblyCopyright + "<BR/>");
            Html.AppendLine("Author: Jane Q. Doe, Ph.D.<BR/>");
            Html.AppendLine("Contact: jdoe@university.example<BR/>");
            Html.AppendLine(AssemblyCompany + "</P>");
            Html.AppendLine("<P>The Pointing Magnifier is a cursor replacement designed to reduce the need for fine motor control.");
            Html.AppendLine("It is also useful in getting a close look at any region of the screen without losing the surrounding context,");
            Html.AppendLine("which has been helpful to graphic designers and people with low vision. With the Pointing Magnifier, the usual");
            Html.AppendLine("mouse cursor is replaced by a semi-transparent circular cursor. When the user clicks, the area beneath this");
            Html.AppendLine("circular cursor becomes magnified. Once magnified, the typical mouse cursor arrow appears within the magnified");
            Html.AppendLine("lens, allowing for normal mouse operations, now on <I>much</I> larger targets.</P>");
            Html.AppendLine("<P>The Pointing Magnifier supports all button-based actions: clicking, double-clicking, right-clicking, dragging,");
            Html.AppendLine("and button dwelling, both on the cursor itself and within its magnified lens. It does not trigger mouse movement-based");
            Html.AppendLine("events&mdash;mouse over, mouse hover, mouse enter, or mouse leave&mdash;due to technical limitations.</P>");
            Html.AppendLine("<P>The Pointing Magnifier lens can be dragged with the mouse or nudged with the keyboard arrow keys. It also supports");
            Html.AppendLine("numerous user-definable keyboard shortcuts for common operations.</P>");
            Html.AppendLine("<P>The Pointing Magnifier was one of four pointing techniques explored as part of the Enhanced Area Cursors research project");
            Html.AppendLine("presented at ACM UIST 2010:</P>");
            Html.AppendLine("<P CLASS='REF'>Miller, A., Baker, B., Carter, C., Evans, D., Foster, E., Garcia, F.and Doe, J.Q. (2010).");
            Html.AppendLine("<A HREF='https://dl.acm.org/doi/10.1145/1866029.1866055'>Enhanced area cursors: Reducing fine-pointing demands for people with motor impairments.</A>");
            Html.AppendLine("<I>Proceedings of the ACM Symposium on User Interface Software and Technology (UIST '10).</I> New York, NY (October 3-6, 2010).");
            Html.AppendLine("New York: ACM Press, pp. 153-162. <A HREF='http://faculty.university.example/jdoe/pubs/uist-10.pdf'>[PDF]</A></P>");
            Html.AppendLine("<P>In addition, an extended abstract at CHI 2011 described our efforts at deploying version 1 of the Pointing Magnifier:</P>");
            Html.AppendLine("<P CLASS='REF'>Baker, B., Miller, A.and Doe, J.Q. (2011).");
            Html.AppendLine("<A HREF='https://dl.acm.org/doi/10.1145/1979742.1979888'>From the lab to the world: Lessons from extending a pointing technique for real-world use.</A>");
            Html.AppendLine("<I>Extended Abstracts of the ACM Conference on Human Factors in Computing Systems (CHI '11).</I> Vancouver, British Columbia (May 7-12, 2011).");
            Html.AppendLine("New York: ACM Press, pp. 1867-1872. <A HREF='http://faculty.university.example/jdoe/pubs/chi-11.11.pdf'>[PDF]</A></P>");
            Html.AppendLine("<P>There are some <A HREF='http://depts.university.example/lab/proj/ptgmag/issues.html'>current known issues</A> with the Pointing Magnifier (version 3).</P>");
            Html.AppendLine("<P><B>Credits:</B><BR/>Department of Computing<BR/>Example University<BR/>Springfield, USA</P>");
            Html.AppendLine("<P><U>Versions 2, 3:</U><BR/>Jane Q. Doe, Ph.D.<BR/>Grace Harper, Ph.D.</P>");
            Html.AppendLine("<P><U>Version 1:</U><BR/>Bob Baker<BR/>Alice Miller, Ph.D.<BR/>Carol Carter<BR/>Dan Evans<BR/>Eve Foster<BR/>Frank Garcia<BR/>Jane Q. Doe, Ph.D.</P>");
            Html.AppendLine("</BODY></HTML>");

            return Html.ToString();
        }


        /// <summary>
        /// Attaches the scroll handler once the main page has finished loading.
        /// </summary>
        private void webAbout_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // only attach this handler to the main page and not to linked pages
            if (e.Url.LocalPath == AboutFilePath)
            {
                // The window object is replaced on each navigation, so the handler is attached
                // again whenever the main page finishes loading. Scrolling the page down 50 pixels
                // sets the logo's Top to -50, so it moves with the content.
                webAbout.Document.Window.Scroll += new HtmlElementEventHandler(webAbout_Scroll);
            }
        }


        /// <summary>
        /// Moves the logo up/down the page when the web content is scrolled.
        /// </summary>
        private void webAbout_Scroll(object sender, HtmlElementEventArgs e)
        {
            // remember that the logo's Top value is negated here.
            picLogo.Top = -webAbout.Document.Body.ScrollTop;

            // keep the form on top
            this.BringToFront();
        }


        /// <summary>
        /// Allows only the main page to show the logo.
        /// </summary>
        private void webAbout_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Set while navigating, before the new page draws, so a linked page never shows the
            // logo over its own content.
            picLogo.Visible = e.Url.LocalPath == AboutFilePath;
        }


        /// <summary>
        /// Enables/disables the navigation buttons as appropriate after a page has been navigated to.
        /// </summary>
        private void webAbout_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            cmdBack.Enabled = webAbout.CanGoBack;
            cmdFwd.Enabled = webAbout.CanGoForward;
            // Refresh and Home are enabled only away from the about page.
            cmdRefresh.Enabled = webAbout.Url.LocalPath != AboutFilePath;
            cmdHome.Enabled = webAbout.Url.LocalPath != AboutFilePath;
        }


        private void cmdBack_Click(object sender, System.EventArgs e)
        {
            webAbout.GoBack();
        }


        private void cmdFwd_Click(object sender, System.EventArgs e)
        {
            webAbout.GoForward();
        }


        private void cmdRefresh_Click(object sender, System.EventArgs e)
        {
            webAbout.Refresh(WebBrowserRefreshOption.Normal);
        }


        private void cmdHome_Click(object sender, System.EventArgs e)
        {
            // Adds a new history entry rather than going back. The file is present here because it
            // is deleted only in FormClosed.
            webAbout.Navigate(AboutFilePath);
        }


        #region Assembly Attributes Accessors

        public string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // An empty title is treated the same as a missing one.
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // A missing attribute yields an empty string, so the page line shows only its
                // label, such as "Program: ".
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion


        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.webAbout = new System.Windows.Forms.WebBrowser();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdBack = new AlreNor.Controls.PositionableTextButton(this.components);
            this.cmdFwd = new AlreNor.Controls.PositionableTextButton(this.components);
            this.cmdRefresh = new AlreNor.Controls.PositionableTextButton(this.components);
            this.cmdHome = new AlreNor.Controls.PositionableTextButton(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // webAbout
            // 
            this.webAbout.AccessibleDescription = "WebBrowser control showing information about this application";
            this.webAbout.AccessibleName = "About Pointing Magnifier";
            this.webAbout.AllowWebBrowserDrop = false;
            this.webAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webAbout.CausesValidation = false;
            this.webAbout.IsWebBrowserContextMenuEnabled = false;
            this.webAbout.Location = new System.Drawing.Point(0, 0);
            this.webAbout.MinimumSize = new System.Drawing.Size(20, 20);
            this.webAbout.Name = "webAbout";
            this.webAbout.ScriptErrorsSuppressed = true;
            this.webAbout.Size = new System.Drawing.Size(620, 408);
            this.webAbout.TabIndex = 0;
            this.webAbout.WebBrowserShortcutsEnabled = false;
            this.webAbout.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webAbout_DocumentCompleted);
            this.webAbout.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webAbout_Navigated);
            this.webAbout.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webAbout_Navigating);
            // 
            // picLogo
            // 
            this.picLogo.AccessibleDescription = "PictureBox showing a logo for the Pointing Magnifier";
            this.picLogo.AccessibleName = "Logo";
            this.picLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picLogo.BackColor = System.Drawing.Color.White;
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(465, 0);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(136, 124);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 6;
            this.picLogo.TabStop = false;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(510, 418);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(100, 27);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // cmdBack
            // 
            this.cmdBack.AccessibleDescription = "Button to navigate the browser backwards";
            this.cmdBack.AccessibleName = "Back Button";
            this.cmdBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdBack.Location = new System.Drawing.Point(12, 418);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Size = new System.Drawing.Size(43, 27);
            this.cmdBack.TabIndex = 1;
            this.cmdBack.UseVisualStyleBackColor = true;
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdFwd
            // 
            this.cmdFwd.AccessibleDescription = "Button to navigate the browser forward";
            this.cmdFwd.AccessibleName = "Forward Button";
            this.cmdFwd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdFwd.Location = new System.Drawing.Point(61, 418);
            this.cmdFwd.Name = "cmdFwd";
            this.cmdFwd.Size = new System.Drawing.Size(43, 27);
            this.cmdFwd.TabIndex = 2;
            this.cmdFwd.UseVisualStyleBackColor = true;
            this.cmdFwd.Click += new System.EventHandler(this.cmdFwd_Click);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.AccessibleDescription = "Button to refresh the browser web page";
            this.cmdRefresh.AccessibleName = "Refresh Button";
            this.cmdRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRefresh.Location = new System.Drawing.Point(110, 418);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(43, 27);
            this.cmdRefresh.TabIndex = 3;
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // cmdHome
            // 
            this.cmdHome.AccessibleDescription = "Button to navigate the browser to the original application description";
            this.cmdHome.AccessibleName = "Home Button";
            this.cmdHome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHome.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHome.Location = new System.Drawing.Point(159, 418);
            this.cmdHome.Name = "cmdHome";
            this.cmdHome.Size = new System.Drawing.Size(43, 27);
            this.cmdHome.TabIndex = 4;
            this.cmdHome.TextPosition = new System.Drawing.Point(9, -5);
            this.cmdHome.UseVisualStyleBackColor = true;
            this.cmdHome.Click += new System.EventHandler(this.cmdHome_Click);
            // 
            // AboutForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 454);
            this.Controls.Add(this.cmdHome);
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.cmdFwd);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.webAbout);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(638, 493);
            this.Name = "AboutForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Pointing Magnifier";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AboutForm_FormClosed);
            this.Load += new System.EventHandler(this.AboutForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
