/*
 * The property grid's editor of an accelerator's shortcut key (AcceleratorShortcutKey), named by
 * its full name (EvnoTec.ZaldeLix.Customization.KeysEditor) in the property bag. It shows
 * KeysEditControl in a PropertyEditFrom, as LongStringEditor does, and returns the keys chosen on
 * OK.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Opens the shortcut key editor for an accelerator's AcceleratorShortcutKey property.
    /// </summary>
    internal class KeysEditor : UITypeEditor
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
                // KeysEditControl needs a string, so an unset key starts empty.
                KeysEditControl editControl = new KeysEditControl(value as string ?? "");
                using (PropertyEditFrom editor = new PropertyEditFrom(editControl))
                {
                    editor.Size = new Size(350, 220);
                    if (System.Windows.Forms.DialogResult.OK == svc.ShowDialog(editor))
                    {
                        return editControl.Keys;
                    }
                }
            }
            return value;
        }
    }
}
