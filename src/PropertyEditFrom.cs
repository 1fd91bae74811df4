/*
 * Shows a hosted WPF edit control in a modal Windows Forms dialog for the grid's long-string and
 * tag properties. Each editor builds its control from the current value, wraps it in
 * PropertyEditFrom, sets the size in 96-DPI units and shows it through the grid's editor service.
 * The control's result is returned only on OK; otherwise the original value comes back unchanged.
 * The form becomes the control's ParentForm before InitializeComponent places it in the
 * ElementHost, and the control supplies the title.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing.Design;

    public class PropertyEditFrom : System.Windows.Forms.Form
    {
        private PropertyEditControl mPropertyEditControl = null;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Hides Form.Size with a setter only. The size is scaled from 96 DPI to the screen DPI and
        /// also becomes the minimum, so the dialog cannot shrink below it; 350x300 at 120 DPI
        /// becomes 437x375.
        /// </summary>
        public Size Size
        {
            set
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    double dpiScaleX = g.DpiX / 96.0;
                    double dpiScaleY = g.DpiY / 96.0;
                    base.Size = new Size((int)(dpiScaleX * value.Width), (int)(dpiScaleY * value.Height));
                    base.MinimumSize = base.Size;
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Created at field initialization, so it exists when InitializeComponent docks it and
        /// assigns the control passed to the constructor.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost mElementHost = new System.Windows.Forms.Integration.ElementHost();
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.ControlBox = false;
            this.Name = "PropertyEditFrom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Font = null;
            this.Text = "PropertyEditFrom";
            this.Load += new System.EventHandler(this.PropertyEditFrom_Load);
            // 
            // ElementHost
            // 
            this.mElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.mElementHost);
            this.mElementHost.Child = mPropertyEditControl;
            
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public PropertyEditFrom(PropertyEditControl control)
        {
            // The control must be assigned before InitializeComponent puts it in the host. The
            // title is set afterwards because InitializeComponent overwrites Text.
            mPropertyEditControl = control;
            mPropertyEditControl.ParentForm = this;
            this.InitializeComponent();
            this.Text = mPropertyEditControl.FormTitle;
        }

        private void PropertyEditFrom_Load(object sender, EventArgs e)
        {
        }
    }

    internal class LongStringEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service, no dialog opens and the value is returned untouched.
            if (svc != null)
            {
                LongStringEditControl editControl = new LongStringEditControl((String)value);
                using (PropertyEditFrom editor = new PropertyEditFrom(editControl))
                {
                    editor.Size = new Size(350, 300);
                    if (System.Windows.Forms.DialogResult.OK == svc.ShowDialog(editor))
                    {
                        return editControl.LongString;
                    }
                }
            }
            return value;
        }
    }

    internal class TagsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (svc != null)
            {
                // The current value must be a StringCollection or null, or the cast throws before
                // any dialog opens.
                TagsEditControl editControl = new TagsEditControl((System.Collections.Specialized.StringCollection)value);
                using (PropertyEditFrom editor = new PropertyEditFrom(editControl))
                {
                    editor.Size = new Size(350, 200);
                    if (System.Windows.Forms.DialogResult.OK == svc.ShowDialog(editor))
                    {
                        return editControl.Tags;
                    }
                }
            }
            return value;
        }
    }
}
