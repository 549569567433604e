/*
 * Fills the About dialog's window title, product label and version label from the running
 * assembly's title attribute and version number.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace sugoi_servman
{
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            // Must run first, since it creates the labels that the next lines fill.
            InitializeComponent();

            var assembly = Assembly.GetExecutingAssembly();
            var title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
            this.Text = "About " + title;
            labelProductName.Text = title;
            labelVersion.Text = "Version " + assembly.GetName().Version;
        }
    }
}
