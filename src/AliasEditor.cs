/*
 * The property grid's editor of the Aliases property, named by its full name
 * (EvnoTec.ZaldeLix.Customization.AliasEditor) in the property bag. It shows AliasEditControl in a
 * PropertyEditFrom, as LongStringEditor does, and returns the edited aliases on OK.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Opens the alias editor for the Aliases property of the property grid.
    /// </summary>
    internal class AliasEditor : UITypeEditor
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
                AliasEditControl editControl = new AliasEditControl(value as StringCollection);
                using (PropertyEditFrom editor = new PropertyEditFrom(editControl))
                {
                    editor.Size = new Size(350, 300);
                    if (System.Windows.Forms.DialogResult.OK == svc.ShowDialog(editor))
                    {
                        return editControl.Aliases;
                    }
                }
            }
            return value;
        }
    }
}
